// The prefabs of the play level: the twelve champions, the effects and the pop-ups, built once as
// assets that never run and cloned by Instantiate.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Art;
using Kingdom = GlobalDictionary.Kingdom;
using PieceType = GlobalDictionary.PieceType;

namespace Host
{
	/// <summary>
	/// Every prefab is built through Art.Prefab and kept by name, so a name is built at most once
	/// while its object lives, and later calls, even from other scenes, get the same object.
	/// </summary>
	public static class Prefabs
	{
		/// <summary>
		/// Keyed by name only: any two builders asked for the same name share one object.
		/// </summary>
		static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

		static GameObject Cached(string name, Func<GameObject> build)
		{
			// The `!go` test also rebuilds an entry whose object has been destroyed.
			if (!cache.TryGetValue(name, out GameObject go) || !go) cache[name] = go = build();
			return go;
		}

		/// <summary>
		/// White specialises only king and knight and uses ChampionActionControl for the rest;
		/// black has one type per piece, with pawn taking any value not listed.
		/// </summary>
		static Type ActionControl(Kingdom kingdom, PieceType type)
		{
			if (kingdom == Kingdom.WHITE)
				return type == PieceType.KING ? typeof(WhiteKingActionControl) : type == PieceType.KNIGHT ? typeof(WhiteKnightActionControl) : typeof(ChampionActionControl);
			switch (type)
			{
				case PieceType.KING: return typeof(BlackKingActionControl);
				case PieceType.QUEEEN: return typeof(BlackQueenActionControl);
				case PieceType.ROOK: return typeof(BlackRookActionControl);
				case PieceType.KNIGHT: return typeof(BlackKnightActionControl);
				case PieceType.BISHOP: return typeof(BlackBishopActionControl);
				default: return typeof(BlackPawnActionControl);
			}
		}

		// A ChessMorph whose piece and champion children hold the renderers; the champion carries
		// its animation control, its side's action control and, for bishops and queens, the ranged
		// attack.
		public static GameObject Champion(Kingdom kingdom, PieceType type)
		{
			// Kingdom and capitalised type, for example BLACK and KNIGHT give "BlackKnight", which
			// is also the cache key.
			string name = (kingdom == Kingdom.WHITE ? "White" : "Black") + type.ToString().Substring(0, 1) + type.ToString().Substring(1).ToLower().TrimEnd('e');
			return Cached(name, () => Prefab(name, root =>
			{
				GameObject piece = Model("Piece", root.transform);
				GameObject champ = Model("Champion", root.transform);
				// The tag is the kingdom's enum name, for example "WHITE".
				champ.tag = kingdom.ToString();
				// Starts inactive, so the piece model is what shows.
				champ.SetActive(false);
				Animation anim = Add<Animation>(champ);
				PieceAnimationControl pieceAnim;
				// Knights get a separate horse child with its own Animation: Clips puts every clip
				// of the double control on the rider's Animation, and the three second clips are
				// then also added to the horse's.
				if (type == PieceType.KNIGHT)
				{
					GameObject horse = Model("Horse", champ.transform);
					Animation second = Add<Animation>(horse);
					var dbl = Add<PieceDoubleAnimationControl>(champ, d => { d.animationFisrt = anim; d.animationSecond = second; });
					Clips(dbl, anim);
					foreach (AnimationClip c in new[] { dbl.idleSecond, dbl.readySecond, dbl.moveSecond }) second.AddClip(c, c.name);
					pieceAnim = dbl;
				}
				else
				{
					pieceAnim = Add<PieceAnimationControl>(champ);
					Clips(pieceAnim, anim);
				}
				pieceAnim.moveRange = false;
				// The cast needs every type ActionControl returns to be a ChampionActionControl.
				var action = (ChampionActionControl)champ.AddComponent(ActionControl(kingdom, type));
				action.isUser = kingdom == Kingdom.WHITE;
				action.targetScale = Vector3.one;
				// A point 1.6 units in front of the champion, turned to face back toward it.
				action.enemyPosition = Obj("EnemyPosition", champ.transform, new Vector3(0, 0, 1.6f)).transform;
				action.enemyPosition.localRotation = Quaternion.Euler(0, 180, 0);
				// Fills the action control's empty clip, sound, effect and point fields and adds
				// its clips to the rider's Animation.
				Clips(action, anim);
				// Combos comes from the cache, so kings and knights share the same gesture
				// objects.
				if (action is WhiteKingActionControl king) king.gestureAction = Combos();
				if (action is WhiteKnightActionControl knight)
				{
					knight.gestureAction = Combos();
					knight.knightAnimation = anim;
					knight.horseAnimation = champ.transform.Find("Horse").animation;
					// The horse_ clips were filled by Clips above; here they are also added to the
					// horse's Animation.
					foreach (var f in typeof(WhiteKnightActionControl).GetFields())
						if (f.Name.StartsWith("horse_") && f.GetValue(knight) is AnimationClip clip)
							knight.horseAnimation.AddClip(clip, clip.name);
				}
				if (type == PieceType.BISHOP || type == PieceType.QUEEEN)
				{
					// The fireball has life 0 and stays, while the launch and explosion effects
					// remove themselves after one second.
					var range = Add<RangeActionHandler>(champ, r =>
					{
						r.spawnPoint = Obj("SpawnPoint", champ.transform, new Vector3(0, 1.2f, 0.5f)).transform;
						r.fireBall = Effect("FireBall", 0);
						r.launchEffect = Effect("LaunchEffect", 1f);
						r.explosionEffect = Effect("ExplosionEffect", 1f);
					});
					// Runs after the effects are set, so Clips only fills fields still empty.
					Clips(range, anim);
				}
				// Added last, once all children exist; the true flag makes the renderer list
				// include the inactive champion and its horse.
				Add<ChessMorph>(root, m =>
				{
					m.piece = piece;
					m.champion = champ;
					m.pieceRenderer = piece.renderer;
					m.champRenerers = champ.GetComponentsInChildren<Renderer>(true);
				});
			}));
		}

