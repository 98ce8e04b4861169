/*
 * Runs an on-screen demo menu that steps through a list of effect templates, keeping one live copy
 * of the chosen template in the scene and exposing that copy's settings as immediate-mode sliders
 * and toggle buttons. Start spawns the first template. After that, OnGUI draws the HUD each time
 * Unity sends a GUI event. It replaces the live copy when Respawn, Next or Back is pressed,
 * re-reads the new copy's child components into cached fields, and writes every slider result
 * straight back into those components. PROJECTILES_COUNTER points one past the shown template,
 * wrapping to 0 after the last one. The settings panels compare against that counter. A second
 * mode hides the demo groups and shows a single Nebula object instead.
 */
using UnityEngine;

using Nordarex.PDM;


/// <summary>
/// Needs these inspector references: HERO carrying ThirdPersonCameraPDM, Phoenix carrying SplinerP,
/// a non-empty PROJECTILES array, Colliders_to_hide and btnTexture. Start and the settings panel
/// use them without first checking that they are set.
/// </summary>
public class PDM_Demo_NEBULA : MonoBehaviour
{
	
	/// <summary>
	/// Switched off while the settings panel sees PROJECTILES_COUNTER equal to 50, which is the
	/// Phoenix example, and switched back on for every other value.
	/// </summary>
	public GameObject Colliders_to_hide ;
	/// <summary>
	/// The Toggle Background button flips this object. While it is hidden, the main camera clears
	/// to a solid colour; when it is shown again, the camera goes back to the skybox.
	/// </summary>
	public GameObject Setting_to_hide ;

	/// <summary>
	/// Start reads its SplinerP and the first PlaceParticleOnSpline in its children. The settings
	/// panel hides it for a few example counters and reactivates it for all the others.
	/// </summary>
	public GameObject Phoenix ;

	public GameObject Phoenix_BODY ;

	/// <summary>
	/// Both values are captured from Camera.main in Start, before any projectile copy exists.
	/// </summary>
	private Vector3 Camera_init_transform_position ;
	private Vector3 Camera_init_transform_rotation ;


	/// <summary>
	/// Added to the 70-pixel base width of the top mode button before it is drawn. For example, 30
	/// gives a button 100 pixels wide. The settings panel resets the width to 30 later in the same
	/// call, so only the mode button uses this value.
	/// </summary>
	public float Slide_left = 0 ; 

	/// <summary>
	/// These four objects are deactivated the first time nebula mode is entered, and nothing in
	/// this class activates them again.
	/// </summary>
	public GameObject Leaf_floor ;
	public GameObject GlobalPropagate;
	public GameObject Flammables;
	public GameObject Conductors;
	
	public GameObject SUN ;//directional light
	
	//Textures
	
	public GameObject[] AURAS ;
	public int AURA_COUNTER ; 
	public Texture AURAS_Texture ;
	
	
	//Textures
	
	public GameObject[] SWORDS ;
	public int SWORD_COUNTER ; 
	public Texture SWORD_Texture ;
	
	//Projectile examples
	public GameObject[] PROJECTILES ;
	/// <summary>
	/// Parallel to PROJECTILES: entry i is the label shown while template i is live. Each label
	/// loop runs over this array's own length and compares indices, so every entry other than the
	/// matching one is switched off.
	/// </summary>
	public GameObject[] PROJECTILE_NAMES ;//Names
	/// <summary>
	/// Index of the template the next spawn will use, not the one on screen. After Start it holds 1
	/// while template 0 is shown. Respawn therefore looks back one slot, and Back steps back two.
	/// </summary>
	public int PROJECTILES_COUNTER ; 
	/// <summary>
	/// Icon of the top button that switches between projectile browsing and nebula mode.
	/// </summary>
	public Texture PROJECTILES_Texture ;
	
	//Textures
	
	public GameObject[] SPLINES ;
	public int SPLINES_COUNTER ; 
	public Texture SPLINES_Texture ;
	//Textures
	public GameObject[] FIELDS ;
	public int FIELDS_COUNTER ; 
	public Texture FIELDS_Texture ;
	
	//Textures
	
	public GameObject[] FLOWS ;
	public int FLOWS_COUNTER ; 
	public Texture FLOWS_Texture ;
	//Textures
	
	public GameObject[] SHIELDS ;
	public int SHIELDS_COUNTER ; 
	public Texture SHIELDS_Texture ;
	
	//Textures
	
	public GameObject[] SKINNED_MESH ;
	public int SKINNED_MESH_COUNTER ; 
	public Texture SKINNED_MESH_Texture ;
	
	//Textures
	
	public GameObject[] VORTEXES ;
	public int VORTEXES_COUNTER ; 
	public Texture VORTEXES_Texture ;
	
	//Textures
	
	public GameObject[] WEATHER ;
	public int WEATHER_COUNTER ; 
	public Texture WEATHER_Texture ;
	
	//Textures
	
	public GameObject[] PARTICLE_PAINT ;
	public int PARTICLE_PAINT_COUNTER ; 
	public Texture PARTICLE_PAINT_Texture ;
	
	//Textures
	
	public GameObject[] IMAGE ;
	public int IMAGE_COUNTER ; 
	public Texture IMAGE_Texture ;
	
	
	/// <summary>
	/// The single live clone of the current template. Every spawn destroys it and creates a
	/// replacement, and all component lookups search its children. Entering nebula mode also
	/// destroys it without creating a new one.
	/// </summary>
	private GameObject SPHERE ;
	
	private SplinerP SPLINE_SPLINER ;


	public GameObject FlameThrowers ;
	/// <summary>
	/// Only the field declaration is here; the code in this class does not switch this object on or
	/// off.
	/// </summary>
	public GameObject Orbs_around_hero ;//onboard effects
	public GameObject Particle_floor ;

	/// <summary>
	/// Shown only while MODE is 0. Nebula_Active records whether the one-time switch into nebula
	/// mode has run, so the long block of deactivations runs once per entry and not on every GUI
	/// event.
	/// </summary>
	public GameObject Nebula ;
	private bool Nebula_Active = false ;
	
	
	/// <summary>
	/// OnGUI returns early while this is unassigned. In that case only the HUD toggle is drawn and
	/// the camera values are pushed, with no other controls.
	/// </summary>
	public Texture btnTexture;
	/// <summary>
	/// 3 means projectile browsing with the Respawn, Next, Back and settings controls. 0 means
	/// nebula mode. No other value is ever assigned.
	/// </summary>
	private int MODE = 0;

	/// <summary>
	/// Start fetches ThirdPersonCameraPDM from this object. If the component is missing, HERO_CAM
	/// stays null and OnGUI skips the camera update.
	/// </summary>
	public GameObject HERO ;

	/// <summary>
	/// Each aura value exists twice. The CURRENT_ copy is taken from the spawned
	/// PlaceParticleOnGround and is the position the slider is drawn at. The plain field receives
	/// the slider's result, which is then written to both the CURRENT_ copy and the component.
	/// </summary>
	private float AURA_RADIUS ;
	private float CURRENT_AURA_RADIUS ;
	private float AURA_HEIGHT ;
	private float CURRENT_AURA_HEIGHT ;
	private float AURA_SPREAD ;
	private int AURA_LOOSEN ;
	private bool AURA_TARGET ;
	private float CURRENT_AURA_SPREAD ;
	private int CURRENT_AURA_LOOSEN ;
	private PlaceParticleOnGround AURA ;

	private ThirdPersonCameraPDM HERO_CAM ;
	/// <summary>
	/// First SKinnedGAmeobjEmit under the live clone, looked up again on every spawn and null when
	/// the template has none.
	/// </summary>
	private SKinnedGAmeobjEmit SKINNED ;

	/// <summary>
	/// Public, but every spawn overwrites this field and the dynamic one with whatever the new
	/// clone contains. Values set in the inspector therefore only last until the first Respawn,
	/// Next or Back.
	/// </summary>
	public ImageToParticles IMAGE_PARTICLE ;
	public ImageToParticlesDYNAMIC IMAGE_PARTICLE_DYNAMIC ;
	/// <summary>
	/// These slider values are shared by the static and the dynamic image component. Both panels
	/// draw at the same rectangles and feed from the same CURRENT_ values.
	/// </summary>
	private float IMAGE_PARTICLE_RADIUS ;
	private float IMAGE_PARTICLE_DEPTH ;
	private float IMAGE_PARTICLE_SCALE ;
	private bool IMAGE_PARTICLE_CHANGE ;
	private float CURRENT_IMAGE_PARTICLE_RADIUS ;
	private float CURRENT_IMAGE_PARTICLE_DEPTH ;
	private float CURRENT_IMAGE_PARTICLE_SCALE ;
	private bool CURRENT_IMAGE_PARTICLE_CHANGE ;

	/// <summary>
	/// First AttractParticles found under the live clone. It is reassigned on each spawn, and the
	/// attractor panel is drawn only while it is non-null.
	/// </summary>
	public AttractParticles ATTRACTOR ;
	/// <summary>
	/// Working values that receive each attractor slider's result before that result is copied into
	/// the CURRENT_ mirror and into ATTRACTOR.
	/// </summary>
	private bool Turbulance ;
	private float Turbulance_strength ;
	private float Turbulance_frequency ;
	private Vector3 Axis_affected ;
	private bool splash_effect ;
	private bool vortex_motion ;
	private int Vortex_count ;
	private float Vortex_life ;
	private float Vortex_angularvelocity ;
	private float Vortex_scale ;
	private float Vortex_center_size ;
	private Vector3 Vortex_center_color ;
	private bool Show_vortex ;
	private bool Color_force ;
	private Vector3 Force_color ;
	private bool use_exponent ;
	private float affectDistance ;
	private float dumpen ;
	private bool smoothattraction ;
	private bool repel ;
	private bool make_moving_star ;
	private float star_trail_dist ;
	private int star_trails ;
	private float trail_distance ;
	private float speed_of_trail ;
	private float distance_of_trail ;
	private float trail_length_out ;
	private float size_of_trail_out ;
	private float distance_between_trail ;
	private float vertical_trail_separation ;
	private float smooth_trail ;

	/// <summary>
	/// Snapshot of ATTRACTOR taken when a copy is spawned. From then on these are the values the
	/// attractor sliders are drawn from, so the panel starts at the template's settings rather than
	/// at zero.
	/// </summary>
	private bool CURRENT_Turbulance ;
	private float CURRENT_Turbulance_strength ;
	private float CURRENT_Turbulance_frequency ;
	private Vector3 CURRENT_Axis_affected ;
	private bool CURRENT_splash_effect ;
	private bool CURRENT_vortex_motion ;
	private int CURRENT_Vortex_count ;
	private float CURRENT_Vortex_life ;
	private float CURRENT_Vortex_angularvelocity ;
	private float CURRENT_Vortex_scale ;
	private float CURRENT_Vortex_center_size ;
	private Vector3 CURRENT_Vortex_center_color ;
	private bool CURRENT_Show_vortex ;
	private bool CURRENT_Color_force ;
	private Vector3 CURRENT_Force_color ;
	private bool CURRENT_use_exponent ;
	private float CURRENT_affectDistance ;
	private float CURRENT_dumpen ;
	private bool CURRENT_smoothattraction ;
	private bool CURRENT_repel ;
	private bool CURRENT_make_moving_star ;
	private float CURRENT_star_trail_dist ;
	private int CURRENT_star_trails ;
	private float CURRENT_trail_distance ;
	private float CURRENT_speed_of_trail ;
	private float CURRENT_distance_of_trail ;
	private float CURRENT_trail_length_out ;
	private float CURRENT_size_of_trail_out ;
	private float CURRENT_distance_between_trail ;
	private float CURRENT_vertical_trail_separation ;
	private float CURRENT_smooth_trail ;

	/// <summary>
	/// Results of the spline and Phoenix sliders. Each frame they are read from the live component
	/// and then written back to it.
	/// </summary>
	private float PHOENIX_SPEED ;
	private int Spline_Interpolate ;
	private int Spline_Quality ;
	private float Spline_grow ;
	private float Particle_size ;
	/// <summary>
	/// Starts as the Phoenix object's spline. It is replaced by the spawned copy's SplinerP only
	/// when template 49 is spawned, and it otherwise keeps its last value.
	/// </summary>
	private SplinerP Phoenix_Spline ;
	/// <summary>
	/// Starts as the placer under Phoenix. A spawn replaces it with the PlaceParticleOnSpline on
	/// the same object as a ProceduralNoisePDM, if the clone has such an object, and with the
	/// clone's first placer when template 49 is spawned.
	/// </summary>
	private PlaceParticleOnSpline SplineParticlePlacer ;

