/*
 * Holds the game's shared enums, constants and scene references in one MonoBehaviour, reached
 * through the static instance set in Awake. Other scripts use its load-level numbers to switch
 * scenes and its BGM clips to feed JukeBox. JukeBox also reads its static volume values and copies
 * them into audio sources every frame. Static fields such as the volumes and AI modes keep their
 * values across scene loads, while the instance fields are assigned per scene in the inspector.
 */
using UnityEngine;

public class GlobalDictionary : MonoBehaviour
{
	/// <summary>
	/// Each enum starts with NONE, so a default-initialised field of any of these types reads as
	/// NONE rather than a real piece, side or phase.
	/// </summary>
	public enum PieceType{NONE, KING, QUEEEN, ROOK, KNIGHT, BISHOP, PAWN}

	public enum Kingdom{NONE, BLACK, WHITE}	
	
	public enum BlockColor{NONE, BLACK, WHITE}
	
	public enum Phase{NONE, WAIT, MOVE, BATTLE, PROMOTION_SELECT, RESULT}
	
	public enum AttackType{NONE, MELEE, RANGE}
	
	public enum ChampionActionState{NONE, NORMAL, GUARD, BLOCKED, ATTACK_LEFT, ATTACK_RIGHT, ATTACK_SPECIAL, DAMAGED, DIE, WIN}
	
	public enum GameResult{NONE, BLACK_WIN, WHITE_WIN, DRAW}
	
	
	/// <summary>
	/// These are scene build indices for Application.LoadLevel. InGameQuitBanner and OpeningManager
	/// load the opening and in-play levels, and JukeBox compares Application.loadedLevel with
	/// OPENING_LOAD_LEVEL.
	/// </summary>
	public const int DUMMY_LOAD_LEVEL = 0;
	public const int OPENING_LOAD_LEVEL = 1;
	public const int INPLAY_LOAD_LEVEL = 2;

	public const int MAX_ROW = 8;
	public const int MAX_COLUMN = 8;

	public const int LAYER_CHESS = 8;

	public const float TWO_PI = 6.283185f;
	public const float PI = 3.1415925f;
	public const float HALF_PI = 1.5707963f;
	public const float QUARTER_PI = 0.7853981f;
	
	/// <summary>
	/// The values are relative weights: a queen at 500 equals fifty pawns, and the king at 5000
	/// outweighs a full side's other pieces, which total 8×10 + 2×60 + 2×125 + 2×250 + 500 = 1450.
	/// </summary>
	public const float PAWN_VALUE = 10.0f;  
	public const float KNIGHT_VALUE = 60.0f;
	public const float BISHOP_VALUE = 125.0f;
	public const float ROOK_VALUE = 250.0f;
	public const float QUEEN_VALUE = 500.0f;
	public const float KING_VALUE = 5000.0f;	
	
	public bool loadLastChess;
	public Material debugMaterial;
	public Material pieceMaterial;
	
	/// <summary>
	/// InGameQuitBanner destroys this component and sets nothing back before loading a scene, so
	/// the value stays stale until a later Awake overwrites it.
	/// </summary>
	public static GlobalDictionary instance;

	public BattleManager battleManager;
	
	private bool unique;

	public static bool classicMode;
	public bool turnAI;
	public static bool whiteAIMode;		// true is AI turn, false is Player turn
	public static bool blackAIMode;		// true is AI turn, false is Player turn	
	public bool showAIDebug;
	public static int	aiLevel;					// 1 is basic, 2 is simple minimax tree, 3 is complex minimax tree
	
	// Champion Prefabs.
	public GameObject blackPawn;
	public GameObject blackBishop;
	public GameObject blackRook;
	public GameObject blackKnight;
	public GameObject blackQueen;
	public GameObject blackKing;
	public GameObject whitePawn;
	public GameObject whiteBishop;
	public GameObject whiteRook;
	public GameObject whiteKnight;
	public GameObject whiteQueen;
	public GameObject whiteKing;
	
	// Effects.
	public GameObject staleMateEffect;
	public GameObject checkMateEffect;
	public GameObject whiteWin;
	public GameObject blackWin;	
	public GameObject draw;
	public GameObject whiteFlash;
	public GameObject whiteKingCheckedEffect;
	public GameObject blackKingCheckedEffect;
	public GameObject promotionMark;
	public GameObject promotionPopUp;
	public GameObject promotionEffect;
	public GameObject castlingEffect;
	public GameObject enPassantEffect;
	public GameObject whiteDieEffect;
	public GameObject blackDieEffect;
	public GameObject battleEffect;
	public GameObject blackSelectEffect;
	public GameObject whiteSelectEffect;	
	public GameObject blackMovableEffect;
	public GameObject whiteMovableEffect;
	public GameObject spenEffect;
	public GameObject fingerShieldEffect;
	public GameObject fingerShield;
	public GameObject blackTurnIndicator;
	public GameObject whiteTurnIndicator;

	// Audio
	public static float bgmVolume = 1;
	public static float sfxVolume = 1;
	public static int chessAILevel = 1;  
	public AudioSource sfxAudioSource;
	
	public GestureInput gestureInput;
	
	// BGM
	public JukeBox jukeBox;
	public AudioClip openingBGM;
	public AudioClip chessBGM;
	public AudioClip battleBGM;
	
	// Use for object scaling.
	public Camera scaledUICamera;

	public const int LAYER_INGAME_UI = 11;
	public const int LAYER_UI = 5;

	public const string TAG_WHITE_WEAPON = "WhiteWeapon";
	public const string TAG_BLACK_WEAPON = "BlackWeapon";

	/// <summary>
	/// The instance is set in Awake, so it is the live scene object and not a copy Unity builds
	/// for serialization.
	/// </summary>
	void Awake()
	{
		instance = this;
	}
}
