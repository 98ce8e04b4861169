// Builds the game's levels from its own classes, as the scene files would hold them, with blank
// placeholder art.
using System.Collections.Generic;
using UnityEngine;
using static Host.Art;

namespace Host
{
	/// <summary>
	/// Each builder runs when the engine loads its level and makes the scene's root objects;
	/// components are added in the order written here.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Set by the --load option and copied into each GlobalDictionary that Dictionary makes.
		/// </summary>
		public static bool loadLastChess;

		public static void Register()
		{
			// The scene command takes either the index or the name.
			Engine.RegisterLevel(0, "00 Boot", Boot);
			Engine.RegisterLevel(1, "01 Opening", Opening);
			Engine.RegisterLevel(2, "02 InPlay", InPlay);
			Engine.RegisterLevel(3, "Title", Title);
			Engine.RegisterLevel(4, "Effects Demo", EffectsDemo);
		}

		// 0: lowers the resolution, shows its target and loads level 1.
		static void Boot()
		{
			GameObject logo = Obj("Logo");
			Add<GUITexture>(logo, t => t.texture = Texture("Logo"));
			// The logo GUITexture is the target ChessSetting is given.
			Add<ChessSetting>(Obj("ChessSetting"), s => s.enableTarget = logo);
		}

		static Camera MainCamera(Vector3 position, Vector3 euler, float fov)
		{
			GameObject go = Obj("Main Camera", null, position);
			go.tag = "MainCamera";
			go.transform.rotation = Quaternion.Euler(euler);
			// Leaves out the UI and in-game UI layers so GUI objects are drawn only by the GUI
			// camera, which is also how Console.Project picks the right camera.
			Camera c = Add<Camera>(go, cam => { cam.fieldOfView = fov; cam.cullingMask = ~((1 << UI) | (1 << GlobalDictionary.LAYER_INGAME_UI)); });
			Add<AudioListener>(go);
			return c;
		}

		// GUIRoot with its orthographic GUI camera: one GUI pixel of a 1280 wide design is one unit.
		static GUIRoot GuiRoot(int popUps)
		{
			GameObject root = Obj("GUIRoot", null, Vector3.zero, UI);
			GameObject view = Obj("GUI Camera", root.transform, new Vector3(0, 0, -1));
			// A 1280 wide design at 16:9 is 720 high, so half height 360 makes one unit one pixel;
			// depth 10 draws over the main camera and clearing depth only keeps the scene behind
			// visible.
			Camera cam = Add<Camera>(view, c => { c.orthographic = true; c.orthographicSize = 360; c.depth = 10; c.cullingMask = (1 << UI) | (1 << GlobalDictionary.LAYER_INGAME_UI); c.clearFlags = CameraClearFlags.Depth; });
			// The pop-up array has the given length with empty slots.
			return Add<GUIRoot>(root, g => { g.guiView = cam; g.width = 1280; g.aspectRatio = 16f / 9f; g.popUps = new GameObject[popUps]; });
		}

		// GUIRoot's quit banner, made after the objects whose Update reads Escape or GUIRoot.instance,
		// so that the banner's Update follows theirs in a frame.
		static GameObject Banner(GUIRoot gui, string name)
		{
			GameObject banner = Obj(name, gui.transform, Vector3.zero, UI);
			Model("Image", banner.transform, Vector3.zero, new Vector3(600, 300, 1));
			gui.quit = banner;
			return banner;
		}

		static GlobalDictionary Dictionary()
		{
			GameObject go = Obj("GlobalDictionary");
			AudioSource sfx = Add<AudioSource>(go);
			return Add<GlobalDictionary>(go, d =>
			{
				d.sfxAudioSource = sfx;
				// Placeholder music of 120, 120 and 60 seconds.
				d.openingBGM = Sound("Opening BGM", 120);
				d.chessBGM = Sound("Chess BGM", 120);
				d.battleBGM = Sound("Battle BGM", 60);
				d.loadLastChess = loadLastChess;
				d.debugMaterial = new Material((Shader)null) { name = "Debug" };
				d.pieceMaterial = new Material((Shader)null) { name = "Piece" };
			});
		}

		static JukeBox Juke()
		{
			GameObject go = Obj("JukeBox");
			// Two looping speakers under one JukeBox.
			AudioSource a = Add<AudioSource>(Obj("SpeakerA", go.transform), s => s.loop = true);
			AudioSource b = Add<AudioSource>(Obj("SpeakerB", go.transform), s => s.loop = true);
			return Add<JukeBox>(go, j => { j.speakerA = a; j.speakerB = b; });
		}