		// An effect: a blank model that removes itself after its life, or stays when life is 0.
		public static GameObject Effect(string name, float life)
		{
			// Cached by name, so the life of the first call for a name is the one kept; later
			// calls with other lives get that same object.
			return Cached(name, () => Prefab(name, go =>
			{
				Model("Model", go.transform);
				// A life of 0 or less adds no DestroyAfter and the effect stays.
				if (life > 0) Add<DestroyAfter>(go, d => d.timeToLive = life);
			}));
		}

		// A result pop-up: the side's counters, Retry and Exit.
		static GameObject Result(string name, Kingdom kingdom)
		{
			// Counters sit at x 100 on rows y 60, 0 and -60; Retry and Exit at x -120 and 120, y
			// -200.
			return Cached(name, () => Banner(name, go =>
			{
				Add<ResultPopUp>(go, r =>
				{
					r.kingdom = kingdom;
					r.check = Counter("Checks", go.transform, 60);
					r.kill = Counter("Kills", go.transform, 0);
					r.move = Counter("Moves", go.transform, -60);
					r.retry = Button<HUIButton>("Retry", go.transform, -120, -200);
					r.exit = Button<HUIButton>("Exit", go.transform, 120, -200);
				});
			}));
		}

		static DigitCounter Counter(string name, Transform parent, float y)
		{
			GameObject go = Obj(name, parent, new Vector3(100, y, 0));
			var digits = new GameObject[10];
			// Cached runs the builder at once, so the captured loop index is the current one; the
			// ten digit prefabs are shared by every counter.
			for (int i = 0; i < 10; i++)
				digits[i] = Cached("Digit" + i, () => Prefab("Digit" + i, d => { Model("Image", d.transform); d.layer = UI; d.transform.localScale = new Vector3(30, 40, 1); }));
			return Add<DigitCounter>(go, d => { d.digit = digits; d.anchor = Obj("Anchor", go.transform); d.space = 1; });
		}

