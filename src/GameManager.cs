/*
 * Keeps game-wide state in static fields and runs the options screen and the background music from
 * one object that survives scene loads. Awake reads the saved settings into the statics. Start
 * applies volume, sound mode and music track, then loads the title scene. Each OnGUI pass draws
 * the options panel while opt_gameoptions is set. Its save button writes the settings and starts
 * doFader("OUT"), which fades to black, closes the panel, restores time scale and pausing, then
 * fades back in. The music helpers all check opt_sound before playing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	public GUISkin mySkin;
	public static bool JNR  = true;
	public static string version = "2.6";
	/// <summary>
	/// Alpha of the full-screen black overlay that OnGUI draws whenever this is above 0; doFader
	/// moves it between 0 and 1.
	/// </summary>
	public static float fader = 0;
	public static bool hardtoreach = false;
	public static int hardtoreach_num = 0;
	public static int outofarena_num = 0;
	/// <summary>
	/// Cleared by doFader when the options panel closes after saving.
	/// </summary>
	public static bool pausing = false;
	public static int highscore = 0;
	public static int rotScore = 0;
	public static int bonScore = 0;
	public static int bubbleScore = 0;
	public static int bubbleCount = 0;
	public static int num_bonuses = 0;
	public static float genScore = 0;
	public static int speedScore = 0;
	public static bool colliding = false;
	public static bool jumping = false;
	public static bool resetting = false;
	public static bool mirroring = false;
	public static bool teleporting = false;
	public static bool teleportingCam = false;
	public static string gameMode = "crazy";
	public static string uname = "";
	public static string userid = "";
	public static string iWoz = "";
	public static float gameTime = 60;
	public static float gameTimer = 0;
	public static float countdowntogo = 3;
	public static bool isAdvertising = true;
	public static bool gameRunning = false;
	public static float speedoRPM = 0;
	public static int camcolliding = 0;
	public static float opt_sensitivity = 2.5f;
	public static float opt_gravity = 4.0f;
	public static bool opt_fps = false;
	public static bool opt_saving = false;
	/// <summary>
	/// Music track index in the range 1 to 4; music_track_change maps it to Track1 through Track4.
	/// </summary>
	public static int opt_music = 1;
	/// <summary>
	/// Sound mode from 0 to 3: 0 is sound off, 1 is effects only, 2 is music only and 3 is both, as
	/// shown by the panel labels and by can_sfx and can_music.
	/// </summary>
	public static int opt_sound = 3;
	public static float opt_volume = 1.0f;
	public static bool opt_mirror = false;
	public static bool opt_speedo = true;
	public static bool opt_realshadows = false;
	public static bool opt_environmentshadows = false;
	public static bool opt_motionblur = true;
	public static bool opt_motionblurscale = false;
	public static bool opt_bloom = false;
	public static bool opt_gameadd = true;
	public static bool opt_bumpsound = true;
	public static bool opt_breaksound = true;
	public static bool opt_enginesound = false;
	public static bool opt_gamebonus = true;
	public static bool opt_gamepowerups = true;
	public static bool opt_forcelights = false;
	public static bool opt_lowspec = true;
	public static bool opt_bonuslights = true;
	public static bool opt_nighttimeoptimum = true;
	public static bool opt_caroptions = false;
	/// <summary>
	/// While true, OnGUI draws the full options panel; doFader("OUT") sets it back to false.
	/// </summary>
	public static bool opt_gameoptions = false;
	public static int opt_nighttime = 0;
	/// <summary>
	/// Default camera index from 1 to 4; the panel's switch resets any other value to 1.
	/// </summary>
	public static int opt_def_camera = 1;
	public static bool opt_camerarotdampening = true;
	public static bool opt_carfx = true;
	public static bool opt_carfxexhaust = false;
	public static float turnSense = 3.0f;
	public static float turnRestore = 3.0f;
	public static float nitro = 1.0f;
	public static float nitroTime = 50.0f;
	public static bool nitroEnabled = false;
	public static bool mirrorEnabled = false;
	public static bool superjumpEnabled = false;
	public static bool teleportEnabled = false;
	public static bool gravityEnabled = false;
	public static int teleports = 3;
	public static int wheelsoff = 0;
	public static int hangTime = 0;
	public static int hangTimeA = 0;
	public static int hangTimeI = 0;
	public static int twoWheel = 0;
	public static int oneWheel = 0;
	public static int Wheelie = 0;
	public static int filterHS = 1;
	public static int filterGS = 1;
	public static int filterC = 1;
	public static int filterL = 1;
	public static int filterNumber = 0;
	public static int car_choice = 1;
	public static int env_choice = 1;
	public static Quaternion car_spin = Quaternion.identity;
	public static int bon100 = 0;
	public static int bon500 = 0;
	public static int bon5000 = 0;
	public static int superSpin = 0;
	public static string last_trig = "";
	public static bool can_start = false;
	public static bool flying = false;
	public static bool scores_saved = true;
	/// <summary>
	/// Set in Awake; setSound and the music buttons call through this reference, not through this.
	/// </summary>
	public static GameManager instance = null;
	/// <summary>
	/// Transform whose audio component plays the music; every music helper uses it without a null
	/// check, so it must be assigned in the inspector.
	/// </summary>
	public Transform audioclip = null;
	public AudioClip Track1 = null;
	public AudioClip Track2 = null;
	public AudioClip Track3 = null;
	public AudioClip Track4 = null;
	public void Awake()
	{
		instance = this;
		// Keeps this object and the music transform alive through the scene load in Start, so
		// music and settings carry over to the title scene.
		Object.DontDestroyOnLoad(this);
		Object.DontDestroyOnLoad(audioclip);
		// load stuff
		gameMode = PlayerPrefsx.GetString("gameMode", gameMode);
		// The four filter reads pass 0 as the fallback instead of their initializer of 1.
		filterHS = PlayerPrefsx.GetInt("filterHS",0);
		filterGS = PlayerPrefsx.GetInt("filterGS",0);
		filterC = PlayerPrefsx.GetInt("filterC",0);
		filterL = PlayerPrefsx.GetInt("filterL",0);
		car_choice = PlayerPrefsx.GetInt("car_choice", car_choice);
		env_choice = PlayerPrefsx.GetInt("env_choice", env_choice);
		opt_sensitivity = PlayerPrefsx.GetFloat("opt_sensitivity", opt_sensitivity);
		opt_gravity = PlayerPrefsx.GetFloat("opt_gravity", opt_gravity);
		opt_def_camera = PlayerPrefsx.GetInt("opt_def_camera", opt_def_camera);
		// Bool reads pass literal fallbacks, and these can differ from the initializers: opt_fps
		// starts false but passes true, and opt_motionblur starts true but passes false.
		opt_fps = PlayerPrefsx.GetBool("opt_fps", true);
		opt_sound = PlayerPrefsx.GetInt("opt_sound", opt_sound);
		opt_volume = PlayerPrefsx.GetFloat("opt_volume", opt_volume);
		opt_music = PlayerPrefsx.GetInt("opt_music", opt_music);
		opt_bumpsound = PlayerPrefsx.GetBool("opt_bumpsound", false);
		opt_breaksound = PlayerPrefsx.GetBool("opt_breaksound", false);
		opt_enginesound = PlayerPrefsx.GetBool("opt_enginesound", false);
		opt_mirror = PlayerPrefsx.GetBool("opt_mirror", false);
		opt_speedo = PlayerPrefsx.GetBool("opt_speedo", true);
		opt_bloom = PlayerPrefsx.GetBool("opt_bloom", false);
		opt_gameadd = PlayerPrefsx.GetBool("opt_gameadd", false);
		opt_gamebonus = PlayerPrefsx.GetBool("opt_gamebonus", true);
		opt_gamepowerups = PlayerPrefsx.GetBool("opt_gamepowerups", true);
		opt_forcelights = PlayerPrefsx.GetBool("opt_forcelights", false);
		opt_lowspec = PlayerPrefsx.GetBool("opt_lowspec", false);
		opt_bonuslights = PlayerPrefsx.GetBool("opt_bonuslights", false);
		opt_motionblur = PlayerPrefsx.GetBool("opt_motionblur", false);
		opt_motionblurscale = PlayerPrefsx.GetBool("opt_motionblurscale", false);
		opt_realshadows = PlayerPrefsx.GetBool("opt_realshadows", false);
		opt_environmentshadows = PlayerPrefsx.GetBool("opt_environmentshadows", false);
		opt_nighttime = PlayerPrefsx.GetInt("opt_nighttime", opt_nighttime);
		opt_nighttimeoptimum = PlayerPrefsx.GetBool("opt_nighttimeoptimum", true);
		opt_camerarotdampening = PlayerPrefsx.GetBool("opt_camerarotdampening", true);
		opt_carfx = PlayerPrefsx.GetBool("opt_carfx", true);
		opt_carfxexhaust = PlayerPrefsx.GetBool("opt_carfxexhaust", false);
	}
	public void Start()
	{
		// Sets the volume before setSound so that any music started there plays at the saved
		// level.
		audioclip.audio.volume = opt_volume;
		setSound();
		// Chooses the clip from opt_music and then calls music_start, which plays only when
		// can_music allows it.
		music_track_change();
		// Loads the title scene last, after the settings and music are in place on this persistent
		// object.
		Application.LoadLevel("_Title");
	}
	public void OnGUI()
	{
		GUI.skin = mySkin;
		// Editor-only label in the bottom-right corner, 60 by 24 pixels, showing the current
		// resolution.
		if(Application.isEditor)
			GUI.Label(new Rect(Screen.width - 60, Screen.height - 48, 60, 24), Screen.width + "x" + Screen.height);

		// Saves the unscaled matrix so the fade overlay can later be drawn across the real screen,
		// even when the panel used a scaling matrix.
		Matrix4x4 svMatrix = GUI.matrix;
		if(opt_gameoptions)
		{
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "", "opt_background");
			// The panel is laid out in 800x600 coordinates, since 600 * 4 / 3 = 800.
			int width = 600 * 4 / 3;
			int height = 600;
			float off_x = 1;
			float off_y = 1;
			// On screens smaller than 800x600, each axis that does not fit shrinks to 640 or 480,
			// giving a scale of 0.8. For example, a 1024x500 screen scales only y (off_y = 480/600
			// = 0.8), so the 800x600 layout is drawn 800 by 480.
			if(Screen.width < width || Screen.height < height)
			{
				if(Screen.width < width)
				{
					width = 480 * 4 / 3;
					off_x = (float)width / 800f;
				}
				if(Screen.height < height)
				{
					height = 480;
					off_y = (float)height / 600f;
				}
				Vector3 svePosition = new Vector3(0, 0, 0);
				Quaternion sveRotation = Quaternion.Euler(0, 0, 0);
				Vector3 sveScale = new Vector3(off_x, off_y, 1);     
				Matrix4x4 sveMatrix = Matrix4x4.TRS(svePosition, sveRotation, sveScale);
				GUI.matrix = sveMatrix;
			}
			// Centers the panel in a group only when the whole 800x600 fits; at 1280x720 the group
			// starts at (240, 60). Smaller screens draw from the top-left under the scale matrix
			// instead.
			if(Screen.width >= 800 && Screen.height >= 600)
				GUI.BeginGroup(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 300, 800, 600));
			GUILayout.BeginVertical(GUILayout.Width(800), GUILayout.Height(600));
			GUILayout.Space(5);
			GUILayout.BeginHorizontal();
			GUILayout.Space(5);
			GUILayout.BeginVertical("SM_BOX", GUILayout.Width(790), GUILayout.Height(590));
			GUILayout.Label("StuntMANIA Game Options", "labeloptions");
			GUILayout.BeginHorizontal();
				GUILayout.BeginVertical(GUILayout.Width(250));
					GUILayout.BeginVertical("SM_BOX_SMALL");
						GUILayout.Label("Steering Controls", "labeloptions");
						GUILayout.BeginVertical("SM_BOX_SMALL");
							GUILayout.Label("Steering Sensitivity", "labelC");
							GUILayout.BeginHorizontal();
							GUILayout.Label("Low");
							// Steering sensitivity slider, limited to 0.2 through 6; like the
							// other sliders and toggles it is written to storage only by SAVE &
							// CLOSE.
							opt_sensitivity = GUILayout.HorizontalSlider(opt_sensitivity, .2f, 6f, GUILayout.Width(100));
							GUILayout.Label("High", "labelR");
							GUILayout.EndHorizontal();
						GUILayout.EndVertical();
						GUILayout.BeginVertical("SM_BOX_SMALL");
							GUILayout.Label("Steering Return", "labelC");
							GUILayout.BeginHorizontal();
								GUILayout.Label("Slow");
								// Steering Return slider, stored in opt_gravity, limited to 0.1
								// through 8.
								opt_gravity = GUILayout.HorizontalSlider(opt_gravity, .1f, 8f, GUILayout.Width(100));
								GUILayout.Label("Fast", "labelR");
							GUILayout.EndHorizontal();
						GUILayout.EndVertical();
					GUILayout.EndVertical();
					GUILayout.BeginVertical("SM_BOX_SMALL");
					GUILayout.Label("Music & Sound Controls", "labeloptions");
						// MUSIC & SOUND
						GUILayout.BeginVertical("SM_BOX_SMALL");
							GUILayout.Label("Sound Settings", "labelC");
							GUILayout.BeginHorizontal();
							if(GUILayout.Button(" ", "Left_Arrow", GUILayout.Width(12), GUILayout.Height(20)))
							{
								// Stepping left wraps from 0 to 3; the value is saved at once and
								// setSound starts or stops the music right away.
								opt_sound--;
								if(opt_sound < 0)
									opt_sound = 3;
								PlayerPrefsx.SetInt("opt_sound", opt_sound);
								setSound();
							}
							// Values outside 0 to 3 match no case and draw no label.
							switch(opt_sound)
							{
								case 0: GUILayout.Label("Sound Off", "labelC"); break;
								case 1: GUILayout.Label("Just SFX", "labelC"); break;
								case 2: GUILayout.Label("Just Music", "labelC"); break;
								case 3: GUILayout.Label("Music & SFX", "labelC"); break;
							}
							if(GUILayout.Button(" ", "Right_Arrow", GUILayout.Width(12), GUILayout.Height(20)))
							{
								// Stepping right wraps from 3 to 0; from 1 (effects only) it goes
								// to 2, and setSound then starts the music.
								opt_sound++;
								if(opt_sound > 3)
									opt_sound = 0;
								PlayerPrefsx.SetInt("opt_sound", opt_sound);
								setSound();
							}
							GUILayout.EndHorizontal();
						GUILayout.EndVertical();
						GUILayout.BeginVertical("SM_BOX_SMALL");
							GUILayout.Label("Music Selection", "labelC");
							GUILayout.BeginHorizontal();
							if(GUILayout.Button(" ", "Left_Arrow", GUILayout.Width(12), GUILayout.Height(20)))
							{
								// Wraps within 1 to 4 (1 goes to 4), saves at once and swaps the
								// clip through music_track_change.
								opt_music--;
								if(opt_music < 1)
									opt_music = 4;
								PlayerPrefs.SetInt("opt_music", opt_music);
								instance.music_track_change();
							}
							switch(opt_music)
							{
								case 1: GUILayout.Label("Track #1", "labelC"); break;
								case 2: GUILayout.Label("Track #2", "labelC"); break;
								case 3: GUILayout.Label("Track #3", "labelC"); break;
								case 4: GUILayout.Label("Track #4", "labelC"); break;
							}
							if(GUILayout.Button(" ", "Right_Arrow", GUILayout.Width(12), GUILayout.Height(20)))
							{
								opt_music++;
								if(opt_music > 4)
									opt_music = 1;
								PlayerPrefs.SetInt("opt_music", opt_music);
								instance.music_track_change();
							}
							GUILayout.EndHorizontal();						
						GUILayout.EndVertical();
						GUILayout.BeginVertical("SM_BOX_SMALL");
							GUILayout.Label("Music Volume", "labelC");
							GUILayout.BeginHorizontal();
								GUILayout.Label("Low");
								// The volume is applied to the music source every frame while the
								// slider moves, so the change is heard before it is saved.
								opt_volume = GUILayout.HorizontalSlider(opt_volume, 0f, 1f, GUILayout.Width(100));
								audioclip.audio.volume = opt_volume;
								GUILayout.Label("High", "labelR");
							GUILayout.EndHorizontal();
						GUILayout.EndVertical();
						GUILayout.BeginVertical("SM_BOX_SMALL", GUILayout.Height(30));
							// Toggles change only the static fields here; SAVE & CLOSE persists
							// them.
							opt_bumpsound = GUILayout.Toggle(opt_bumpsound, "Turn Off Car Bump Sound", "SM_TOGGLE", GUILayout.Width(170));
							opt_breaksound = GUILayout.Toggle(opt_breaksound, "Turn Off Car Break Sound", "SM_TOGGLE", GUILayout.Width(170));
							opt_enginesound = GUILayout.Toggle(opt_enginesound, "Turn Off Car Engine Sound", "SM_TOGGLE", GUILayout.Width(170));
						GUILayout.EndVertical();
					GUILayout.EndVertical();
				GUILayout.EndVertical();
				GUILayout.BeginVertical(GUILayout.Width(250));
				GUILayout.BeginVertical("SM_BOX_SMALL");
				GUILayout.Label("Game Display Options", "labeloptions");
				GUILayout.BeginVertical("SM_BOX_SMALL");
					GUILayout.Label("Car Interface Options", "labelC");
					opt_mirror = GUILayout.Toggle(opt_mirror, "Rear View Mirror", "SM_TOGGLE", GUILayout.Width(170));
					opt_speedo = GUILayout.Toggle(opt_speedo, "Speedometer", "SM_TOGGLE", GUILayout.Width(170));
					opt_fps = GUILayout.Toggle(opt_fps, "FPS Counter", "SM_TOGGLE", GUILayout.Width(170));
				GUILayout.EndVertical();
				GUILayout.BeginVertical("SM_BOX_SMALL");
					GUILayout.Label("Car Visuals", "labelC");
					opt_carfx = GUILayout.Toggle(opt_carfx, "Car Visual FX", "SM_TOGGLE", GUILayout.Width(170));	
					opt_carfxexhaust = GUILayout.Toggle(opt_carfxexhaust, "Car Exhaust Lights (CPU expensive)", "SM_TOGGLE", GUILayout.Width(170));	
				GUILayout.EndVertical();
				GUILayout.BeginVertical("SM_BOX_SMALL");
					GUILayout.Label("General Stuff", "labelC");
					opt_gamebonus = GUILayout.Toggle(opt_gamebonus, "Include Bonuses", "SM_TOGGLE", GUILayout.Width(170));
					// The bonus-lights toggle is shown only while bonuses are included, but its
					// value is kept when hidden.
					if(opt_gamebonus)
						opt_bonuslights = GUILayout.Toggle(opt_bonuslights, "Bonus Lights (Slower Performance)", "SM_TOGGLE", GUILayout.Width(170));	
					opt_gamepowerups = GUILayout.Toggle(opt_gamepowerups, "Include Powerups", "SM_TOGGLE", GUILayout.Width(170));
					opt_gameadd = GUILayout.Toggle(opt_gameadd, "Include Driving Obstacles", "SM_TOGGLE", GUILayout.Width(170));
				GUILayout.EndVertical();
				GUILayout.BeginVertical("SM_BOX_SMALL");
					GUILayout.Label("Default Camera View", "labelC");
						GUILayout.BeginHorizontal();
						if(GUILayout.Button(" ", "Left_Arrow", GUILayout.Width(12), GUILayout.Height(20)))
						{
							// Wraps within 1 to 4 and saves at once, then calls setSound just as
							// the sound buttons do.
							opt_def_camera--;
							if(opt_def_camera < 1)
								opt_def_camera = 4;
							PlayerPrefsx.SetInt("opt_def_camera", opt_def_camera);
							setSound();
						}
						switch(opt_def_camera)
						{
							case 1: GUILayout.Label("Normal Dynamic", "labelC"); break;
							case 2: GUILayout.Label("Top Dynamic", "labelC"); break;
							case 3: GUILayout.Label("Car Point Of View (POV)", "labelC"); break;
							case 4: GUILayout.Label("Locked Behind Car", "labelC"); break;
							// Corrects an out-of-range value, for example one loaded from storage,
							// back to 1 while it is being drawn.
							default: GUILayout.Label("Normal Dynamic", "labelC"); opt_def_camera = 1;break;
						}
						if(GUILayout.Button(" ", "Right_Arrow", GUILayout.Width(12), GUILayout.Height(20)))
						{
							opt_def_camera++;
							if(opt_def_camera > 4)
								opt_def_camera = 1;
							PlayerPrefsx.SetInt("opt_def_camera", opt_def_camera);
							setSound();
						}
						GUILayout.EndHorizontal();
					GUILayout.EndVertical();
					GUILayout.BeginVertical("SM_BOX_SMALL");
					GUILayout.Label("Turning Camera Rotation Dampening off will give you a snappier camera but may jitter on older computers.", "labelC");
					GUILayout.BeginHorizontal();
						opt_camerarotdampening = GUILayout.Toggle(opt_camerarotdampening, "Use Camera Rotation Dampening", "SM_TOGGLE", GUILayout.Width(190));
					GUILayout.EndHorizontal();
					GUILayout.EndVertical();
				GUILayout.EndVertical();
				GUILayout.EndVertical();
				GUILayout.BeginVertical(GUILayout.Width(265));
				//GRAPHICS
					GUILayout.BeginVertical("SM_BOX_SMALL");
					GUILayout.Label("Game Visual Quality", "labeloptions");
						GUILayout.BeginVertical("SM_BOX_SMALL");
						GUILayout.Label("Real shadows will reduce performance", "labelC");
						opt_realshadows = GUILayout.Toggle(opt_realshadows, "Use Real Shadows", "SM_TOGGLE", GUILayout.Width(170));
						// The environment-shadow toggle appears only with real shadows enabled;
						// otherwise a fixed label takes its place, and the stored value stays as
						// it was.
						if(opt_realshadows)
							opt_environmentshadows = GUILayout.Toggle(opt_environmentshadows, "Environment Casts Shadows", "SM_TOGGLE", GUILayout.Width(170));
						else
							GUILayout.Label("No Environment Shadows", GUILayout.MaxHeight(15));

						GUILayout.EndVertical();

						GUILayout.BeginVertical("SM_BOX_SMALL");
							opt_motionblur = GUILayout.Toggle(opt_motionblur, "Camera Motionblur (CPU Expensive)", "SM_TOGGLE", GUILayout.Width(170));
							// The scaling option is shown only while motion blur is enabled.
							if(opt_motionblur)
								opt_motionblurscale = GUILayout.Toggle(opt_motionblurscale, "Scaling Motionblur (CPU Expensive)", "SM_TOGGLE", GUILayout.Width(170));
						GUILayout.EndVertical();
						GUILayout.BeginVertical("SM_BOX_SMALL");
							opt_bloom = GUILayout.Toggle(opt_bloom, "Camera Glow (CPU Expensive)", "SM_TOGGLE", GUILayout.Width(170));
						GUILayout.EndVertical();
						GUILayout.BeginVertical("SM_BOX_SMALL");
							opt_nighttimeoptimum = GUILayout.Toggle(opt_nighttimeoptimum, "Optimum Night Time Visuals", "SM_TOGGLE", GUILayout.Width(170));
						GUILayout.EndVertical();
						GUILayout.BeginVertical("SM_BOX_SMALL");
							opt_forcelights = GUILayout.Toggle(opt_forcelights, "Low Quality Lights (Better Performance)", "SM_TOGGLE", GUILayout.Width(170));
						GUILayout.EndVertical();
						GUILayout.BeginVertical("SM_BOX_SMALL");
							opt_lowspec = GUILayout.Toggle(opt_lowspec, "Force Support For Old Hardware (eMac/P4)", "SM_TOGGLE", GUILayout.Width(170));
						GUILayout.EndVertical();
					GUILayout.EndVertical();
				GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.Space(5);
			GUILayout.EndHorizontal();
			GUILayout.Space(5);
		// Closes the outer vertical; the save button below is placed absolutely in the same
		// 800x600 coordinates, inside the group or under the scale matrix.
		GUILayout.EndVertical();
			// At (640, 550) the button sits in the panel's lower-right corner.
			if(GUI.Button(new Rect(640, 550, 140, 38), "SAVE & CLOSE", "SM_BUTTON"))
			{
				// Writes the sliders, the camera choice and every toggle. The sound mode and music
				// track are written when their arrow buttons are pressed.
				PlayerPrefsx.SetFloat("opt_sensitivity", opt_sensitivity);
				PlayerPrefsx.SetFloat("opt_gravity", opt_gravity);
				PlayerPrefsx.SetFloat("opt_volume", opt_volume);
				PlayerPrefsx.SetInt("opt_def_camera", opt_def_camera);
				PlayerPrefsx.SetBool("opt_environmentshadows", opt_environmentshadows);
				PlayerPrefsx.SetBool("opt_realshadows", opt_realshadows);
				PlayerPrefsx.SetBool("opt_motionblur", opt_motionblur);
				PlayerPrefsx.SetBool("opt_motionblurscale", opt_motionblurscale);
				PlayerPrefsx.SetBool("opt_bloom", opt_bloom);
				PlayerPrefsx.SetBool("opt_fps", opt_fps);
				PlayerPrefsx.SetBool("opt_gameadd", opt_gameadd);
				PlayerPrefsx.SetBool("opt_gamebonus", opt_gamebonus);
				PlayerPrefsx.SetBool("opt_gamepowerups", opt_gamepowerups);
				PlayerPrefsx.SetBool("opt_bonuslights", opt_bonuslights);
				PlayerPrefsx.SetBool("opt_forcelights", opt_forcelights);
				PlayerPrefsx.SetBool("opt_nighttimeoptimum", opt_nighttimeoptimum);
				PlayerPrefsx.SetBool("opt_speedo", opt_speedo);
				PlayerPrefsx.SetBool("opt_mirror", opt_mirror);
				PlayerPrefsx.SetBool("opt_lowspec", opt_lowspec);
				PlayerPrefsx.SetBool("opt_bumpsound", opt_bumpsound);
				PlayerPrefsx.SetBool("opt_breaksound", opt_breaksound);
				PlayerPrefsx.SetBool("opt_enginesound", opt_enginesound);
				PlayerPrefsx.SetBool("opt_camerarotdampening", opt_camerarotdampening);
				PlayerPrefsx.SetBool("opt_carfx", opt_carfx);
				PlayerPrefsx.SetBool("opt_carfxexhaust", opt_carfxexhaust);
				// The panel stays open and interactive during the fade-out; doFader closes it once
				// the screen is black.
				StartCoroutine(doFader("OUT"));
			}

			// Uses the same condition as BeginGroup so that every group opened above is ended.
			if(Screen.width >= 800 && Screen.height >= 600)
				GUI.EndGroup();
		}
		// Drawn after the panel so the black box covers it, using the saved unscaled matrix and
		// the fader value as alpha.
		if(fader > 0)
		{
			GUI.matrix = svMatrix;
			float a = fader;
			Color col = GUI.color;
			a = col.a = a;
			GUI.color = col;
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "", "black");
		}
	}
	/// <summary>
	/// Fades at Time.deltaTime * 2 per frame, so each pass between 0 and 1 takes about half a
	/// second of scaled time. "IN" runs from 1 down to 0. "OUT" rises from 0 to 1, then closes the
	/// options, sets Time.timeScale to 1 and clears pausing, and fades from 1 back to 0 with a
	/// final exact 0. Any other string only yields one frame.
	/// </summary>
	public IEnumerator doFader(string dir) {
		if(dir == "IN")
		{
			fader = 1;
			while(fader > 0)
			{
				fader -= Time.deltaTime * 2;
				yield return null;
			}
		}
		else
		if(dir == "OUT")
		{
			fader = 0;
			while(fader < 1)
			{
				fader += Time.deltaTime * 2;
				yield return null;
			}
			// These state changes happen while the screen is fully black, so the closing panel is
			// never seen.
			opt_gameoptions = false;
			Time.timeScale = 1;
			pausing = false;
			// Resets to exactly 1, because the rising loop can overshoot it by one frame's step.
			fader = 1f;
			while(fader > 0)
			{
				fader -= Time.deltaTime * 2;
				yield return null;
			}
			fader = 0;
		}
		yield return null;
	}

	/// <summary>
	/// Sets the music volume to v but never above opt_volume: with opt_volume 0.5, v = 0.3 gives
	/// 0.3 and v = 0.8 gives 0.5. v must be convertible by Convert.ToSingle.
	/// </summary>
	public void music_volume(System.Object v)
	{
		if(System.Convert.ToSingle(v) <= opt_volume)
			audioclip.audio.volume = System.Convert.ToSingle(v);
		else
			audioclip.audio.volume = opt_volume;
	}
	/// <summary>
	/// Stops only if the music is playing.
	/// </summary>
	public void music_stop()
	{
		if(audioclip.audio.isPlaying)
			audioclip.audio.Stop();
	}
	/// <summary>
	/// Plays only when the sound mode allows music and nothing is already playing, so repeated
	/// calls do not restart the track.
	/// </summary>
	public void music_start() {
		if(can_music() && !audioclip.audio.isPlaying)
			audioclip.audio.Play();
	}
	public void music_track_change() 
	{
		// Values outside 1 to 4 keep the current clip.
		switch(opt_music)
		{
			case 1: audioclip.audio.clip = Track1; break;
			case 2: audioclip.audio.clip = Track2; break;
			case 3: audioclip.audio.clip = Track3; break;
			case 4: audioclip.audio.clip = Track4; break;
		}	
		music_start();
	}
	public void OnApplicationQuit() {
		// Stops the music without checking whether it is playing.
		audioclip.audio.Stop();
	}
	/// <summary>
	/// Modes 0 and 1 stop the music; modes 2 and 3 start it through music_start, which checks
	/// can_music again.
	/// </summary>
	public void setSound() {
		if(opt_sound < 2)
			instance.music_stop();
		else
			instance.music_start();
	}
	/// <summary>
	/// True for modes 1 (effects only) and 3 (music and effects).
	/// </summary>
	public bool can_sfx() {
		if(opt_sound == 1 || opt_sound == 3)
			return true;
		else
			return false;
	}
	/// <summary>
	/// True for modes 2 (music only) and 3 (music and effects).
	/// </summary>
	public bool can_music() {
		if(opt_sound > 1)
			return true;
		else
			return false;
	}
}