		static void Services()
		{
			Add<GoogleMobileAdsManager>(Obj("GoogleMobileAdsManager"));
			GameObject ga = Obj("GAManager");
			GoogleAnalyticsV3 tracker = Add<GoogleAnalyticsV3>(ga);
			Add<GAManager>(ga, m => m.googleAnalytics = tracker);
		}

		// 1: the opening showcase and the lobby.
		static void Opening()
		{
			GlobalDictionary dictionary = Dictionary();
			MainCamera(new Vector3(0, 6, -9), new Vector3(30, 0, 0), 45);
			dictionary.jukeBox = Juke();
			dictionary.gestureInput = Add<GestureInput>(Obj("GestureInput"));

			GUIRoot gui = GuiRoot(1);
			GameObject banner = Banner(gui, "QuitBanner");
			QuitBanner quit = Add<QuitBanner>(banner);
			quit.yes = Button<HUIButton>("Yes", banner.transform, -120, -80);
			quit.no = Button<HUIButton>("No", banner.transform, 120, -80);
			Add<GroundInput>(Obj("GroundInput"));

			GameObject lobby = Obj("Lobby", gui.transform);
			Add<LobbyManager>(lobby, l =>
			{
				// Columns at x -450, -150 and 150; 1P and Battle start selected.
				l.onePlayerButton = Button<HUIManualButton>("1P", lobby.transform, -450, 100);
				l.twoPlayerButton = Button<HUIManualButton>("2P", lobby.transform, -450, -20);
				l.battleButton = Button<HUIManualButton>("Battle", lobby.transform, -150, 100);
				l.classicButton = Button<HUIManualButton>("Classic", lobby.transform, -150, -20);
				l.easyButton = Button<HUIManualButton>("Easy", lobby.transform, 150, 100);
				l.normalButton = Button<HUIManualButton>("Normal", lobby.transform, 150, -20);
				l.hardButton = Button<HUIManualButton>("Hard", lobby.transform, 150, -140);
				l.startButton = Button<HUIButton>("Start", lobby.transform, 450, -250, 240, 100);
				l.onePlayerButton.isSelected = true;
				l.battleButton.isSelected = true;
				l.swordToFall = Model("Sword", lobby.transform, new Vector3(450, -100, 0), new Vector3(40, 300, 1));
				l.swordSound = Sound("Sword", 1);
			});

			GameObject options = Obj("Options", gui.transform);
			GameObject panel = Obj("OptionBoard", options.transform);
			Model("Image", panel.transform, new Vector3(450, 160, 0), new Vector3(260, 220, 1));
			Add<OptionManager>(options, o =>
			{
				o.board = panel;
				o.optionButton = Button<HUIButton>("Option", options.transform, 580, 300, 80, 80);
				// Both images of the option button turn; the cast holds because the button was
				// made as an HUIButton.
				o.optionRotator = Add<SimpleRotation>(((HUIButton)o.optionButton).buttonImg);
				o.optionRotatorPressed = Add<SimpleRotation>(((HUIButton)o.optionButton).pressedImg);
				o.bgmButton = Button<HUIManualButton>("BGM", panel.transform, 450, 200);
				o.sfxButton = Button<HUIManualButton>("SFX", panel.transform, 450, 120);
			});

			var logos = new GUITexture[3];
			for (int i = 0; i < logos.Length; i++)
				logos[i] = Add<GUITexture>(Obj("Logo" + i), t => t.texture = Texture("Logo" + i));
			Add<LogoAnimator>(Obj("LogoAnimator"), l => l.logos = logos);

			Add<OpeningController>(Obj("OpeningController"), c =>
			{
				// White at z -2 and black at z 2, facing each other across the origin.
				c.whiteGroup = Showcase("WhiteGroup", GlobalDictionary.Kingdom.WHITE, -2);
				c.blackGroup = Showcase("BlackGroup", GlobalDictionary.Kingdom.BLACK, 2);
			});
			Services();
		}

		// Sixteen pieces of one side in two rows, as ChessMorph models.
		static GameObject Showcase(string name, GlobalDictionary.Kingdom kingdom, float z)
		{
			GameObject group = Obj(name, null, new Vector3(0, 0, z));
			var order = new[] { GlobalDictionary.PieceType.ROOK, GlobalDictionary.PieceType.KNIGHT, GlobalDictionary.PieceType.BISHOP, GlobalDictionary.PieceType.QUEEEN,
				GlobalDictionary.PieceType.KING, GlobalDictionary.PieceType.BISHOP, GlobalDictionary.PieceType.KNIGHT, GlobalDictionary.PieceType.ROOK };
			// The first eight follow the back-row order and the last eight are pawns; x = i % 8 -
			// 3.5 spans -3.5 to 3.5, and the pawn row sits one unit toward the origin, at local z
			// 1 for white and -1 for black.
			for (int i = 0; i < 16; i++)
			{
				// Each clone comes from the cached prefab, so each champion is built once however
				// many are placed.
				var model = (GameObject)Object.Instantiate(Prefabs.Champion(kingdom, i < 8 ? order[i] : GlobalDictionary.PieceType.PAWN));
				model.transform.parent = group.transform;
				model.transform.localPosition = new Vector3(i % 8 - 3.5f, 0, i < 8 ? 0 : -Mathf.Sign(z));
			}
			return group;
		}