		static GameObject Promotion()
		{
			return Cached("PromotionSelectPopUp", () => Banner("PromotionSelectPopUp", go =>
			{
				Add<PromotionSelectPopUp>(go, p =>
				{
					// Four white choices on row y 0 and four black on row y -100, at x -300, -100,
					// 100 and 300.
					p.queenWhite = Button<HUIButton>("QueenWhite", go.transform, -300, 0);
					p.rookWhite = Button<HUIButton>("RookWhite", go.transform, -100, 0);
					p.bishopWhite = Button<HUIButton>("BishopWhite", go.transform, 100, 0);
					p.knightWhite = Button<HUIButton>("KnightWhite", go.transform, 300, 0);
					p.queenBlack = Button<HUIButton>("QueenBlack", go.transform, -300, -100);
					p.rookBlack = Button<HUIButton>("RookBlack", go.transform, -100, -100);
					p.bishopBlack = Button<HUIButton>("BishopBlack", go.transform, 100, -100);
					p.knightBlack = Button<HUIButton>("KnightBlack", go.transform, 300, -100);
				});
			}));
		}

		// Every prefab and effect that GlobalDictionary names.
		public static void Fill(GlobalDictionary d)
		{
			d.whitePawn = Champion(Kingdom.WHITE, PieceType.PAWN);
			d.whiteRook = Champion(Kingdom.WHITE, PieceType.ROOK);
			d.whiteKnight = Champion(Kingdom.WHITE, PieceType.KNIGHT);
			d.whiteBishop = Champion(Kingdom.WHITE, PieceType.BISHOP);
			d.whiteQueen = Champion(Kingdom.WHITE, PieceType.QUEEEN);
			d.whiteKing = Champion(Kingdom.WHITE, PieceType.KING);
			d.blackPawn = Champion(Kingdom.BLACK, PieceType.PAWN);
			d.blackRook = Champion(Kingdom.BLACK, PieceType.ROOK);
			d.blackKnight = Champion(Kingdom.BLACK, PieceType.KNIGHT);
			d.blackBishop = Champion(Kingdom.BLACK, PieceType.BISHOP);
			d.blackQueen = Champion(Kingdom.BLACK, PieceType.QUEEEN);
			d.blackKing = Champion(Kingdom.BLACK, PieceType.KING);

			// Life in seconds; the marks, rings and indicators with 0 stay until removed.
			d.staleMateEffect = Effect("StaleMateEffect", 3f);
			d.checkMateEffect = Effect("CheckMateEffect", 3f);
			d.whiteKingCheckedEffect = Effect("WhiteKingCheckedEffect", 2f);
			d.blackKingCheckedEffect = Effect("BlackKingCheckedEffect", 2f);
			d.whiteFlash = Effect("WhiteFlash", 0.5f);
			d.promotionEffect = Effect("PromotionEffect", 2f);
			d.castlingEffect = Effect("CastlingEffect", 2f);
			d.enPassantEffect = Effect("EnPassantEffect", 2f);
			d.whiteDieEffect = Effect("WhiteDieEffect", 2f);
			d.blackDieEffect = Effect("BlackDieEffect", 2f);
			d.spenEffect = Effect("SpenEffect", 1f);
			d.fingerShieldEffect = Effect("FingerShield", 0);
			d.promotionMark = Effect("PromotionMark", 0);
			d.battleEffect = Effect("BattleMark", 0);
			d.blackSelectEffect = Effect("BlackSelectRing", 0);
			d.whiteSelectEffect = Effect("WhiteSelectRing", 0);
			d.blackMovableEffect = Effect("BlackMoveMark", 0);
			d.whiteMovableEffect = Effect("WhiteMoveMark", 0);
			d.blackTurnIndicator = Effect("BlackTurnIndicator", 0);
			d.whiteTurnIndicator = Effect("WhiteTurnIndicator", 0);
			d.whiteWin = Result("WhiteWin", Kingdom.WHITE);
			d.blackWin = Result("BlackWin", Kingdom.BLACK);
			d.draw = Result("Draw", Kingdom.NONE);
			d.promotionPopUp = Promotion();
		}

		static Material Line(string name) { return new Material((Shader)null) { name = name }; }