	/// <summary>
	/// The object holding the clone's PlaceParticleFREEFORM, which the Flame on/off button
	/// activates and deactivates. It is set only when a spawn finds such a component, and otherwise
	/// keeps its previous reference.
	/// </summary>
	private GameObject Projectile5_FLAMMABLES ;
	private GameobjectProjection Gameobject_SCATTER ;
	/// <summary>
	/// All AttractParticles under the clone. The first two go into the two fields below, but only
	/// when at least two exist; otherwise those fields keep whatever they held before.
	/// </summary>
	private Component[] AttractorTurbulant ;
	private AttractParticles AttractorTurbulant1 ;
	private AttractParticles AttractorTurbulant2 ;
	private PlaceParticleFREEFORM FLAMER_Particle ;

	/// <summary>
	/// Slider results for the scatter, gravity, flame, skinned-mesh and wind controls. Each is read
	/// from its component, passed through a slider and written back on every GUI event.
	/// </summary>
	private float Scatter_extend ;
	private float Scatter_settle ;
	private float Gravity ;
	private float DelayFLAME ;
	private float SKinned_scale ;
	private float SKinned_return_speed ;
	private float Grass_speed ;
	private int Update_interval ;

	/// <summary>
	/// Pushed into HERO_CAM on every OnGUI call, so this class keeps the third-person camera at
	/// these values.
	/// </summary>
	private float CAMERA_UP = 0.55f ;
	private float CAMERA_DIST = 8f ;
	
	/// <summary>
	/// Spawns the first template and leaves the counter pointing at the second one. It reads
	/// PROJECTILES[0] without checking, so at least one template is required. No component lookup
	/// happens here, so the settings panel has no cached components until the first Respawn, Next
	/// or Back.
	/// </summary>
	void Start()
	{
	

		// Cached once here and null-checked in OnGUI before each use.
		HERO_CAM = HERO.GetComponent<ThirdPersonCameraPDM>();
		Phoenix_Spline = Phoenix.GetComponent<SplinerP>() ;
		// Takes the first PlaceParticleOnSpline anywhere under Phoenix. It is the default placer
		// the spline panel uses until a spawn replaces it.
		SplineParticlePlacer = Phoenix.GetComponentInChildren(typeof(PlaceParticleOnSpline)) as PlaceParticleOnSpline ;
		Camera_init_transform_position = Camera.main.transform.position  ;
		Camera_init_transform_rotation = Camera.main.transform.eulerAngles ;
		// Later spawns replace this array with the result of GetComponentsInChildren.
		AttractorTurbulant = new Component[2];
		// The demo starts in projectile browsing mode, so the Respawn, Next and Back buttons are
		// drawn from the first frame.
		MODE = 3 ;
		PROJECTILES_COUNTER = 0 ;
		// The template is activated before it is copied because Instantiate copies the active
		// state. A clone of an inactive template would start disabled.
		PROJECTILES[PROJECTILES_COUNTER].gameObject.SetActive(true);
		SPHERE = Instantiate( PROJECTILES[PROJECTILES_COUNTER].gameObject, PROJECTILES[PROJECTILES_COUNTER].gameObject.transform.position, PROJECTILES[PROJECTILES_COUNTER].gameObject.transform.rotation) as GameObject ;
		// Clearing the parent puts the clone at the scene root. Unity keeps its world position, so
		// the clone stays where the template was and no longer follows the template's parent.
		SPHERE.transform.parent = null ;
		// The template goes back to inactive, so only the clone's scripts and particles run.
		PROJECTILES[PROJECTILES_COUNTER].gameObject.SetActive(false);
		
		// Only label 0 stays visible, matching the template just spawned.
		for(int i= 0 ;i<PROJECTILE_NAMES.Length;i++)
		{
			if(i==PROJECTILES_COUNTER)
			{
				PROJECTILE_NAMES[i].gameObject.SetActive(true);
			}
			else
			{
				PROJECTILE_NAMES[i].gameObject.SetActive(false);
			}
			
		}
		// Set to one past the spawned index, which Next, Back and Respawn all expect.
		PROJECTILES_COUNTER = 1 ;
	}
	
	/// <summary>
	/// Public, so it can also be set from the inspector. While false, the mode button, the spawning
	/// buttons and the whole settings panel are skipped.
	/// </summary>
	public bool HUD_ON = true ;