		// The title: a fly-through along the path's nodes, then the play level.
		static void Title()
		{
			Camera main = MainCamera(new Vector3(0, 10, -20), new Vector3(20, 0, 0), 60);
			GameObject path = Obj("CameraWorkPath");
			var nodes = new CameraWorkPath.PathNode[3];
			for (int i = 0; i < nodes.Length; i++)
			{
				// Node 0 is at (-6, 8, -14) and node 2 at (6, 4, -6), yaw -20, 0 and 20, field of
				// view 60, 55 and 50; the disabled cameras only hold settings.
				GameObject node = Obj("Node" + i, path.transform, new Vector3(-6 + 6 * i, 8 - 2 * i, -14 + 4 * i));
				node.transform.rotation = Quaternion.Euler(30, -20 + 20 * i, 0);
				nodes[i] = new CameraWorkPath.PathNode { cameraSetting = Add<Camera>(node, c => { c.enabled = false; c.fieldOfView = 60 - 5 * i; }), speed = 0.5f, delay = 0.5f };
			}
			CameraWorkPath work = Add<CameraWorkPath>(path, w => { w.pathNode = nodes; w.target = main; });
			GameObject title = Obj("TitleText");
			Add<GUITexture>(title, t => { t.texture = Texture("Title", 512, 128); t.color = Color.white; });
			GUITextureFadeOut fade = Add<GUITextureFadeOut>(title, f => f.duration = 1f);
			Add<OpeningManager>(Obj("OpeningManager"), m => { m.cameraWork = work; m.titleText = fade; });
		}

		static GameObject[] Group(string name, int count)
		{
			var group = new GameObject[count];
			// Unparented models named "Name 0", "Name 1" and so on.
			for (int i = 0; i < count; i++) group[i] = Model(name + " " + i, null);
			return group;
		}

		// The particle package's demo screen over its examples. The examples that its settings
		// panel reads carry those components; the panel keys them by the counter, one past the
		// example shown.
		static void EffectsDemo()
		{
			MainCamera(new Vector3(0, 3, -10), new Vector3(10, 0, 0), 60);
			// Twenty-four examples, each with a GUIText label; they are all deactivated once their
			// components are added.
			var examples = new GameObject[24];
			var names = new GameObject[examples.Length];
			for (int i = 0; i < examples.Length; i++)
			{
				examples[i] = Model("Example " + i, null, new Vector3(0, 1, 0));
				names[i] = Obj("Name " + i);
				Add<GUIText>(names[i], t => t.text = "Example " + i);
			}
			Add<Nordarex.PDM.GameobjectProjection>(examples[0]);
			Add<Nordarex.PDM.PlaceParticleFREEFORM>(examples[0]);
			for (int i = 0; i < 2; i++) Add<Nordarex.PDM.AttractParticles>(Obj("Attractor" + i, examples[9].transform));
			Add<Nordarex.PDM.PlaceParticleFREEFORM>(examples[10]);
			Add<Nordarex.PDM.AttractParticles>(examples[15]);
			Add<Nordarex.PDM.AttractParticles>(examples[17], a => { a.make_moving_star = true; a.star_trails = 5; });
			Add<Nordarex.PDM.ImageToParticles>(examples[19]);
			Add<Nordarex.PDM.ImageToParticlesDYNAMIC>(examples[20]);
			Add<Nordarex.PDM.PlaceParticleOnGround>(examples[22], a => a.Circle_radius = 2);
			Add<Nordarex.PDM.SKinnedGAmeobjEmit>(examples[5]);
			foreach (GameObject e in examples) e.SetActive(false);

			GameObject hero = Model("HERO", null);
			Add<Nordarex.PDM.ThirdPersonCameraPDM>(hero);
			GameObject phoenix = Model("Phoenix", null, new Vector3(0, 5, 0));
			Add<Nordarex.PDM.SplinerP>(phoenix);
			GameObject placer = Obj("PhoenixTrail", phoenix.transform);
			Add<ParticleSystem>(placer);
			Add<Nordarex.PDM.PlaceParticleOnSpline>(placer);

			Add<PDM_Demo_NEBULA>(Obj("Demo"), d =>
			{
				d.btnTexture = Texture("Button");
				d.PROJECTILES = examples;
				d.PROJECTILE_NAMES = names;
				d.HERO = hero;
				d.Phoenix = phoenix;
				d.Phoenix_BODY = Model("PhoenixBody", phoenix.transform);
				d.Nebula = Model("Nebula", null);
				d.Nebula.SetActive(false);
				d.Setting_to_hide = Model("Background", null);
				d.Colliders_to_hide = Obj("Colliders");
				d.Leaf_floor = Model("LeafFloor", null);
				d.GlobalPropagate = Obj("GlobalPropagate");
				d.Flammables = Obj("Flammables");
				d.Conductors = Obj("Conductors");
				d.FlameThrowers = Obj("FlameThrowers");
				d.Orbs_around_hero = Obj("Orbs", hero.transform);
				d.Particle_floor = Model("ParticleFloor", null);
				d.SUN = Add<Light>(Obj("Sun"), l => l.type = LightType.Directional).gameObject;
				d.PROJECTILES_Texture = Texture("Projectiles");
				d.AURAS = Group("Aura", 2);
				d.SWORDS = Group("Sword", 2);
				d.SPLINES = Group("Spline", 2);
				d.FIELDS = Group("Field", 2);
				d.FLOWS = Group("Flow", 2);
				d.SHIELDS = Group("Shield", 2);
				d.SKINNED_MESH = Group("Skinned", 2);
				d.VORTEXES = Group("Vortex", 2);
				d.WEATHER = Group("Weather", 2);
				d.PARTICLE_PAINT = Group("Paint", 2);
				d.IMAGE = Group("Image", 2);
			});
		}