		// A traced shape on the GUI layer: one GestureHandler, or for a combo one a stroke.
		static GameObject Gesture(string name, GESTURE_TYPE type, MELEE_COMBO combo, int strokes)
		{
			// With 0 strokes the root holds the one GestureHandler and a zero-scale background;
			// otherwise each stroke is a child with its own handler. All handlers share the cached
			// GestureIndicator and each gets new line and trail materials.
			return Cached(name, () => Prefab(name, go =>
			{
				go.layer = UI;
				Add<MultiGestureHandler>(go, m => { m.comboType = combo; m.multiGestureCount = strokes; });
				GameObject indicator = Effect("GestureIndicator", 0);
				for (int i = 0; i < Math.Max(1, strokes); i++)
				{
					GameObject holder = strokes == 0 ? go : Obj("Stroke" + i, go.transform);
					if (strokes == 0) Model("BackGround", go.transform, Vector3.zero, Vector3.zero);
					Add<GestureHandler>(holder, g => { g.gestureType = type; g.colliderIndicator = indicator; g.lineMaterial = Line("GestureLine"); g.trailerMaterial = Line("GestureTrail"); });
				}
			}));
		}

		/// <summary>
		/// Stroke counts are 3, 2, 3 and 3; cached, so each call returns the same four objects in a
		/// new array.
		/// </summary>
		static GameObject[] Combos()
		{
			return new[]
			{
				Gesture("ComboType0", GESTURE_TYPE.MELEE_MULTI, MELEE_COMBO.TYPE0, 3),
				Gesture("ComboType1", GESTURE_TYPE.MELEE_MULTI, MELEE_COMBO.TYPE1, 2),
				Gesture("ComboType2", GESTURE_TYPE.MELEE_MULTI, MELEE_COMBO.TYPE2, 3),
				Gesture("ComboType3", GESTURE_TYPE.MELEE_MULTI, MELEE_COMBO.TYPE3, 3),
			};
		}

		static GameObject Tutorial(string name, params string[] clips)
		{
			return Cached(name, () => Prefab(name, go =>
			{
				Model("Model", go.transform);
				Animation anim = Add<Animation>(go);
				// One-second clips, one per name given.
				foreach (string clip in clips) anim.AddClip(new AnimationClip(clip, 1f), clip);
			}));
		}

		// The battle manager with its banners, tutorials and gesture shapes.
		public static BattleManager Battle(GUIRoot gui)
		{
			// The manager is a scene object, not a prefab; its banners are prefabs that remove
			// themselves after 2 s.
			GameObject go = Obj("BattleManager");
			return Add<BattleManager>(go, b =>
			{
				b.battleStart = Banner("BattleStart", x => Add<DestroyAfter>(x, d => d.timeToLive = 2f));
				b.battleWin = Banner("BattleWin", x => Add<DestroyAfter>(x, d => d.timeToLive = 2f));
				b.battleDefeat = Banner("BattleDefeat", x => Add<DestroyAfter>(x, d => d.timeToLive = 2f));
				b.attackTutorial = Tutorial("AttackTutorial", "Draw", "Swing");
				b.tutorialGestureGuide = Banner("TutorialGestureGuide");
				b.defenseTutorial = Tutorial("DefenseTutorial", "Guard");
				// Needs the RotateCW and RotateCCW buttons already under gui, or Find returns null
				// and reading gameObject throws.
				b.hideOnBattle = new[] { gui.transform.Find("RotateCW").gameObject, gui.transform.Find("RotateCCW").gameObject };
				b.rangeGestureActionControl = new[]
				{
					Gesture("RangerStar", GESTURE_TYPE.RANGER_STAR, MELEE_COMBO.TYPE_NONE, 0),
					Gesture("RangerSquare", GESTURE_TYPE.RANGER_SQUARE, MELEE_COMBO.TYPE_NONE, 0),
					Gesture("RangerRibbon", GESTURE_TYPE.RANGER_RIBBON, MELEE_COMBO.TYPE_NONE, 0),
				};
			});
		}
	}
}