	/// <summary>
	/// Toggled by the Settings button and read only inside the projectile-browsing block, so it has
	/// no effect in nebula mode.
	/// </summary>
	bool Settings_mounted = true ; 
	/// <summary>
	/// Unity can call this several times per frame, once per GUI event such as layout and repaint.
	/// A button returns true only on the event that completes a click, so each toggle flips once
	/// per click. The slider blocks run on every call and write their value back each time. Drawing
	/// order matters: the mode and nebula switch come first, then spawning, then the settings
	/// panel, which reads the fields that spawning has just refreshed.
	/// </summary>
	void OnGUI ()
	{
		
		// An alpha of 201 out of 255, about 0.79, makes every control drawn below slightly
		// transparent.
		GUI.color = new Color32(255,255,255,201);


				// The caption shows the current state, and clicking the button inverts it.
				string bar_text_lamp = "HUD ON" ;
				if(!HUD_ON)
				{
					bar_text_lamp = "HUD OFF";
				}
				if (GUI.Button (new Rect (10, 435, 80, 17), bar_text_lamp)) 
				{
						if(HUD_ON)
						{
							HUD_ON = false ;
						}
						else
						{
						 HUD_ON = true ;
						}
					
				}
				
				
		// Written on every call, so any other change to the camera's distance or height is
		// overridden here.
		if(HERO_CAM!=null)
		{
			HERO_CAM.distance = CAMERA_DIST ;
			HERO_CAM.height = CAMERA_UP ;
		}		
		
		
		// Returning here also skips the Background and Settings buttons and all demo controls
		// below, leaving only the HUD toggle on screen.
		if (!btnTexture)
		{
			Debug.LogError("Please assign a texture on the inspector");
			return;
		}
		
			

			// This button is drawn only when Setting_to_hide is assigned. Each press pairs the
			// object's visibility with a matching camera clear mode.
			if(Setting_to_hide!=null)
			if (GUI.Button (new Rect (10, 455,120, 21), "Toggle Background")) 
			{
					if(Setting_to_hide.activeInHierarchy)
					{
						Camera.main.clearFlags = CameraClearFlags.SolidColor;
						Setting_to_hide.SetActive(false);
					}
					else
					{
						Camera.main.clearFlags = CameraClearFlags.Skybox;
						Setting_to_hide.SetActive(true);
					}

			}
			// Changes only the flag. The settings panel reads it further down in the same call.
			if (GUI.Button (new Rect (10, 455+25,120, 21), "Settings")) 
			{
				if(!Settings_mounted)
				{
					Settings_mounted = true ;
				}
				else
				{
					Settings_mounted = false ;
				}
			}
			
		
		////BUTTONS
		int left_start = 18 ; 
		// Base size for the top mode button. The settings block later reassigns both values for
		// its own layout.
		int btn_wdth = 70 ;
		int btn_hgt = 70 ;
		
		btn_wdth = (int)Slide_left + btn_wdth ;
		if(HUD_ON)
		{
			// Pressing this while browsing switches to mode 0: it deactivates every template and
			// destroys the live clone. Pressing it in mode 0 only sets the mode back to 3; no
			// clone is created until Respawn, Next or Back is pressed.
			if (GUI.Button (new Rect (0*btn_wdth+10, left_start , btn_wdth, btn_hgt),PROJECTILES_Texture)) 
			{
				if(MODE == 3)
				{
					MODE = 0 ; 
					
					for(int i= 0 ;i<PROJECTILES.Length;i++)
					{
						PROJECTILES[i].gameObject.SetActive(false);
						
					}
					
					Destroy(SPHERE);//to make the player recreate an instance - otherwise last instance is the object saved
				}
				else
				{
					MODE = 3 ;
				}
			}
		if (GUI.Button (new Rect (0*btn_wdth+10, 1, btn_wdth, 17), "Effect")) 
			{
			}
					
		
						// Runs once on entering mode 0 because Nebula_Active is set here. It shows
						// the Nebula and deactivates the floors, every object in each category
						// array, the flame throwers and the live clone. Each array loop reads its
						// array's Length, so an array assigned with zero entries is simply
						// skipped.
						if(MODE == 0  && !Nebula_Active)
						{
							Nebula.gameObject.SetActive(true);
							Nebula_Active = true ; 
							Leaf_floor.SetActive(false);
							GlobalPropagate.SetActive(false);
							Flammables.SetActive(false);
							Conductors.SetActive(false);

							for(int i= 0;i<VORTEXES.Length;i++)
							{
								VORTEXES[i].gameObject.SetActive(false);

							}
							
							for(int i= 0;i<IMAGE.Length;i++)
							{
								IMAGE[i].gameObject.SetActive(false);

							}
							
							for(int i= 0;i<PARTICLE_PAINT.Length;i++)
							{
								PARTICLE_PAINT[i].gameObject.SetActive(false);

							}
							
							for(int i= 0;i<WEATHER.Length;i++)
							{
								WEATHER[i].gameObject.SetActive(false);
								
							}

							for(int i= 0;i<SKINNED_MESH.Length;i++)
							{
								SKINNED_MESH[i].gameObject.SetActive(false);
								
							}
							
							
							for(int i= 0;i<SHIELDS.Length;i++)
							{
								SHIELDS[i].gameObject.SetActive(false);

							}
							
							FlameThrowers.gameObject.SetActive(false);

							for(int i= 0;i<FLOWS.Length;i++)
							{
								FLOWS[i].gameObject.SetActive(false);

							}

							for(int i= 0;i<FIELDS.Length;i++)
							{
								FIELDS[i].gameObject.SetActive(false);

							}

							for(int i= 0;i<SPLINES.Length;i++)
							{
								SPLINES[i].gameObject.SetActive(false);

							}
							for(int i= 0;i<PROJECTILES.Length;i++)
							{
								PROJECTILES[i].gameObject.SetActive(false);

							}
							Destroy(SPHERE);
							for(int i= 0;i<SWORDS.Length;i++)
							{
								SWORDS[i].gameObject.SetActive(false);

							}
							

							for(int i= 0;i<AURAS.Length;i++)
							{
								AURAS[i].gameObject.SetActive(false);

							}
						}
						else if(MODE != 0  && Nebula_Active)
						{
							// Reached when the mode has gone back to 3 while the Nebula is still
							// shown. Only the Nebula is hidden; the groups switched off on entry
							// stay off.
							Nebula.gameObject.SetActive(false);
							Nebula_Active = false ; 

						}
				// The Respawn, Back and Next buttons and the settings panel exist only in browsing
				// mode.
				if(MODE == 3 )
				{
							// Rebuilds the copy of the template now on screen without moving the
							// counter, so the effect restarts from the template's initial state.
							if (GUI.Button (new Rect (0*btn_wdth+10, (btn_hgt+50) , btn_wdth, 30), "Respawn"))
							{
								print(PROJECTILES_COUNTER) ;
								// The shown template is one slot behind the counter. Example:
								// counter 5 gives k = 4. A counter of 0 means the last template is
								// on screen, so k wraps to Length - 1.
								int k = PROJECTILES_COUNTER - 1 ;

								if(PROJECTILES_COUNTER==0)
								{
									k = PROJECTILES.Length - 1 ; 
								}

								// Activate, copy, then deactivate again, as in Start, so the clone
								// starts active while the template stays dormant. Destroy is
								// deferred until the end of the frame, so the old clone is not
								// removed until after this call returns.
								PROJECTILES[k].gameObject.SetActive(true);
								Destroy(SPHERE);

								SPHERE = Instantiate( PROJECTILES[k].gameObject, PROJECTILES[k].gameObject.transform.position, PROJECTILES[k].gameObject.transform.rotation) as GameObject ;
								SPHERE.transform.parent = null ;
								PROJECTILES[k].gameObject.SetActive(false);
									
								for(int i= 0 ;i<PROJECTILE_NAMES.Length;i++)
								{
									if(i==k)
									{
										PROJECTILE_NAMES[i].gameObject.SetActive(true);
									}
									else
									{
										PROJECTILE_NAMES[i].gameObject.SetActive(false);
									}
									
								}
									
								// These lookups refresh every cached component from the new clone.
								// The settings panel reads only these fields, so any component
								// type a panel uses has to be looked up here and in Back and Next
								// alike.
								Gameobject_SCATTER = SPHERE.GetComponentInChildren(typeof(GameobjectProjection)) as GameobjectProjection ;
								AttractorTurbulant = SPHERE.GetComponentsInChildren(typeof(AttractParticles)) ;
								// With fewer than two attractors the two fields are left as they
								// were, which may be components of an earlier clone.
								if (AttractorTurbulant!=null && AttractorTurbulant.Length > 1)
								{
									AttractorTurbulant1 = AttractorTurbulant[0] as AttractParticles ;
									
									AttractorTurbulant2 = AttractorTurbulant[1] as AttractParticles ;
								}
								FLAMER_Particle = SPHERE.GetComponentInChildren(typeof(PlaceParticleFREEFORM)) as PlaceParticleFREEFORM ;
								
								// When the new clone has no PlaceParticleFREEFORM, both flame
								// fields keep their previous values.
								if(FLAMER_Particle!=null)
								{
									Projectile5_FLAMMABLES = FLAMER_Particle.gameObject ; 
	
										print("PROJECTILES_COUNTER=" +PROJECTILES_COUNTER  ) ;
								}
								
								// GetComponentInChildren returns the first match, so this
								// ATTRACTOR is the same component as AttractorTurbulant1 whenever
								// two or more attractors exist.
								ATTRACTOR = SPHERE.GetComponentInChildren(typeof(AttractParticles)) as AttractParticles ;
								
								if(ATTRACTOR!=null)
								{
									CURRENT_Turbulance = ATTRACTOR.Turbulance;
									CURRENT_Turbulance_strength = ATTRACTOR.Turbulance_strength;
									CURRENT_Turbulance_frequency = ATTRACTOR.Turbulance_frequency;
									CURRENT_Axis_affected = ATTRACTOR.Axis_affected;
									CURRENT_splash_effect = ATTRACTOR.splash_effect;
									CURRENT_vortex_motion = ATTRACTOR.vortex_motion;
									CURRENT_Vortex_count = ATTRACTOR.Vortex_count;
									CURRENT_Vortex_life = ATTRACTOR.Vortex_life;
									CURRENT_Vortex_angularvelocity = ATTRACTOR.Vortex_angularvelocity;
									CURRENT_Vortex_scale = ATTRACTOR.Vortex_scale;
									CURRENT_Vortex_center_size = ATTRACTOR.Vortex_center_size;
									// The colour is stored as a Vector3 of r, g and b so that each
									// channel can have its own slider. Alpha is dropped here and
									// set to 1 when the colour is written back.
									CURRENT_Vortex_center_color = new Vector3(ATTRACTOR.Vortex_center_color.r,ATTRACTOR.Vortex_center_color.g,ATTRACTOR.Vortex_center_color.b);
									CURRENT_Show_vortex = ATTRACTOR.Show_vortex;
									CURRENT_Color_force = ATTRACTOR.Color_force;
									CURRENT_Force_color = new Vector3 (ATTRACTOR.Force_color.r,ATTRACTOR.Force_color.g,ATTRACTOR.Force_color.b);
									CURRENT_use_exponent = ATTRACTOR.use_exponent;
									CURRENT_affectDistance = ATTRACTOR.affectDistance;
									CURRENT_dumpen = ATTRACTOR.dumpen;
									CURRENT_smoothattraction = ATTRACTOR.smoothattraction;
									CURRENT_repel = ATTRACTOR.repel;
									CURRENT_make_moving_star = ATTRACTOR.make_moving_star;
									// The trail values are copied only when the moving-star flag
									// is set, because the trail sliders are drawn only in that
									// case. Otherwise they keep values from an earlier clone.
									if(ATTRACTOR.make_moving_star )
									{
										CURRENT_star_trail_dist = ATTRACTOR.star_trail_dist;
										CURRENT_star_trails = ATTRACTOR.star_trails;
										CURRENT_trail_distance = ATTRACTOR.trail_distance;
										CURRENT_speed_of_trail = ATTRACTOR.speed_of_trail;
										CURRENT_distance_of_trail = ATTRACTOR.distance_of_trail;
										CURRENT_trail_length_out = ATTRACTOR.trail_length_out;
										CURRENT_size_of_trail_out = ATTRACTOR.size_of_trail_out;
										CURRENT_distance_between_trail = ATTRACTOR.distance_between_trail;
										CURRENT_vertical_trail_separation = ATTRACTOR.vertical_trail_separation;
										CURRENT_smooth_trail = ATTRACTOR.smooth_trail;
									}
		
								}
								
								
								IMAGE_PARTICLE = SPHERE.GetComponentInChildren(typeof(ImageToParticles)) as ImageToParticles ;
								
								IMAGE_PARTICLE_DYNAMIC = SPHERE.GetComponentInChildren(typeof(ImageToParticlesDYNAMIC)) as ImageToParticlesDYNAMIC ;

								// The dynamic component is read first and the static one second.
								// If a clone has both, the static component's size, depth and
								// scale win, while the change flag comes from the dynamic one.
								if(IMAGE_PARTICLE_DYNAMIC != null)
								{
									CURRENT_IMAGE_PARTICLE_RADIUS = IMAGE_PARTICLE_DYNAMIC.PARTICLE_SIZE;
									CURRENT_IMAGE_PARTICLE_DEPTH = IMAGE_PARTICLE_DYNAMIC.DEPTH_FACTOR;
									CURRENT_IMAGE_PARTICLE_SCALE = IMAGE_PARTICLE_DYNAMIC.SCALE_FACTOR;
									CURRENT_IMAGE_PARTICLE_CHANGE = IMAGE_PARTICLE_DYNAMIC.Changing_texture;
								}
								if(IMAGE_PARTICLE != null)
								{
									CURRENT_IMAGE_PARTICLE_RADIUS = IMAGE_PARTICLE.PARTICLE_SIZE;
									CURRENT_IMAGE_PARTICLE_DEPTH = IMAGE_PARTICLE.DEPTH_FACTOR;
									CURRENT_IMAGE_PARTICLE_SCALE = IMAGE_PARTICLE.SCALE_FACTOR;

								}
	
								// Snapshot of the aura component's values, used as the initial
								// positions of its sliders.
								AURA = SPHERE.GetComponentInChildren(typeof(PlaceParticleOnGround)) as PlaceParticleOnGround ;
								
								if(AURA != null)
								{
									CURRENT_AURA_RADIUS = AURA.Circle_radius;
									CURRENT_AURA_HEIGHT = AURA.Dist_Above_Terrain;
									CURRENT_AURA_SPREAD = AURA.spread;
									CURRENT_AURA_LOOSEN = AURA.loosen_circle;
								}
								
								SKINNED = SPHERE.GetComponentInChildren(typeof(SKinnedGAmeobjEmit)) as SKinnedGAmeobjEmit ;
								
								// When the clone has a ProceduralNoisePDM, the spline placer is
								// taken from that same object with GetComponent, not from its
								// children. If that object has no placer, SplineParticlePlacer
								// becomes null and the spline panel disappears.
								ProceduralNoisePDM NOISE_SCRIPT = SPHERE.GetComponentInChildren(typeof(ProceduralNoisePDM)) as ProceduralNoisePDM ;
								
								if(NOISE_SCRIPT!=null)
								{
									
									SplineParticlePlacer = NOISE_SCRIPT.GetComponent(typeof(PlaceParticleOnSpline)) as PlaceParticleOnSpline ;
									if(SplineParticlePlacer!=null)
									{
										print("aass1") ;
									}
									
									if(Phoenix_Spline!=null)
									{
										print("aass2") ;
									}
									
								}
								
								// Here the counter is one past the shown index, so 50 means
								// template 49 is live. Back and Next test 49 because they run this
								// check before advancing the counter.
								if(PROJECTILES_COUNTER==50)
								{
									SplineParticlePlacer = SPHERE.GetComponentInChildren(typeof(PlaceParticleOnSpline)) as PlaceParticleOnSpline ;
									Phoenix_Spline = SPHERE.GetComponentInChildren(typeof(SplinerP)) as SplinerP ;
								}
								
							}
						
						
							// Steps back one template. Since the counter is already one ahead, the
							// target is counter - 2, with wrap-around at both ends. The counter is
							// then advanced past the spawned index, as Next does.
							if (GUI.Button (new Rect ((0)*btn_wdth+10, (btn_hgt+80) , btn_wdth, 30), "Back"))
							{
								print("Projectile " + PROJECTILES_COUNTER) ;
								// Counter 0 means the last template is shown, so the one before it
								// is Length - 2. Counter 1 means template 0 is shown, so the
								// branch below wraps to the last template. Example with 52
								// templates: counter 1 goes to 51, spawns 51, and ends at 0.
								if(PROJECTILES_COUNTER == 0)
								{
									PROJECTILES_COUNTER = PROJECTILES.Length-2 ;
								}
								else if(PROJECTILES_COUNTER >= 2)
								{
									PROJECTILES_COUNTER = PROJECTILES_COUNTER - 2 ;
								}
								else
								{
									PROJECTILES_COUNTER = PROJECTILES.Length-1 ;
								}
								// Every template is switched off first, so only the chosen one is
								// briefly active while it is copied.
								for(int i= 0 ;i<PROJECTILES.Length;i++)
								{
									PROJECTILES[i].gameObject.SetActive(false);
									
								}
								PROJECTILES[PROJECTILES_COUNTER].gameObject.SetActive(true);
								Destroy(SPHERE);
								
								SPHERE = Instantiate( PROJECTILES[PROJECTILES_COUNTER].gameObject, PROJECTILES[PROJECTILES_COUNTER].gameObject.transform.position, PROJECTILES[PROJECTILES_COUNTER].gameObject.transform.rotation) as GameObject ;
								SPHERE.transform.parent = null ;
								PROJECTILES[PROJECTILES_COUNTER].gameObject.SetActive(false);
								
								for(int i= 0 ;i<PROJECTILE_NAMES.Length;i++)
								{
									if(i==PROJECTILES_COUNTER)
									{
										PROJECTILE_NAMES[i].gameObject.SetActive(true);
									}
									else
									{
										PROJECTILE_NAMES[i].gameObject.SetActive(false);
									}
									
								}
								
								
								// These lookups must match Respawn and Next so that the panels see
								// the same fields whichever button created the clone.
								Gameobject_SCATTER = SPHERE.GetComponentInChildren(typeof(GameobjectProjection)) as GameobjectProjection ;
								
								AttractorTurbulant = SPHERE.GetComponentsInChildren(typeof(AttractParticles)) ;

								
								if (AttractorTurbulant!=null && AttractorTurbulant.Length > 1)
								{
									AttractorTurbulant1 = AttractorTurbulant[0] as AttractParticles ;
									
									AttractorTurbulant2 = AttractorTurbulant[1] as AttractParticles ;
								}
								
								FLAMER_Particle = SPHERE.GetComponentInChildren(typeof(PlaceParticleFREEFORM)) as PlaceParticleFREEFORM ;
								
								if(FLAMER_Particle!=null)
								{
									Projectile5_FLAMMABLES = FLAMER_Particle.gameObject ; 
		
										print("PROJECTILES_COUNTER=" +PROJECTILES_COUNTER  ) ;
								}
								
								ATTRACTOR = SPHERE.GetComponentInChildren(typeof(AttractParticles)) as AttractParticles ;
								if(ATTRACTOR!=null)
								{
									CURRENT_Turbulance = ATTRACTOR.Turbulance;
									CURRENT_Turbulance_strength = ATTRACTOR.Turbulance_strength;
									CURRENT_Turbulance_frequency = ATTRACTOR.Turbulance_frequency;
									CURRENT_Axis_affected = ATTRACTOR.Axis_affected;
									CURRENT_splash_effect = ATTRACTOR.splash_effect;
									CURRENT_vortex_motion = ATTRACTOR.vortex_motion;
									CURRENT_Vortex_count = ATTRACTOR.Vortex_count;
									CURRENT_Vortex_life = ATTRACTOR.Vortex_life;
									CURRENT_Vortex_angularvelocity = ATTRACTOR.Vortex_angularvelocity;
									CURRENT_Vortex_scale = ATTRACTOR.Vortex_scale;
									CURRENT_Vortex_center_size = ATTRACTOR.Vortex_center_size;
									CURRENT_Vortex_center_color = new Vector3(ATTRACTOR.Vortex_center_color.r,ATTRACTOR.Vortex_center_color.g,ATTRACTOR.Vortex_center_color.b);
									CURRENT_Show_vortex = ATTRACTOR.Show_vortex;
									CURRENT_Color_force = ATTRACTOR.Color_force;
									CURRENT_Force_color = new Vector3 (ATTRACTOR.Force_color.r,ATTRACTOR.Force_color.g,ATTRACTOR.Force_color.b);
									CURRENT_use_exponent = ATTRACTOR.use_exponent;
									CURRENT_affectDistance = ATTRACTOR.affectDistance;
									CURRENT_dumpen = ATTRACTOR.dumpen;
									CURRENT_smoothattraction = ATTRACTOR.smoothattraction;
									CURRENT_repel = ATTRACTOR.repel;
									CURRENT_make_moving_star = ATTRACTOR.make_moving_star;
									if(ATTRACTOR.make_moving_star )
									{
										CURRENT_star_trail_dist = ATTRACTOR.star_trail_dist;
										CURRENT_star_trails = ATTRACTOR.star_trails;
										CURRENT_trail_distance = ATTRACTOR.trail_distance;
										CURRENT_speed_of_trail = ATTRACTOR.speed_of_trail;
										CURRENT_distance_of_trail = ATTRACTOR.distance_of_trail;
										CURRENT_trail_length_out = ATTRACTOR.trail_length_out;
										CURRENT_size_of_trail_out = ATTRACTOR.size_of_trail_out;
										CURRENT_distance_between_trail = ATTRACTOR.distance_between_trail;
										CURRENT_vertical_trail_separation = ATTRACTOR.vertical_trail_separation;
										CURRENT_smooth_trail = ATTRACTOR.smooth_trail;
									}
									
								}
								
								
								IMAGE_PARTICLE = SPHERE.GetComponentInChildren(typeof(ImageToParticles)) as ImageToParticles ;
								
								IMAGE_PARTICLE_DYNAMIC = SPHERE.GetComponentInChildren(typeof(ImageToParticlesDYNAMIC)) as ImageToParticlesDYNAMIC ;
								
								if(IMAGE_PARTICLE_DYNAMIC != null)
								{
									CURRENT_IMAGE_PARTICLE_RADIUS = IMAGE_PARTICLE_DYNAMIC.PARTICLE_SIZE;
									CURRENT_IMAGE_PARTICLE_DEPTH = IMAGE_PARTICLE_DYNAMIC.DEPTH_FACTOR;
									CURRENT_IMAGE_PARTICLE_SCALE = IMAGE_PARTICLE_DYNAMIC.SCALE_FACTOR;
									CURRENT_IMAGE_PARTICLE_CHANGE = IMAGE_PARTICLE_DYNAMIC.Changing_texture;
								}
								if(IMAGE_PARTICLE != null)
								{
									CURRENT_IMAGE_PARTICLE_RADIUS = IMAGE_PARTICLE.PARTICLE_SIZE;
									CURRENT_IMAGE_PARTICLE_DEPTH = IMAGE_PARTICLE.DEPTH_FACTOR;
									CURRENT_IMAGE_PARTICLE_SCALE = IMAGE_PARTICLE.SCALE_FACTOR;

								}
								
								
								AURA = SPHERE.GetComponentInChildren(typeof(PlaceParticleOnGround)) as PlaceParticleOnGround ;
								
								if(AURA != null)
								{
									CURRENT_AURA_RADIUS = AURA.Circle_radius;
									CURRENT_AURA_HEIGHT = AURA.Dist_Above_Terrain;
									CURRENT_AURA_SPREAD = AURA.spread;
									CURRENT_AURA_LOOSEN = AURA.loosen_circle;
								}
								
								SKINNED = SPHERE.GetComponentInChildren(typeof(SKinnedGAmeobjEmit)) as SKinnedGAmeobjEmit ;
								
								ProceduralNoisePDM NOISE_SCRIPT = SPHERE.GetComponentInChildren(typeof(ProceduralNoisePDM)) as ProceduralNoisePDM ;
								
								if(NOISE_SCRIPT!=null)
								{
									
									SplineParticlePlacer = NOISE_SCRIPT.GetComponent(typeof(PlaceParticleOnSpline)) as PlaceParticleOnSpline ;
								}
								
								// Tested before the counter advances, so 49 is the index of the
								// template just spawned. This is the one template whose own spline
								// and placer replace the Phoenix references.
								if(PROJECTILES_COUNTER==49  )
								{
									SplineParticlePlacer = SPHERE.GetComponentInChildren(typeof(PlaceParticleOnSpline)) as PlaceParticleOnSpline ;
									Phoenix_Spline = SPHERE.GetComponentInChildren(typeof(SplinerP)) as SplinerP ;
								}
								
								// The counter wraps to 0 after the last index. With 52 templates,
								// counter 51 becomes 0, so Next shows template 0 after template
								// 51.
								if(PROJECTILES_COUNTER>PROJECTILES.Length-2)
								PROJECTILES_COUNTER = 0 ;
								else
								PROJECTILES_COUNTER = PROJECTILES_COUNTER + 1  ;

							}
						
						   
						// Spawns the template at the counter and then advances the counter, so
						// pressing it repeatedly walks through every template in order and wraps
						// to 0.
						if (GUI.Button (new Rect ((0)*btn_wdth+10, (btn_hgt+20) , btn_wdth, 30), "Next"))
							{
								print("Projectile " + PROJECTILES_COUNTER) ;

								for(int i= 0 ;i<PROJECTILES.Length;i++)
								{
									PROJECTILES[i].gameObject.SetActive(false);
									
								}


								// At this point the counter holds the index of the template to
								// show. Inside this handler it is not yet one ahead.
								PROJECTILES[PROJECTILES_COUNTER].gameObject.SetActive(true);
								
								Destroy(SPHERE);
								
								SPHERE = Instantiate( PROJECTILES[PROJECTILES_COUNTER].gameObject, PROJECTILES[PROJECTILES_COUNTER].gameObject.transform.position, PROJECTILES[PROJECTILES_COUNTER].gameObject.transform.rotation) as GameObject ;
								SPHERE.transform.parent = null ;
								PROJECTILES[PROJECTILES_COUNTER].gameObject.SetActive(false);
								
								for(int i= 0 ;i<PROJECTILE_NAMES.Length;i++)
								{
									if(i==PROJECTILES_COUNTER)
									{
										PROJECTILE_NAMES[i].gameObject.SetActive(true);
									}
									else
									{
										PROJECTILE_NAMES[i].gameObject.SetActive(false);
									}
									
								}
								
								
								Gameobject_SCATTER = SPHERE.GetComponentInChildren(typeof(GameobjectProjection)) as GameobjectProjection ;
								
								AttractorTurbulant = SPHERE.GetComponentsInChildren(typeof(AttractParticles)) ;
								if (AttractorTurbulant!=null && AttractorTurbulant.Length > 1)
								{
									AttractorTurbulant1 = AttractorTurbulant[0] as AttractParticles ;
									
									AttractorTurbulant2 = AttractorTurbulant[1] as AttractParticles ;
								}
								
								FLAMER_Particle = SPHERE.GetComponentInChildren(typeof(PlaceParticleFREEFORM)) as PlaceParticleFREEFORM ;
								
								if(FLAMER_Particle!=null)
								{
									Projectile5_FLAMMABLES = FLAMER_Particle.gameObject ; 
	
										print("PROJECTILES_COUNTER=" +PROJECTILES_COUNTER  ) ;
								}
								
								ATTRACTOR = SPHERE.GetComponentInChildren(typeof(AttractParticles)) as AttractParticles ;
								if(ATTRACTOR!=null)
								{
									CURRENT_Turbulance = ATTRACTOR.Turbulance;
									CURRENT_Turbulance_strength = ATTRACTOR.Turbulance_strength;
									CURRENT_Turbulance_frequency = ATTRACTOR.Turbulance_frequency;
									CURRENT_Axis_affected = ATTRACTOR.Axis_affected;
									CURRENT_splash_effect = ATTRACTOR.splash_effect;
									CURRENT_vortex_motion = ATTRACTOR.vortex_motion;
									CURRENT_Vortex_count = ATTRACTOR.Vortex_count;
									CURRENT_Vortex_life = ATTRACTOR.Vortex_life;
									CURRENT_Vortex_angularvelocity = ATTRACTOR.Vortex_angularvelocity;
									CURRENT_Vortex_scale = ATTRACTOR.Vortex_scale;
									CURRENT_Vortex_center_size = ATTRACTOR.Vortex_center_size;
									CURRENT_Vortex_center_color = new Vector3(ATTRACTOR.Vortex_center_color.r,ATTRACTOR.Vortex_center_color.g,ATTRACTOR.Vortex_center_color.b);
									CURRENT_Show_vortex = ATTRACTOR.Show_vortex;
									CURRENT_Color_force = ATTRACTOR.Color_force;
									CURRENT_Force_color = new Vector3 (ATTRACTOR.Force_color.r,ATTRACTOR.Force_color.g,ATTRACTOR.Force_color.b);
									CURRENT_use_exponent = ATTRACTOR.use_exponent;
									CURRENT_affectDistance = ATTRACTOR.affectDistance;
									CURRENT_dumpen = ATTRACTOR.dumpen;
									CURRENT_smoothattraction = ATTRACTOR.smoothattraction;
									CURRENT_repel = ATTRACTOR.repel;
									CURRENT_make_moving_star = ATTRACTOR.make_moving_star;
									if(ATTRACTOR.make_moving_star )
									{
										CURRENT_star_trail_dist = ATTRACTOR.star_trail_dist;
										CURRENT_star_trails = ATTRACTOR.star_trails;
										CURRENT_trail_distance = ATTRACTOR.trail_distance;
										CURRENT_speed_of_trail = ATTRACTOR.speed_of_trail;
										CURRENT_distance_of_trail = ATTRACTOR.distance_of_trail;
										CURRENT_trail_length_out = ATTRACTOR.trail_length_out;
										CURRENT_size_of_trail_out = ATTRACTOR.size_of_trail_out;
										CURRENT_distance_between_trail = ATTRACTOR.distance_between_trail;
										CURRENT_vertical_trail_separation = ATTRACTOR.vertical_trail_separation;
										CURRENT_smooth_trail = ATTRACTOR.smooth_trail;
									}
									
								}
								
								
								IMAGE_PARTICLE = SPHERE.GetComponentInChildren(typeof(ImageToParticles)) as ImageToParticles ;
								
								IMAGE_PARTICLE_DYNAMIC = SPHERE.GetComponentInChildren(typeof(ImageToParticlesDYNAMIC)) as ImageToParticlesDYNAMIC ;
								
								if(IMAGE_PARTICLE_DYNAMIC != null)
								{
									CURRENT_IMAGE_PARTICLE_RADIUS = IMAGE_PARTICLE_DYNAMIC.PARTICLE_SIZE;
									CURRENT_IMAGE_PARTICLE_DEPTH = IMAGE_PARTICLE_DYNAMIC.DEPTH_FACTOR;
									CURRENT_IMAGE_PARTICLE_SCALE = IMAGE_PARTICLE_DYNAMIC.SCALE_FACTOR;
									CURRENT_IMAGE_PARTICLE_CHANGE = IMAGE_PARTICLE_DYNAMIC.Changing_texture;
								}
								if(IMAGE_PARTICLE != null)
								{
									CURRENT_IMAGE_PARTICLE_RADIUS = IMAGE_PARTICLE.PARTICLE_SIZE;
									CURRENT_IMAGE_PARTICLE_DEPTH = IMAGE_PARTICLE.DEPTH_FACTOR;
									CURRENT_IMAGE_PARTICLE_SCALE = IMAGE_PARTICLE.SCALE_FACTOR;
									
								}
								
								
								AURA = SPHERE.GetComponentInChildren(typeof(PlaceParticleOnGround)) as PlaceParticleOnGround ;
								
								if(AURA != null)
								{
									CURRENT_AURA_RADIUS = AURA.Circle_radius;
									CURRENT_AURA_HEIGHT = AURA.Dist_Above_Terrain;
									CURRENT_AURA_SPREAD = AURA.spread;
									CURRENT_AURA_LOOSEN = AURA.loosen_circle;
								}
								
								SKINNED = SPHERE.GetComponentInChildren(typeof(SKinnedGAmeobjEmit)) as SKinnedGAmeobjEmit ;
								
								ProceduralNoisePDM NOISE_SCRIPT = SPHERE.GetComponentInChildren(typeof(ProceduralNoisePDM)) as ProceduralNoisePDM ;
								
								if(NOISE_SCRIPT!=null)
								{
									
									SplineParticlePlacer = NOISE_SCRIPT.GetComponent(typeof(PlaceParticleOnSpline)) as PlaceParticleOnSpline ;
								}
								
								if(PROJECTILES_COUNTER==49  )
								{
									SplineParticlePlacer = SPHERE.GetComponentInChildren(typeof(PlaceParticleOnSpline)) as PlaceParticleOnSpline ;
									Phoenix_Spline = SPHERE.GetComponentInChildren(typeof(SplinerP)) as SplinerP ;
								}
								
								// Same wrap as in Back, which leaves the counter one past the
								// template just shown.
								if(PROJECTILES_COUNTER>PROJECTILES.Length-2)
									PROJECTILES_COUNTER = 0 ;
								else
									PROJECTILES_COUNTER = PROJECTILES_COUNTER + 1  ;

								
							}
						
				
						// All example numbers below are compared with PROJECTILES_COUNTER, which
						// is one past the template on screen. For example, 10 matches while
						// template 9 is shown, and 0 matches while the last template is shown.
						if(Settings_mounted)
					{
							// Overrides the top-button layout so the settings controls share one
							// column. With these values, x = 2 * 30 + 35 = 95 and btn_hgt + 200 =
							// 120.
							btn_hgt = -80 ;
							btn_wdth = 30; //move all to left so button lie within column section
						
							int cgt = 10 ; 
							
							int big_mushroom = 11 ;
							int big_prism = 15;
							int EXAMPLE_DECALS_PRISM = 16 ;
							
							int big_POINT = 18 ;
							
							int EXAMPLE_FRESCO_IMAGE = 20 ;
							int EXAMPLE_IMAGE_DYNAMIC = 21 ;
							
							int EXAMPLE_COUNTER = 23 ;
							
							int EXAMPLE_PHOENIX = 50 ;
						// The colliders are set active only if they are currently inactive, so
						// SetActive is not called again on every GUI event.
						if(PROJECTILES_COUNTER == EXAMPLE_PHOENIX)
						{
							Colliders_to_hide.SetActive(false);
						}
						else
						{
							if(! Colliders_to_hide.activeInHierarchy)
							Colliders_to_hide.SetActive(true);
						}
							// Aliases that let one panel serve two examples. When the counter is
							// 15, the mushroom checks match 15 instead of 11; 18 takes over the
							// decals-prism panel; 21 takes over the fresco image panel.
							if(PROJECTILES_COUNTER == big_prism)
							{
								big_mushroom = big_prism ;
								
							}
							if(PROJECTILES_COUNTER == big_POINT)
							{
								EXAMPLE_DECALS_PRISM = big_POINT ;
								
							}
							
							if(PROJECTILES_COUNTER == EXAMPLE_IMAGE_DYNAMIC)
							{
								EXAMPLE_FRESCO_IMAGE = EXAMPLE_IMAGE_DYNAMIC ;
								
							}
							
							
							// The attractor panel has two layouts. The vortex and turbulence
							// layout is shown only for the decals-prism example. The trail layout
							// is shown for every example whose attractor has the moving-star flag
							// set.
							if((ATTRACTOR!=null))
							{
								int into_y_Top_Slider = 130 ; 
								int right_side = 95 ; 

								if (ATTRACTOR.make_moving_star == false)
								{
									if(PROJECTILES_COUNTER == EXAMPLE_DECALS_PRISM)
									{
										string bar_text_lamp_tur = "Remove Turbulance" ;
										if(!ATTRACTOR.Turbulance)
										{
											bar_text_lamp_tur = "Add Turbulance"  ;
										}
										// The caption and the click both read the live component
										// flag. The CURRENT_ copy is updated alongside it.
										if (GUI.Button (new Rect (right_side, into_y_Top_Slider-40, 140, 20), bar_text_lamp_tur)) 
										{
											if(!ATTRACTOR.Turbulance)
											{
												ATTRACTOR.Turbulance = true ; 
												CURRENT_Turbulance = true ; 
											}
											else
											{
												ATTRACTOR.Turbulance = false ; 
												CURRENT_Turbulance = false ; 
											}
											
										}
										// The text area repeats the current value above its
										// slider. Because it is redrawn every call, it follows the
										// slider as it moves.
										GUI.TextArea(new Rect(                                                                    + right_side-5, into_y_Top_Slider-20, 180, 20),""+("Turb. strength: " + CURRENT_Turbulance_strength)+"");                                              
										// Each slider pass follows the same pattern: it draws at
										// the CURRENT_ value, stores the returned value, and
										// writes that value into the mirror and the component. The
										// slider therefore keeps its position across calls and the
										// effect changes live.
										Turbulance_strength = GUI.HorizontalSlider(new Rect(                                                                    right_side, into_y_Top_Slider-0, 100, 30), CURRENT_Turbulance_strength, 0.1F, 70.0F  ) ;
										CURRENT_Turbulance_strength = Turbulance_strength ; 
										ATTRACTOR.Turbulance_strength = Turbulance_strength ; 
										
										GUI.TextArea(new Rect(                                                            + right_side-5, into_y_Top_Slider+40-20, 180, 20),""+("Turb. frequency: " + CURRENT_Turbulance_frequency)+"");                                              
										Turbulance_frequency = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+40, 100, 30), CURRENT_Turbulance_frequency, 0.0F, 50.0F  ) ;
										CURRENT_Turbulance_frequency = Turbulance_frequency ; 
										ATTRACTOR.Turbulance_frequency = Turbulance_frequency ; 
										
										// The label shows all three components. The three sliders
										// below are 32 pixels apart, and each edits one axis
										// within -10 to 30.
										GUI.TextArea(new Rect(                                                            + right_side-5, into_y_Top_Slider+80-20, 180, 20),""+("Vortex Axis:" + CURRENT_Axis_affected)+"");      
										Axis_affected.x = GUI.HorizontalSlider(new Rect(                                                            right_side+60, into_y_Top_Slider+80, 100, 30), CURRENT_Axis_affected.x, -10F, 30.0F  ) ;
										CURRENT_Axis_affected.x = Axis_affected.x ; 
										ATTRACTOR.Axis_affected.x = Axis_affected.x ; 
										
										Axis_affected.y = GUI.HorizontalSlider(new Rect(                                                            right_side+60, into_y_Top_Slider+80+32, 100, 30), CURRENT_Axis_affected.y, -10F, 30.0F  ) ;
										CURRENT_Axis_affected.y = Axis_affected.y ; 
										ATTRACTOR.Axis_affected.y = Axis_affected.y ; 
										Axis_affected.z = GUI.HorizontalSlider(new Rect(                                                            right_side+60, into_y_Top_Slider+80+64, 100, 30), CURRENT_Axis_affected.z, -10F, 30.0F  ) ;
										CURRENT_Axis_affected.z = Axis_affected.z ; 
										ATTRACTOR.Axis_affected.z = Axis_affected.z ; 
										
										string bar_text_lamp_Z1 = "Remove splash" ;
										if(!ATTRACTOR.splash_effect)
										{
											bar_text_lamp_Z1 = "Add splash"  ;
										}
										if (GUI.Button (new Rect (right_side+45, into_y_Top_Slider+160+15, 120, 20), bar_text_lamp_Z1)) 
										{
											if(!ATTRACTOR.splash_effect)
											{
												ATTRACTOR.splash_effect = true ; 
												CURRENT_splash_effect = true ; 
											}
											else
											{
												ATTRACTOR.splash_effect = false ; 
												CURRENT_splash_effect = false ; 
											}
											
										}
										
										
										string bar_text_lamp_Z2 = "Remove Vortexes" ;
										if(!ATTRACTOR.vortex_motion)
										{
											bar_text_lamp_Z2 = "Add Vortexes"  ;
										}
										if (GUI.Button (new Rect (right_side+45, into_y_Top_Slider+200, 120, 20), bar_text_lamp_Z2)) 
										{
											if(!ATTRACTOR.vortex_motion)
											{
												ATTRACTOR.vortex_motion = true ; 
												CURRENT_vortex_motion = true ; 
											}
											else
											{
												ATTRACTOR.vortex_motion = false ; 
												CURRENT_vortex_motion = false ; 
											}
											
										}
										
										GUI.TextArea(new Rect(                                                            right_side -10, into_y_Top_Slider+248-20, 180, 20),""+("Vortex count: " + CURRENT_Vortex_count)+"");      
										// The cast truncates, so a slider at 12.7 gives 12
										// vortices. Only dragging fully to the right reaches 50.
										Vortex_count = (int)GUI.HorizontalSlider(new Rect(                                                            right_side-5, into_y_Top_Slider+248, 100, 30),CURRENT_Vortex_count, 0F, 50.0F  ) ;
										CURRENT_Vortex_count = Vortex_count ; 
										ATTRACTOR.Vortex_count = Vortex_count ; 
										
										// Second column of the vortex panel. The vertical start is
										// reset so its rows line up with the first column.
										int right_side_one_more = 285 ; 
										
										into_y_Top_Slider = 130 ; 
										string bar_text_lamp_c = "Hide Centers" ;
										if(!ATTRACTOR.Show_vortex)
										{
											bar_text_lamp_c = "Show Centers"  ;
										}
										if (GUI.Button (new Rect (right_side_one_more, into_y_Top_Slider-40, 100, 20), bar_text_lamp_c)) 
										{
											if(!ATTRACTOR.Show_vortex)
											{
												ATTRACTOR.Show_vortex = true ; 
												CURRENT_Show_vortex = true ; 
											}
											else
											{
												ATTRACTOR.Show_vortex = false ; 
												CURRENT_Show_vortex = false ; 
											}

										}
										
										GUI.TextArea(new Rect(                                                            + right_side_one_more-10, into_y_Top_Slider-20, 180, 20),""+("Vortex life: " + CURRENT_Vortex_life)+"");                                              
										Vortex_life = GUI.HorizontalSlider(new Rect(                                                            right_side_one_more-5, into_y_Top_Slider-0, 100, 30), CURRENT_Vortex_life, 0F, 5.0F  ) ;
										CURRENT_Vortex_life = Vortex_life ; 
										ATTRACTOR.Vortex_life = Vortex_life ; 
										
										
										GUI.TextArea(new Rect(                                                            right_side_one_more-10, into_y_Top_Slider + 40-20, 180, 20),""+("Vortex angular vel.: " + CURRENT_Vortex_angularvelocity)+"");                                              
										Vortex_angularvelocity = GUI.HorizontalSlider(new Rect(                                                            right_side_one_more-5, into_y_Top_Slider + 40, 100, 30), CURRENT_Vortex_angularvelocity, 0F, 160.0F  ) ;
										CURRENT_Vortex_angularvelocity = Vortex_angularvelocity ; 
										ATTRACTOR.Vortex_angularvelocity = Vortex_angularvelocity ; 
										
										
										GUI.TextArea(new Rect(                                                            right_side_one_more-10, into_y_Top_Slider+80-20, 180, 20),""+("Vortex scale: " + CURRENT_Vortex_scale)+"");                                              
										Vortex_scale = GUI.HorizontalSlider(new Rect(                                                            right_side_one_more-5, into_y_Top_Slider+80, 100, 30), CURRENT_Vortex_scale, 0F, 20.0F  ) ;
										CURRENT_Vortex_scale = Vortex_scale ; 
										ATTRACTOR.Vortex_scale = Vortex_scale ; 
										
										GUI.TextArea(new Rect(                                                            right_side_one_more-10, into_y_Top_Slider+120-20, 180, 20),""+("Vortex size: " + CURRENT_Vortex_center_size)+"");                                              
										Vortex_center_size = GUI.HorizontalSlider(new Rect(                                                            right_side_one_more-5, into_y_Top_Slider+120, 100, 30), CURRENT_Vortex_center_size, 0F, 25.0F  ) ;
										CURRENT_Vortex_center_size = Vortex_center_size ; 
										ATTRACTOR.Vortex_center_size = Vortex_center_size ; 
										
										GUI.TextArea(new Rect(                                                            right_side_one_more-10, into_y_Top_Slider+160-20, 180, 20),""+("Vortex color: " + CURRENT_Vortex_center_color)+"");                                              
										
										// The x, y and z sliders edit the red, green and blue
										// channels, each from 0 to 1.
										Vortex_center_color.x = GUI.HorizontalSlider(new Rect(                                                            right_side_one_more-5, into_y_Top_Slider+160, 100, 30), CURRENT_Vortex_center_color.x, 0F, 1.0F  ) ;
										CURRENT_Vortex_center_color.x = Vortex_center_color.x ; 
										Vortex_center_color.y = GUI.HorizontalSlider(new Rect(                                                            right_side_one_more-5, into_y_Top_Slider+160+32, 100, 30), CURRENT_Vortex_center_color.y, 0F, 1.0F  ) ;
										CURRENT_Vortex_center_color.y = Vortex_center_color.y ; 
										Vortex_center_color.z = GUI.HorizontalSlider(new Rect(                                                            right_side_one_more-5, into_y_Top_Slider+160+64, 100, 30), CURRENT_Vortex_center_color.z, 0F, 1.0F  ) ;
										CURRENT_Vortex_center_color.z = Vortex_center_color.z ; 
										// The three-argument Color constructor sets alpha to 1,
										// whatever the template's original alpha was.
										ATTRACTOR.Vortex_center_color =new Color( Vortex_center_color.x,Vortex_center_color.y,Vortex_center_color.z); 
										
										// Moves the anchor for the colour-force group. That group
										// then adds its own offsets, placing it at x = 270.
										into_y_Top_Slider = 220 ; 
										right_side_one_more = 140 ; 
										string bar_text_lamp_col = "Remove Color" ;
										if(!ATTRACTOR.Color_force)
										{
											bar_text_lamp_col = "Color affected"  ;
										}
										// The caption and the click both read the live Color_force
										// flag, and the CURRENT_ copy is updated alongside it.
										if (GUI.Button (new Rect (right_side_one_more+130, into_y_Top_Slider+80+20+70, 100, 20), bar_text_lamp_col)) 
										{
											if(!ATTRACTOR.Color_force)
											{
												ATTRACTOR.Color_force = true ; 
												CURRENT_Color_force = true ; 
											}
											else
											{
												ATTRACTOR.Color_force = false ; 
												CURRENT_Color_force = false ; 
											}
										}
										
										
										GUI.TextArea(new Rect(                                                            right_side_one_more+130, into_y_Top_Slider+140-20+70, 180, 20),""+("Vortex color: " + CURRENT_Force_color)+"");                                              
										Force_color.x = GUI.HorizontalSlider(new Rect(                                                            right_side_one_more+130, into_y_Top_Slider+140+70, 100, 30), CURRENT_Force_color.x, 0F, 1.0F  ) ;
										CURRENT_Force_color.x = Force_color.x ; 
										Force_color.y = GUI.HorizontalSlider(new Rect(                                                            right_side_one_more+130, into_y_Top_Slider+140+32+70, 100, 30), CURRENT_Force_color.y, 0F, 1.0F  ) ;
										CURRENT_Force_color.y = Force_color.y ; 
										Force_color.z = GUI.HorizontalSlider(new Rect(                                                            right_side_one_more+130, into_y_Top_Slider+140+64+70, 100, 30), CURRENT_Force_color.z, 0F, 1.0F  ) ;
										CURRENT_Force_color.z = Force_color.z ; 
										ATTRACTOR.Force_color =new Color( Force_color.x,Force_color.y,Force_color.z); 
										
									}

								}
								else
							{//moving star
								 // In this branch, every trail slider starts from values copied at
								 // spawn time. That copy happened only if the flag was set then.
								 right_side = 55 ; 
								into_y_Top_Slider = 140;
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider-20, 180, 20),""+("Affect dist.: " + CURRENT_affectDistance)+"");                                              
								affectDistance = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+0, 100, 30), CURRENT_affectDistance, 0F, 400.0F  ) ;
								CURRENT_affectDistance = affectDistance ; 
								ATTRACTOR.affectDistance = affectDistance ; 
								
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider+40-20, 180, 20),""+("Trail dist.: " + CURRENT_star_trail_dist)+"");                                              
								star_trail_dist = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+40, 100, 30), CURRENT_star_trail_dist, 0F, 15.0F  ) ;
								CURRENT_star_trail_dist = star_trail_dist ; 
								ATTRACTOR.star_trail_dist = star_trail_dist ; 
								
								// This row sits 400 pixels below the start, after all the other
								// trail rows, although its code comes before them.
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider+400-20, 180, 20),""+("Star trails: " + CURRENT_star_trails)+"");                                              
								// The cast truncates the slider to a whole number of trails from 0
								// to 50.
								star_trails = (int)GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+400, 100, 30), CURRENT_star_trails, 0F, 50.0F  ) ;
								CURRENT_star_trails = star_trails ; 
								ATTRACTOR.star_trails = star_trails ; 
								
								
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider+80-20, 180, 20),""+("Star Trail dist.: " + CURRENT_trail_distance)+"");                                              
								trail_distance = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+80, 100, 30), CURRENT_trail_distance, 0F, 10.0F  ) ;
								CURRENT_trail_distance = trail_distance ; 
								ATTRACTOR.trail_distance = trail_distance ; 
								
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider+120-20, 180, 20),""+("Trail speed: " + CURRENT_speed_of_trail)+"");                                              
								speed_of_trail = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+120, 100, 30), CURRENT_speed_of_trail, 0F, 100.0F  ) ;
								CURRENT_speed_of_trail = speed_of_trail ; 
								ATTRACTOR.speed_of_trail = speed_of_trail ; 
								
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider+160-20, 180, 20),""+("Dist. of trail: " + CURRENT_distance_of_trail)+"");                                              
								distance_of_trail = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+160, 100, 30), CURRENT_distance_of_trail, 00F, 2.0F  ) ;
								CURRENT_distance_of_trail = distance_of_trail ; 
								ATTRACTOR.distance_of_trail = distance_of_trail ; 
								
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider+200-20, 180, 20),""+("Trail length: " + CURRENT_trail_length_out)+"");                                              
								trail_length_out = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+200, 100, 30), CURRENT_trail_length_out, 00F, 10.0F  ) ;
								CURRENT_trail_length_out = trail_length_out ; 
								ATTRACTOR.trail_length_out = trail_length_out ; 
								
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider+240-20, 180, 20),""+("Trail size: " + CURRENT_size_of_trail_out)+"");                                              
								// This slider spans only 0 to 0.01, so its steps are far finer
								// than the other trail controls.
								size_of_trail_out = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+240, 100, 30), CURRENT_size_of_trail_out, 00F, 0.01F  ) ;
								CURRENT_size_of_trail_out = size_of_trail_out ; 
								ATTRACTOR.size_of_trail_out = size_of_trail_out ; 
								
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider+280-20, 180, 20),""+("Trail between dist.: " + CURRENT_distance_between_trail)+"");                                              
								distance_between_trail = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+280, 100, 30), CURRENT_distance_between_trail, 0F, 3.0F  ) ;
								CURRENT_distance_between_trail = distance_between_trail ; 
								ATTRACTOR.distance_between_trail = distance_between_trail ; 
								
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider+320-20, 180, 20),""+("Vertical sepration: " + CURRENT_vertical_trail_separation)+"");                                              
								vertical_trail_separation = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+320, 100, 30), CURRENT_vertical_trail_separation, 0F, 4.0F  ) ;
								CURRENT_vertical_trail_separation = vertical_trail_separation ; 
								ATTRACTOR.vertical_trail_separation = vertical_trail_separation ; 
								
								GUI.TextArea(new Rect(                                                            right_side, into_y_Top_Slider+360-20, 180, 20),""+("Trail smoothness: " + CURRENT_smooth_trail)+"");                                              
								smooth_trail = GUI.HorizontalSlider(new Rect(                                                            right_side, into_y_Top_Slider+360, 100, 30), CURRENT_smooth_trail, 0F, 10.0F  ) ;
								CURRENT_smooth_trail = smooth_trail ; 
								ATTRACTOR.smooth_trail = smooth_trail ; 
							}

						}
							
							// Matches counter 20, or 21 through the alias. Whichever image
							// components the clone has each get their own controls, drawn at the
							// same rectangles.
							if(PROJECTILES_COUNTER== EXAMPLE_FRESCO_IMAGE)
						{
							if(IMAGE_PARTICLE!=null)
							{
								// Size, depth and scale come from the shared CURRENT_ values set
								// at spawn and are written into the static component.
								GUI.TextArea(new Rect(                                             5, 190, 100, 20), "Particle size");
								IMAGE_PARTICLE_RADIUS = GUI.HorizontalSlider(new Rect(10, 210, 100, 30), CURRENT_IMAGE_PARTICLE_RADIUS, 0.05F, 1.5F);
								CURRENT_IMAGE_PARTICLE_RADIUS = IMAGE_PARTICLE_RADIUS ; 
								IMAGE_PARTICLE.PARTICLE_SIZE = IMAGE_PARTICLE_RADIUS ;
								
								GUI.TextArea(new Rect(                                             5, 230, 100, 20), "Depth");
								IMAGE_PARTICLE_DEPTH = GUI.HorizontalSlider(new Rect(10, 250, 100, 30), CURRENT_IMAGE_PARTICLE_DEPTH, -70.0F, 70.0F);
								CURRENT_IMAGE_PARTICLE_DEPTH = IMAGE_PARTICLE_DEPTH ; 
								IMAGE_PARTICLE.DEPTH_FACTOR = IMAGE_PARTICLE_DEPTH ;
								
								GUI.TextArea(new Rect(                                             5, 270, 100, 20), "Scale");
								IMAGE_PARTICLE_SCALE = GUI.HorizontalSlider(new Rect(10, 290, 100, 30), CURRENT_IMAGE_PARTICLE_SCALE, 1.0F, 30.0F);
								CURRENT_IMAGE_PARTICLE_SCALE = IMAGE_PARTICLE_SCALE ; 
								IMAGE_PARTICLE.SCALE_FACTOR = IMAGE_PARTICLE_SCALE ;
							}  
							
							// Same three sliders, written into the dynamic component. This block
							// also adds the Explode and Reform toggle.
							if(IMAGE_PARTICLE_DYNAMIC!=null)
							{
								GUI.TextArea(new Rect(                                             5, 190, 100, 20), "Particle size");
								IMAGE_PARTICLE_RADIUS = GUI.HorizontalSlider(new Rect(10, 210, 100, 30), CURRENT_IMAGE_PARTICLE_RADIUS, 0.05F, 1.5F);
								CURRENT_IMAGE_PARTICLE_RADIUS = IMAGE_PARTICLE_RADIUS ; 
								IMAGE_PARTICLE_DYNAMIC.PARTICLE_SIZE = IMAGE_PARTICLE_RADIUS ;
								
								GUI.TextArea(new Rect(                                             5, 230, 100, 20), "Depth");
								IMAGE_PARTICLE_DEPTH = GUI.HorizontalSlider(new Rect(10, 250, 100, 30),CURRENT_IMAGE_PARTICLE_DEPTH, -70.0F, 70.0F);
								CURRENT_IMAGE_PARTICLE_DEPTH = IMAGE_PARTICLE_DEPTH ; 
								IMAGE_PARTICLE_DYNAMIC.DEPTH_FACTOR = IMAGE_PARTICLE_DEPTH ;
								
								GUI.TextArea(new Rect(                                             5, 270, 100, 20), "Scale");
								IMAGE_PARTICLE_SCALE = GUI.HorizontalSlider(new Rect(10, 290, 100, 30), CURRENT_IMAGE_PARTICLE_SCALE, 1.0F, 30.0F);
								CURRENT_IMAGE_PARTICLE_SCALE = IMAGE_PARTICLE_SCALE ; 
								IMAGE_PARTICLE_DYNAMIC.SCALE_FACTOR = IMAGE_PARTICLE_SCALE ;
								
								string bar_text_lamp_im = "Explode" ;
								// The caption shows the action a click performs: Explode while
								// Changing_texture is true, and Reform while it is false.
								if(!IMAGE_PARTICLE_DYNAMIC.Changing_texture)
								{
									bar_text_lamp_im = "Reform"  ;
								}
								if (GUI.Button (new Rect (5, 310, 100, 20), bar_text_lamp_im)) 
								{
									
									if(!IMAGE_PARTICLE_DYNAMIC.Changing_texture)
									{
										IMAGE_PARTICLE_DYNAMIC.Changing_texture = true ; 
										CURRENT_IMAGE_PARTICLE_CHANGE = true ; 
									}
									else if(IMAGE_PARTICLE_DYNAMIC.Changing_texture)
									{
										IMAGE_PARTICLE_DYNAMIC.Changing_texture = false ; 
										CURRENT_IMAGE_PARTICLE_CHANGE = false ; 
									}
									
								}
							}
						}

							
							// Counter 23 is the aura example. Its controls appear only when the
							// clone has a PlaceParticleOnGround.
							if(PROJECTILES_COUNTER== EXAMPLE_COUNTER )
							{
								
								if(AURA!=null)
								{
										GUI.TextArea(new Rect(                                                 5, 200, 100, 20), "Aura radius");
										AURA_RADIUS = GUI.HorizontalSlider(new Rect(10, 220, 100, 30), CURRENT_AURA_RADIUS, 0.1F, 20.0F);
										CURRENT_AURA_RADIUS = AURA_RADIUS ; 
										AURA.Circle_radius = AURA_RADIUS ;
										
										GUI.TextArea(new Rect(                                                 5, 240, 100, 20), "Height above ground");
										AURA_HEIGHT = GUI.HorizontalSlider(new Rect(10, 260, 100, 30), CURRENT_AURA_HEIGHT, 0.0F, 20.0F);
										CURRENT_AURA_HEIGHT = AURA_HEIGHT ; 
										AURA.Dist_Above_Terrain = AURA_HEIGHT ;
										
										
										string bar_text_lamp_dyn = "Fix Circle" ;
										// The caption describes the action: Loosen Circle while
										// is_target is set, and Fix Circle while it is not.
										if(AURA.is_target)
										{
											bar_text_lamp_dyn = "Loosen Circle"  ;
										}
										if (GUI.Button (new Rect (100+5, 280, 100, 20), bar_text_lamp_dyn)) 
										{
											if(!AURA.is_target)
											{
												AURA.is_target = true ; 
											}
											else if(AURA.is_target)
											{
												AURA.is_target = false ; 
											}
											
										}
										GUI.TextArea(new Rect(                                             100+5, 200, 100, 20), "Aura spread");
										AURA_SPREAD = GUI.HorizontalSlider(new Rect(100+10, 220, 100, 30),CURRENT_AURA_SPREAD, 0.0F, 20.0F);
										CURRENT_AURA_SPREAD = AURA_SPREAD ; 
										AURA.spread = AURA_SPREAD ;
										
										// The loosen slider is drawn only while is_target is off.
										// A fixed circle shows no loosen control.
										if(!AURA.is_target)
										{
											GUI.TextArea(new Rect(                                             100+5, 240, 100, 20), "Loosen form");
											// The cast gives an integer from 1 to 200. For
											// example, a slider at 57.9 stores 57.
											AURA_LOOSEN = (int)GUI.HorizontalSlider(new Rect(100+10, 260, 150, 30),CURRENT_AURA_LOOSEN, 1.0F, 200.0F);
											CURRENT_AURA_LOOSEN = AURA_LOOSEN ; 
											AURA.loosen_circle = AURA_LOOSEN ;
										}
								}
							}
							
							
							// These controls are drawn for any clone with a SKinnedGAmeobjEmit,
							// except while the counter is 33.
							if(SKINNED!=null   &&  PROJECTILES_COUNTER!= 33 )
							{ 
										int left_startx = 35 ;
										
										string bar_text_lamp_l = "Revive particles" ;
										if (SKINNED.extend_life)
										{
											bar_text_lamp_l = "Particles Persistent"  ;
										}
										else
										{
											bar_text_lamp_l = "Particles Renewed"  ;
										}
										// With the settings layout, x = 2 * 30 + 35 + 6 = 101 and
										// y = -80 + 280 = 200. The button is 130 pixels wide.
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx+6, (btn_hgt+280) , btn_wdth+100, 30), bar_text_lamp_l))
										{
											if(SKINNED.extend_life)
											{
												SKINNED.extend_life = false ;
											}
											else
											{
												SKINNED.extend_life = true ;
											}
										}
										bar_text_lamp_l = "Particles hidden" ;
										// Uses the legacy particleSystem and renderer shortcut
										// properties of the GameObject. The caption reports
										// whether the particles are shown, and a click flips the
										// renderer.
										if (SKINNED.gameObject.particleSystem.renderer.enabled)
										{
											bar_text_lamp_l = "Particles shown"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+320) , 150, 17), bar_text_lamp_l))
										{
											if(SKINNED.gameObject.particleSystem.renderer.enabled)
											{
												SKINNED.gameObject.particleSystem.renderer.enabled = false ;
											}
											else
											{
												SKINNED.gameObject.particleSystem.renderer.enabled = true ;
											}
										}
										
										// Drawn as a caption above the slider; its click result is
										// not used.
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+240) , 150, 17), "Settle speed"))
										{
										}
										// This slider is drawn straight from the component's
										// Return_speed instead of a CURRENT_ copy, so its position
										// always matches the live value.
										SKinned_return_speed = GUI.HorizontalSlider(new Rect((2)*btn_wdth+left_startx, (btn_hgt+260) , 150, 17), SKINNED.Return_speed, 0.0F, 1.0F);
										SKINNED.Return_speed =  SKinned_return_speed;
								
							} 
							
							
							// Drawn whenever a spline placer is cached. That may be the Phoenix
							// placer or one taken from the clone.
							if(SplineParticlePlacer!=null)
							{
								
								if (GUI.Button (new Rect (10, (200) , 120, 17),"Interpolate Steps")) 
								{
								}
								// The cast gives between 1 and 15 interpolation steps.
								Spline_Interpolate = (int)GUI.HorizontalSlider(new Rect(10, (220) , 160, 17), SplineParticlePlacer.Interpolate_steps, 1.0F, 15.0F) ;
								SplineParticlePlacer.Interpolate_steps =   Spline_Interpolate ;
								
								// The extra spline controls appear only for the Phoenix example,
								// counter 50, which is template 49.
								if(PROJECTILES_COUNTER== EXAMPLE_PHOENIX )
								{
									if (GUI.Button (new Rect (10, (240) , 120, 17),"Add point")) 
									{
										if(Phoenix_Spline!=null)
										{
											// Both flags are set on the spline. The SplinerP
											// component then acts on them.
											Phoenix_Spline.With_manip = true ;
											Phoenix_Spline.Add_point = true ;
										}
									}
									
									if (GUI.Button (new Rect (10, (260) , 120, 17),"Grow size")) 
									{
									}
									// The slider spans only 0.005 to 0.05 of the placer's
									// Reduce_factor.
									Spline_grow = GUI.HorizontalSlider(new Rect(10, (280) , 160, 17), SplineParticlePlacer.Reduce_factor, 0.005F,0.05F) ; 
									SplineParticlePlacer.Reduce_factor =   Spline_grow ;
									
									
									if (GUI.Button (new Rect (10, (300) , 120, 17),"Reset grow")) 
									{
										// Sets 1.0, which is outside the slider's 0.005 to 0.05
										// range. The slider is then drawn again from that value on
										// the next call.
										SplineParticlePlacer.Reduce_factor =  1.0F ;
									}
									
									if (GUI.Button (new Rect (10, (320) , 120, 17),"Particle size")) 
									{
									}
									// Reads and writes startSize on the placer's ParticleSystem
									// directly, within 0.5 to 5.
									Particle_size = GUI.HorizontalSlider(new Rect(10, (340) , 160, 17), SplineParticlePlacer.GetComponent<ParticleSystem>().startSize, 0.5F,5.0F) ;
									SplineParticlePlacer.GetComponent<ParticleSystem>().startSize = Particle_size ;
									
									if (GUI.Button (new Rect (10, (360) , 120, 17),"Spline Quality")) 
									{
									}
									// The cast gives a curve quality from 5 to 16.
									Spline_Quality = (int)GUI.HorizontalSlider(new Rect(10, (380) , 160, 17), Phoenix_Spline.CurveQuality, 5.0F, 16.0F) ;
									Phoenix_Spline.CurveQuality =   Spline_Quality ;
								}
							}
							
							// The speed and acceleration controls are drawn for every example
							// except Phoenix while a spline reference exists. Phoenix_Spline
							// starts non-null from Start, so these controls usually appear.
							if(Phoenix_Spline!=null  && PROJECTILES_COUNTER!= EXAMPLE_PHOENIX)
							{
								// The caption shows the current Accelerate state, and the click
								// below inverts it.
								string bar_text_lamp_Sy = "ACCELERATE ON" ; 
								if(!Phoenix_Spline.Accelerate)
								{
									bar_text_lamp_Sy = "ACCELERATE OFF" ; 
								}
								if (GUI.Button (new Rect (10, (240) , 100, 17),"Speed")) 
								{
								}
								// Motion speed is drawn from and written back to the spline
								// itself, within 0.1 to 5.
								PHOENIX_SPEED = GUI.HorizontalSlider(new Rect(10, (260) , 160, 17), Phoenix_Spline.Motion_Speed, 0.1F,5.0F) ; 
								Phoenix_Spline.Motion_Speed =  PHOENIX_SPEED ;
								
								if (GUI.Button (new Rect (10, (280) , 160, 17),bar_text_lamp_Sy)) 
								{
									if(Phoenix_Spline.Accelerate)
									{
										Phoenix_Spline.Accelerate = false ; 
									}
									else
									{
										Phoenix_Spline.Accelerate = true ; 
									}
								}
							}
							
							
							// Counter 8 is the scatter example. Its controls appear only when the
							// clone has a GameobjectProjection.
							int curr_Projectile = 8 ; 
							if(PROJECTILES_COUNTER== curr_Projectile )
							{
								int left_startx = 35 ;
								
								if(Gameobject_SCATTER!=null)
								{
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+200) , 150, 17), "Extend Scatter range"))
										{
										}
										// The scatter range runs from 1 to 100 and is written
										// straight back into the component.
										Scatter_extend = GUI.HorizontalSlider(new Rect((2)*btn_wdth+left_startx, (btn_hgt+220) , 150, 17), Gameobject_SCATTER.extend, 1.0F,100.0F);
										Gameobject_SCATTER.extend =  Scatter_extend;
										
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+240) , 150, 17), "Settle speed"))
										{
										}
										// The settle speed runs from 0.005 to 0.1.
										Scatter_settle = GUI.HorizontalSlider(new Rect((2)*btn_wdth+left_startx, (btn_hgt+260) , 150, 17), Gameobject_SCATTER.Return_speed, 0.005F,0.1F);
										Gameobject_SCATTER.Return_speed =  Scatter_settle;
										
										string bar_text_lamp_l = "Position free" ;
										// Each scatter toggle below follows the same pattern: the
										// caption reflects the component flag, and a click inverts
										// it.
										if (Gameobject_SCATTER.fix_initial)
										{
											bar_text_lamp_l = "Position Fixed"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+280) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.fix_initial)
											{
												Gameobject_SCATTER.fix_initial = false ;
											}
											else
											{
												Gameobject_SCATTER.fix_initial = true ;
											}
										}
										
										bar_text_lamp_l = "Projection conformed" ;
										if (Gameobject_SCATTER.letloose)
										{
											bar_text_lamp_l = "Particles freed"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+300) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.letloose)
											{
												Gameobject_SCATTER.letloose = false ;
											}
											else
											{
												Gameobject_SCATTER.letloose = true ;
											}
										}
										bar_text_lamp_l = "Gavity off" ;
										if (Gameobject_SCATTER.Gravity_Mode)
										{
											bar_text_lamp_l = "Gavity on"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+320) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.Gravity_Mode)
											{
												Gameobject_SCATTER.Gravity_Mode = false ;
											}
											else
											{
												Gameobject_SCATTER.Gravity_Mode = true ;
											}
										}
										bar_text_lamp_l = "Not Following" ;
										if (Gameobject_SCATTER.follow_particles)
										{
											bar_text_lamp_l = "Following particles"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+340) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.follow_particles)
											{
												Gameobject_SCATTER.follow_particles = false ;
											}
											else
											{
												Gameobject_SCATTER.follow_particles = true ;
											}
										}
										bar_text_lamp_l = "Colliders on" ;
										if (Gameobject_SCATTER.Remove_colliders)
										{
											bar_text_lamp_l = "Colliders off"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+360) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.Remove_colliders)
											{
												Gameobject_SCATTER.Remove_colliders = false ;
											}
											else
											{
												Gameobject_SCATTER.Remove_colliders = true ;
											}
										}
										bar_text_lamp_l = "Particles hidden" ;
										// Same legacy renderer shortcut as the skinned-mesh panel.
										// Clicking hides or shows this component's particles.
										if (Gameobject_SCATTER.gameObject.particleSystem.renderer.enabled)
										{
											bar_text_lamp_l = "Particles shown"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+380) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.gameObject.particleSystem.renderer.enabled)
											{
												Gameobject_SCATTER.gameObject.particleSystem.renderer.enabled = false ;
											}
											else
											{
												Gameobject_SCATTER.gameObject.particleSystem.renderer.enabled = true ;
											}
										}
										
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+400) , 150, 17), "Wind speed"))
										{
										}
										// The wind speed runs from 0.05 to 3.1.
										Grass_speed = GUI.HorizontalSlider(new Rect((2)*btn_wdth+left_startx, (btn_hgt+420) , 150, 17), Gameobject_SCATTER.Wind_speed, 0.05F,3.1F);
										Gameobject_SCATTER.Wind_speed =  Grass_speed;
								}
							}
							
							// Phoenix is hidden for the mushroom alias, 7, cgt and 0. Counter 0
							// means the last template is shown. The active check keeps SetActive
							// from being called on every GUI event.
							if(PROJECTILES_COUNTER== big_mushroom ||PROJECTILES_COUNTER== 7 || PROJECTILES_COUNTER== cgt || PROJECTILES_COUNTER == 0)
							{
								if(Phoenix.activeInHierarchy)
								{
									Phoenix.SetActive(false) ; 

								}
							}
							else
							{
								if(!Phoenix.activeInHierarchy)
								{
									Phoenix.SetActive(true) ; 
									
								}
							}
							
							// Drawn for the mushroom examples, cgt and counter 0. The first two
							// and 0 also require a cached flame object, while cgt needs none.
							if ((PROJECTILES_COUNTER== big_mushroom || PROJECTILES_COUNTER== cgt || PROJECTILES_COUNTER == 0 )&& (Projectile5_FLAMMABLES!=null ||  PROJECTILES_COUNTER== cgt))
							{
								string bar_text_lamp_F = "Flame on" ;
								// Counter cgt gets no flame button; it shows only the gravity and
								// scatter controls.
								if(PROJECTILES_COUNTER!= cgt)
								{
									
									if(Projectile5_FLAMMABLES.gameObject.activeInHierarchy )
									{
										bar_text_lamp_F = "Flame off"  ;
									}
									else
									{
										bar_text_lamp_F = "Flame on"  ;
									}
									if (GUI.Button (new Rect ((2)*btn_wdth+188, (btn_hgt+160) , btn_wdth+50, 30), bar_text_lamp_F))
									{
										// Refreshes the cached flame object from the current
										// clone's PlaceParticleFREEFORM before toggling its active
										// state.
										if(FLAMER_Particle  != null && FLAMER_Particle.gameObject != null)
										{
											Projectile5_FLAMMABLES = FLAMER_Particle.gameObject ; 
										}
										if( FLAMER_Particle.gameObject!= null)
										{
											if(Projectile5_FLAMMABLES.gameObject.activeInHierarchy )
											{
												Projectile5_FLAMMABLES.gameObject.SetActive(false) ; 
											}
											else
											{
												Projectile5_FLAMMABLES.gameObject.SetActive(true) ; 
											}
										}
									}
								}
								
								bar_text_lamp_F = "Gravity Forces on" ;
								
								int left_startx = 35 ;
								// Both attractors must be cached for this pair of buttons. Each
								// caption reports whether its attractor is enabled.
								if(AttractorTurbulant1!=null && AttractorTurbulant2!=null)
								{
									if(AttractorTurbulant1.enabled)
									{
										bar_text_lamp_F = "Gravity on" ;
									}
									else
									{
										bar_text_lamp_F = "Gravity off" ;
									}
									if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+160) , btn_wdth+45, 30), bar_text_lamp_F))
									{
											// Turning one attractor on turns the other off.
											// Turning one off leaves the other as it was, so both
											// can end up off but never both on through these
											// buttons.
											if(AttractorTurbulant1.enabled )
											{
												AttractorTurbulant1.enabled  = false ; 
											}
											else
											{
												AttractorTurbulant1.enabled  = true ; 
												AttractorTurbulant2.enabled  = false ; 
											}
									}
									
									
									if(AttractorTurbulant2.enabled)
									{
										bar_text_lamp_F = "Vortex on" ;
									}
									else
									{
										bar_text_lamp_F = "Vortex off" ;
									}
									if (GUI.Button (new Rect ((2)*btn_wdth+left_startx+76, (btn_hgt+160) , btn_wdth+45, 30), bar_text_lamp_F))
									{
											if(AttractorTurbulant2.enabled )
											{
												AttractorTurbulant2.enabled  = false ; 
											}
											else
											{
												AttractorTurbulant2.enabled  = true ; 
												AttractorTurbulant1.enabled  = false ; 
											}
									}
								}
								
								// The same scatter controls as the counter 8 panel, at the same
								// positions, extended here with lerp, update-rate, gravity and
								// flame controls.
								if(Gameobject_SCATTER!=null)
								{
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+200) , 150, 17), "Extend Scatter range"))
										{
										}
										Scatter_extend = GUI.HorizontalSlider(new Rect((2)*btn_wdth+left_startx, (btn_hgt+220) , 150, 17), Gameobject_SCATTER.extend, 1.0F,100.0F);
										Gameobject_SCATTER.extend =  Scatter_extend;
										
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+240) , 150, 17), "Settle speed"))
										{
										}
										Scatter_settle = GUI.HorizontalSlider(new Rect((2)*btn_wdth+left_startx, (btn_hgt+260) , 150, 17), Gameobject_SCATTER.Return_speed, 0.005F,0.1F);
										Gameobject_SCATTER.Return_speed =  Scatter_settle;
										
										string bar_text_lamp_l = "Position free" ;
										if (Gameobject_SCATTER.fix_initial)
										{
											bar_text_lamp_l = "Position Fixed"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+280) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.fix_initial)
											{
												Gameobject_SCATTER.fix_initial = false ;
											}
											else
											{
												Gameobject_SCATTER.fix_initial = true ;
											}
										}
										
										bar_text_lamp_l = "Projection conformed" ;
										if (Gameobject_SCATTER.letloose)
										{
											bar_text_lamp_l = "Particles freed"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+300) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.letloose)
											{
												Gameobject_SCATTER.letloose = false ;
											}
											else
											{
												Gameobject_SCATTER.letloose = true ;
											}
										}
										bar_text_lamp_l = "Gavity off" ;
										if (Gameobject_SCATTER.Gravity_Mode)
										{
											bar_text_lamp_l = "Gavity on"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+320) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.Gravity_Mode)
											{
												Gameobject_SCATTER.Gravity_Mode = false ;
											}
											else
											{
												Gameobject_SCATTER.Gravity_Mode = true ;
											}
										}
										bar_text_lamp_l = "Not Following" ;
										if (Gameobject_SCATTER.follow_particles)
										{
											bar_text_lamp_l = "Following particles"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+340) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.follow_particles)
											{
												Gameobject_SCATTER.follow_particles = false ;
											}
											else
											{
												Gameobject_SCATTER.follow_particles = true ;
											}
										}
										bar_text_lamp_l = "Colliders on" ;
										if (Gameobject_SCATTER.Remove_colliders)
										{
											bar_text_lamp_l = "Colliders off"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+360) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.Remove_colliders)
											{
												Gameobject_SCATTER.Remove_colliders = false ;
											}
											else
											{
												Gameobject_SCATTER.Remove_colliders = true ;
											}
										}
										bar_text_lamp_l = "Particles hidden" ;
										if (Gameobject_SCATTER.gameObject.particleSystem.renderer.enabled)
										{
											bar_text_lamp_l = "Particles shown"  ;
										}
										if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+380) , 150, 17), bar_text_lamp_l))
										{
											if(Gameobject_SCATTER.gameObject.particleSystem.renderer.enabled)
											{
												Gameobject_SCATTER.gameObject.particleSystem.renderer.enabled = false ;
											}
											else
											{
												Gameobject_SCATTER.gameObject.particleSystem.renderer.enabled = true ;
											}
										}

										// Drawn only when the first attractor is cached. The lerp
										// button inverts Lerp_velocity.
										if(AttractorTurbulant1!=null)
										{
											if(AttractorTurbulant1.Lerp_velocity)
											{
												bar_text_lamp_l = "Lerp Velocity on" ;
											}
											else
											{
												bar_text_lamp_l = "Lerp Velocity off" ;
											}
											if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+400) , 150, 19), bar_text_lamp_l))
											{
												if(AttractorTurbulant1.Lerp_velocity)
												{
													AttractorTurbulant1.Lerp_velocity = false ;
												}
												else
												{
													AttractorTurbulant1.Lerp_velocity = true ;
												}
											}
											bar_text_lamp_l = "Update every frame" ;
											// The caption is picked from the current interval. For
											// 2 it builds its text from the value itself, giving 2
											// followed by the suffix.
											if (AttractorTurbulant1.Time_to_update == 1.0F)
											{
												bar_text_lamp_l = "Update every other frame"  ;
											}
											if (AttractorTurbulant1.Time_to_update == 2.0F)
											{
												bar_text_lamp_l = "Update every "+AttractorTurbulant1.Time_to_update+"ond frame"  ;
											}
											if (GUI.Button (new Rect ((2)*btn_wdth+left_startx-10, (btn_hgt+420) , 160, 17), bar_text_lamp_l))
											{
											}
											// The cast truncates, so slider values from 0 up to
											// just under 1 store 0, values up to just under 2
											// store 1, and only the far right end stores 2. For
											// example, 1.6 stores 1.
											Update_interval = (int)GUI.HorizontalSlider(new Rect((2)*btn_wdth+left_startx, (btn_hgt+440) , 150, 17), AttractorTurbulant1.Time_to_update, 0.0F,2.0F);
											AttractorTurbulant1.Time_to_update =  Update_interval;
										}

										// Only the mushroom examples get this control. It edits
										// the scatter particle system's gravityModifier within 0
										// to 5.
										if(PROJECTILES_COUNTER== big_mushroom)
										{
											if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+460) , 150, 17), "Gravity"))
											{
											}
											Gravity = GUI.HorizontalSlider(new Rect((2)*btn_wdth+left_startx, (btn_hgt+480) , 150, 17), Gameobject_SCATTER.gameObject.particleSystem.gravityModifier, 0.0F,5.0F);
											Gameobject_SCATTER.gameObject.particleSystem.gravityModifier =  Gravity;	
										}
										

										// Requires a cached flame component. Its Delay is set
										// within 4 to 40 on the mushroom examples.
										if(PROJECTILES_COUNTER== big_mushroom && FLAMER_Particle!=null)
										{
											if (GUI.Button (new Rect ((2)*btn_wdth+left_startx, (btn_hgt+500) , 180, 17), "Flame performance factor"))
											{
											}
											DelayFLAME = GUI.HorizontalSlider(new Rect((2)*btn_wdth+left_startx, (btn_hgt+520) , 150, 17), FLAMER_Particle.Delay, 4.0F,40.0F);
											FLAMER_Particle.Delay =  DelayFLAME;
										}
								}
							}
						}
				}
		}
	}

}