		// 2: the board in play.
		static void InPlay()
		{
			// The dictionary and its prefabs come first, then the services.
			GlobalDictionary dictionary = Dictionary();
			Prefabs.Fill(dictionary);
			Services();

			Camera main = MainCamera(new Vector3(0, 8, -8), new Vector3(45, 0, 0), 45);
			var views = new List<Camera>();
			for (int i = 0; i < 4; i++)
			{
				// Each view turns the main camera's pose by 90° about y, so view 1 sits at (-8, 8,
				// 0) looking at the board's centre; the views are disabled and only lend settings,
				// view 0 as the target and view 1 as the side view.
				Quaternion turn = Quaternion.Euler(0, 90 * i, 0);
				GameObject v = Obj("View " + i, null, turn * new Vector3(0, 8, -8));
				v.transform.rotation = turn * Quaternion.Euler(45, 0, 0);
				views.Add(Add<Camera>(v, c => { c.fieldOfView = 45; c.enabled = false; }));
			}
			BattleCameraControl battleCamera = Add<BattleCameraControl>(main.gameObject);

			GUIRoot gui = GuiRoot(1);
			// The GUI camera doubles as the scaled UI camera.
			dictionary.scaledUICamera = gui.guiView;

			Add<ChessCameraControl>(main.gameObject, c =>
			{
				c.view = views.ToArray();
				c.sideView = views[1];
				c.targetCamera = views[0];
				c.battleCamera = battleCamera;
				// The rotate buttons are made here, before Prefabs.Battle looks them up under gui.
				c.rotateCW = Button<HUIButton>("RotateCW", gui.transform, 580, -300, 80, 80);
				c.rotateCCW = Button<HUIButton>("RotateCCW", gui.transform, 480, -300, 80, 80);
			});

			dictionary.jukeBox = Juke();
			dictionary.gestureInput = Add<GestureInput>(Obj("GestureInput"));
			dictionary.battleManager = Prefabs.Battle(gui);

			GameObject board = Obj("Board");
			Model("BoardModel", board.transform, Vector3.zero, new Vector3(8, 0.1f, 8));
			// Saves and loads the same file.
			Add<Board>(board, b => { b.saveFileName = "LastChess.txt"; b.loadFileName = "LastChess.txt"; b.guiRoot = gui; });

			// Made last so its Update follows the others in a frame.
			GameObject banner = Banner(gui, "InGameQuitBanner");
			InGameQuitBanner quit = Add<InGameQuitBanner>(banner);
			quit.restart = Button<HUIButton>("Restart", banner.transform, -200, -80);
			quit.lobby = Button<HUIButton>("Lobby", banner.transform, 0, -80);
			quit.exit = Button<HUIButton>("Exit", banner.transform, 200, -80);
		}
	}
}
