// The host's part of scene loading: the engine would read each scene from its scene file;
// here each scene is built in code with the same objects, scripts and inspector values.
// Art and sound are blank placeholders (a texture has a name, a clip a length).
using System;
using UnityEngine;

/// <summary>
/// Each scene method creates its objects with new GameObject, which registers them with Host, and
/// then sets the script fields. Objects that look others up with GameObject.Find need those others
/// built first.
/// </summary>
public static class Scenes
{
	/// <summary>The scenes Build knows, as the build settings would list them.</summary>
	public static readonly string[] Names = { "intro", "_setup", "_title", "instructions", "demo", "highscores", "level", "level-trike" };

	/// <summary>Builds the named scene (any case); Host.Builder points here.</summary>
	public static void Build(string name)
	{
		// Lower-casing lets "Level" and "level" build the same scene. A name outside the list
		// throws, which Program's load command avoids by checking Names first.
		switch (name.ToLowerInvariant())
		{
			case "intro": Intro(); break;
			case "_setup": Setup(); break;
			case "_title": Title(); break;
			case "instructions": Instructions(); break;
			// The demo scene is one object carrying the demo script.
			case "demo": Obj("demo").AddComponent<demo>(); break;
			case "highscores": HighScores(); break;
			case "level": Level(false); break;
			case "level-trike": Level(true); break;
			default: throw new ArgumentException("no scene named " + name);
		}
	}

	/// <summary>
	/// The parent is set first and the position after, as localPosition, so x, y and z are relative
	/// to the parent. For example, Obj("exhaust_l", t, -0.4f, 0, -1.6f) under an unrotated car at
	/// (0, 0.6, 0) lands at (-0.4, 0.6, -1.6). Without a parent they are world coordinates.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// A null clip name leaves the source with no clip; otherwise the clip gets that name and a
	/// length in seconds.
	/// </summary>
	static AudioSource Sound(GameObject go, string clip, float length, bool loop = false)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = clip == null ? null : new AudioClip(clip, length);
		a.loop = loop;
		return a;
	}

	/// <summary>
	/// Passing enabled false builds the picture hidden, as for trickmaster and collectedError.
	/// </summary>
	static GUITexture Picture(GameObject go, string texture, bool enabled = true)
	{
		GUITexture t = go.AddComponent<GUITexture>();
		t.texture = new Texture2D(texture);
		t.enabled = enabled;
		return t;
	}

	static GUIText Text(GameObject go, string text = "")
	{
		GUIText t = go.AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The sizes are full extents, so Box(go, 4, 1.5f, 10) reaches 2, 0.75 and 5 each way from the
	/// centre.
	/// </summary>
	static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger = false)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(sx, sy, sz);
		b.isTrigger = trigger;
		return b;
	}

	static SphereCollider Sphere(GameObject go, float radius, bool trigger = false)
	{
		SphereCollider s = go.AddComponent<SphereCollider>();
		s.radius = radius;
		s.isTrigger = trigger;
		return s;
	}

	/// <summary>
	/// Names carry a two-digit index: Pictures("nitro", 51) gives nitro00 through nitro50. The
	/// gauges start on the 00 picture.
	/// </summary>
	static Texture2D[] Pictures(string prefix, int count)
	{
		Texture2D[] list = new Texture2D[count];
		for (int i = 0; i < count; i++) list[i] = new Texture2D(prefix + i.ToString("00"));
		return list;
	}

	/// <summary>
	/// rate and energy set only the minimum emission and the minimum energy.
	/// </summary>
	static ParticleEmitter Emitter(GameObject go, bool emit, float rate = 50, float energy = 1, bool oneShot = false)
	{
		ParticleEmitter e = go.AddComponent<ParticleEmitter>();
		e.emit = emit;
		e.minEmission = rate;
		e.minEnergy = energy;
		e.oneShot = oneShot;
		return e;
	}

	/// <summary>A one-shot burst that removes itself once its particles are gone.</summary>
	static ParticleEmitter Burst(string name, bool teleport, bool prefab)
	{
		GameObject go = Obj(name);
		ParticleEmitter e = Emitter(go, true, teleport ? 200 : 500, 1, true);
		if (teleport) go.AddComponent<bonus_particles_teleport>(); else go.AddComponent<bonus_particles>();
		if (prefab) Host.MakePrefab(go);
		return e;
	}

	static void Intro()
	{
		GameObject demoButton = Obj("demo");
		GUITexture demoTexture = Picture(demoButton, "demo_button");
		// The demo button starts inactive, yet its picture is still handed to PlayIntroMovie
		// below.
		demoButton.active = false;
		GameObject movie = Obj("intro");
		GUITexture screen = movie.AddComponent<GUITexture>();
		// The movie screen is a GUITexture showing a MovieTexture, with a 3-second intro sound on
		// the same object.
		screen.texture = new MovieTexture("intro_movie");
		Sound(movie, "intro_sound", 3);
		PlayIntroMovie intro = movie.AddComponent<PlayIntroMovie>();
		intro.levelLoadDelay = 0.5f;
		intro.demo = demoTexture;
	}

	static void Setup()
	{
		GameObject music = Obj("music");
		// The music source loops but starts with no clip. GameManager gets its transform as
		// audioclip, along with four 120-second tracks.
		Sound(music, null, 0, true);
		GameManager manager = Obj("GameManager").AddComponent<GameManager>();
		manager.audioclip = music.transform;
		manager.Track1 = new AudioClip("track1", 120);
		manager.Track2 = new AudioClip("track2", 120);
		manager.Track3 = new AudioClip("track3", 120);
		manager.Track4 = new AudioClip("track4", 120);
	}

	static void Title()
	{
		GameObject button = Obj("options");
		Picture(button, "button_options");
		// buttonHover holds the hover picture; the normal picture is the GUITexture set just
		// above.
		button.AddComponent<buttonHover>().hover = new Texture2D("button_options_hover");
		button.AddComponent<options>();
		Box(button, 1, 1, 1);
		Obj("versionGUI").AddComponent<versionGUI>();
		Obj("DateAndTime").AddComponent<DateAndTime>();
		Obj("audioAdjuster").AddComponent<audioAdjuster>();
		GameObject sfx = Obj("title_sfx");
		Sound(sfx, "crowd", 4, true);
		sfx.AddComponent<audio_sfx_checker>();
		GameObject spinner = Obj("title_spinner");
		// The spinner source plays on awake with no clip. audioSpinnerSetup is given the spinner
		// and silence clips, both 2 seconds long.
		Sound(spinner, null, 0, true).playOnAwake = true;
		audioSpinnerSetup setup = spinner.AddComponent<audioSpinnerSetup>();
		setup.spinner = new AudioClip("spinner", 2);
		setup.silence = new AudioClip("silence", 2);
	}

	static void Instructions()
	{
		// Seven pictures for the instructions screen: two control layouts and five power-ups.
		instructionsGUI gui = Obj("instructions").AddComponent<instructionsGUI>();
		gui.imageKeys = new Texture2D("keyboard_controls");
		gui.imageGamepad = new Texture2D("gamepad_controls");
		gui.p_Gravity = new Texture2D("powerup_gravity");
		gui.p_Superjump = new Texture2D("powerup_superjump");
		gui.p_Nitro = new Texture2D("powerup_nitro");
		gui.p_Mirror = new Texture2D("powerup_mirror");
		gui.p_Teleport = new Texture2D("powerup_teleport");
	}

	static void HighScores()
	{
		GameObject back = Obj("BackToMenu");
		Picture(back, "button_back");
		Box(back, 1, 1, 1);
		back.AddComponent<BackToMenu>();
	}

	static void Level(bool trike)
	{
		// The ground reaches from z -200 to 600, past the last bubble.
		GameObject ground = Obj("Level", null, 0, -0.5f, 200);
		// Layer 16 goes on every ground piece: the base, each ramp step and the platform.
		ground.layer = 16;
		Box(ground, 400, 1, 800);
		// A ramp of steps up to a platform 1.5 high, off to the side of the pickup line.
		for (int i = 0; i < 10; i++)
		{
			// Step i is centred at 0.075(i+1) with height 0.15(i+1), so every step rests on y 0
			// and its top is at 0.15(i+1). Step 9 tops out at 1.5, the platform's height. The
			// steps fill z 9.5 to 19.5 and the platform z 20 to 30, so the ramp ends half a unit
			// short of the platform.
			GameObject step = Obj("Level_ramp" + i, null, -12, 0.075f + i * 0.075f, 10 + i);
			step.layer = 16;
			Box(step, 4, 0.15f + i * 0.15f, 1);
		}
		GameObject platform = Obj("Level_platform", null, -12, 0.75f, 25);
		platform.layer = 16;
		Box(platform, 4, 1.5f, 10);

		// The vehicle is built before Props, which finds it by name for the Zorg wheels.
		if (trike) Trike(); else Car();
		Camera();
		Obj("gameStatus").AddComponent<gameStatus>();
		Hud();
		Pickups();
		Props(trike);
	}

	/// <summary>The car body: a box resting on four raycast wheels.</summary>
	static void Car()
	{
		GameObject go = Obj("Car", null, 0, 0.6f, 0);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 5;
		// Raised 0.1 on a body at y 0.6, the 0.5-high hull spans y 0.45 to 0.95 at the start,
		// clear of the ground's top at 0.
		BoxCollider hull = Box(go, 1.6f, 0.5f, 3.2f);
		hull.center = new Vector3(0, 0.1f, 0);
		Car car = go.AddComponent<Car>();
		// CarParts fills the motor, sound, particle and camera fields shared with the trike.
		// Rear-wheel drive is set only on the car.
		CarParts(go.transform, car);
		car.rearWheelDrive = true;
		Transform t = go.transform;
		car.wheelFL = CarWheel(t, "WheelFL", -0.75f, 1.1f).transform;
		car.wheelFR = CarWheel(t, "WheelFR", 0.75f, 1.1f).transform;
		car.wheelBL = CarWheel(t, "WheelBL", -0.75f, -1.1f).transform;
		car.wheelBR = CarWheel(t, "WheelBR", 0.75f, -1.1f).transform;
		car.wheelFL_trail = Trail(t, "trail_FL");
		car.wheelFR_trail = Trail(t, "trail_FR");
		car.wheelBL_trail = Trail(t, "trail_BL");
		car.wheelBR_trail = Trail(t, "trail_BR");
		CarWheelColliderSetup setup = go.AddComponent<CarWheelColliderSetup>();
		// collider on each wheel is the sphere from WheelMount, the mount's only collider.
		setup.w_FL = car.wheelFL.collider;
		setup.w_FR = car.wheelFR.collider;
		setup.w_BL = car.wheelBL.collider;
		setup.w_BR = car.wheelBR.collider;
		// Both exhausts emit from the start, 0.4 to either side at the back.
		car.exhaust_l = Emitter(Obj("exhaust_l", t, -0.4f, 0, -1.6f), true);
		car.exhaust_r = Emitter(Obj("exhaust_r", t, 0.4f, 0, -1.6f), true);
		car.exlight_l = Obj("exlight_l", t, -0.4f, 0, -1.7f).AddComponent<Light>();
		car.exlight_r = Obj("exlight_r", t, 0.4f, 0, -1.7f).AddComponent<Light>();
	}

	/// <summary>What the car and the trike share: motor and steering values, sounds, particles, camera targets, mirror, arrow.</summary>
	static void CarParts(Transform t, MonoBehaviour vehicle)
	{
		// dynamic lets one method fill the same-named fields of Car and CarTrike. A field name the
		// vehicle lacks fails only when its line runs, with a runtime binder exception.
		dynamic v = vehicle;
		v.frontWheelSteering = true;
		v.minSteeringAngle = 10;
		v.maxSteeringAngle = 30;
		v.highSpeed = 30;
		v.motorMass = 1;
		v.motorDrag = 0.5f;
		v.maxAcceleration = 20;
		v.maxMotorSpeed = 30;
		v.minTorque = 30;
		v.maxTorque = 150;
		v.centerOfMass = new Vector3(0, -0.2f, 0);
		v.mySkin = new GUISkin();
		// The sound objects are children of the vehicle, and the fields hold their transforms, not
		// the sources.
		v.audio_engine = Sound(Obj("audio_engine", t), "engine", 2, true).transform;
		v.audio_spinout = Sound(Obj("audio_spinout", t), "spinout", 1.5f).transform;
		v.audio_hangtime = Sound(Obj("audio_hangtime", t), null, 0).transform;
		v.audio_brakes = Sound(Obj("audio_brakes", t), "brakes", 2, true).transform;
		v.bump = Sound(Obj("bump", t), "bump", 0.3f).transform;
		v.audioBonus = Sound(Obj("audioBonus", t), "bonus", 0.5f).transform;
		// The three hang-time clips are plain clips, 1, 1.5 and 2 seconds long, not sources.
		v.hangTime = new AudioClip("hangtime", 1);
		v.hangTimeA = new AudioClip("hangtime_awesome", 1.5f);
		v.hangTimeI = new AudioClip("hangtime_insane", 2);
		// These six bursts are prefabs, so they serve as templates for copies rather than as live
		// objects.
		v.teleport_particle = Burst("teleport_particles", true, true);
		v.pink_particles = Burst("pink_particles", false, true);
		v.green_particles = Burst("green_particles", false, true);
		v.yellow_particles = Burst("yellow_particles", false, true);
		v.blue_particles = Burst("blue_particles", false, true);
		v.red_particles = Burst("red_particles", false, true);
		// ss_particles starts without emitting.
		v.ss_particles = Emitter(Obj("ss_particles", t), false, 100);
		// Camera anchors relative to the vehicle: a point of view just above and ahead of centre,
		// a lock point 1.5 up and 5 behind, and a target 0.5 up.
		v.camPOV = Obj("camPOV", t, 0, 0.6f, 0.3f).transform;
		v.camLOCK = Obj("camLOCK", t, 0, 1.5f, -5).transform;
		v.camTARGET = Obj("camTARGET", t, 0, 0.5f, 0).transform;
		Picture(Obj("Mirror", t, 0, 1, 0), "mirror_frame");
		GameObject arrow = Obj("arrow", t, 0, 1.2f, 0);
		// The arrow gets a bare Renderer, so Report lists it as shown or hidden.
		arrow.AddComponent<Renderer>();
		arrow.AddComponent<BB_Arrow_Controller>();
		v.arrow = arrow;
	}

	static GameObject Trail(Transform parent, string name)
	{
		// Every trail hangs from the vehicle itself at (0, -0.4, 0), not from its wheel, so all
		// trails start at one point, y 0.2 on a vehicle at 0.6. Report skips their TrailRenderers.
		GameObject go = Obj(name, parent, 0, -0.4f, 0);
		go.AddComponent<TrailRenderer>();
		return go;
	}

	/// <summary>A wheel mount with its "Graphic" child, which holds the wheel's particle emitter.</summary>
	static GameObject WheelMount(Transform parent, string name, float x, float z)
	{
		// Mounts sit 0.1 below the vehicle origin with a sphere of radius 0.2. The Graphic child
		// sits at the mount's origin, and its wheel emitter starts off.
		GameObject go = Obj(name, parent, x, -0.1f, z);
		Sphere(go, 0.2f);
		GameObject graphic = Obj("Graphic", go.transform);
		Emitter(Obj("CarPartiles_Wheels", graphic.transform), false, 80, 0.5f);
		return go;
	}

	static void Tune(dynamic w)
	{
		w.wheelRadius = 0.35f;
		w.suspensionRange = 0.25f;
		w.suspensionForce = 150;
		w.suspensionDamp = 10;
		w.compressionFrictionFactor = 0.5f;
		w.sidewaysFriction = 4;
		w.sidewaysDamp = 1;
		w.sidewaysSlipVelocity = 5;
		w.sidewaysSlipForce = 25;
		w.sidewaysSlipFriction = 2;
		w.sidewaysStiffnessFactor = 0.5f;
		w.forwardFriction = 4;
		w.forwardSlipVelocity = 5;
		w.forwardSlipForce = 25;
		w.forwardSlipFriction = 2;
		w.forwardStiffnessFactor = 0.5f;
		w.frictionSmoothing = 0.2f;
	}

	static GameObject CarWheel(Transform parent, string name, float x, float z)
	{
		GameObject go = WheelMount(parent, name, x, z);
		Tune(go.AddComponent<Wheel>());
		return go;
	}

	/// <summary>The three-wheeler: two steered front wheels and a driven middle wheel with a twin graphic.</summary>
	static void Trike()
	{
		// The trike weighs 8 against the car's 5. Its 1.4-high hull, centred on y 0.6, bottoms at
		// -0.1, 0.1 into the ground's top.
		GameObject go = Obj("Trike", null, 0, 0.6f, 0);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 8;
		// The hull reaches down to the ground at rest, so the trike starts out touching it.
		Box(go, 1.4f, 1.4f, 3);
		CarTrike trike = go.AddComponent<CarTrike>();
		CarParts(go.transform, trike);
		// Only the trike's engine sound is set to play on awake.
		trike.audio_engine.audio.playOnAwake = true;
		Transform t = go.transform;
		GameObject fl = WheelMount(t, "WheelFL", -0.7f, 1.1f), fr = WheelMount(t, "WheelFR", 0.7f, 1.1f), m = WheelMount(t, "WheelM", 0, -1.1f);
		Tune(fl.AddComponent<WheelTrike>());
		Tune(fr.AddComponent<WheelTrike>());
		WheelTrike middle = m.AddComponent<WheelTrike>();
		Tune(middle);
		// Suspension force and damping are doubled from Tune's 150 and 10.
		middle.suspensionForce = 300;
		middle.suspensionDamp = 20;
		// The one rear wheel grips sideways as both front wheels together.
		middle.sidewaysFriction = 8;
		middle.sidewaysDamp = 2;
		// Only the middle wheel is marked driven.
		middle.driven = true;
		// The twin graphic sits beside the Graphic it copies, under a holder at the wheel's origin.
		GameObject twin = Obj("WheelM_twin", m.transform);
		Emitter(Obj("CarPartiles_Wheels", Obj("Graphic", twin.transform).transform), false, 80, 0.5f);
		// Transform.Find searches direct children, so it returns the mount's own Graphic, not the
		// one under the twin holder.
		twin.AddComponent<Wheel_Truck_Middle>().wheel_to_match = m.transform.Find("Graphic");
		trike.wheelFL = fl.transform;
		trike.wheelFR = fr.transform;
		trike.wheelM = m.transform;
		trike.wheelFL_trail = Trail(t, "trail_FL");
		trike.wheelFR_trail = Trail(t, "trail_FR");
		trike.wheelM_trail = Trail(t, "trail_M");
		CarWheelColliderSetupTrike setup = go.AddComponent<CarWheelColliderSetupTrike>();
		// As with the car, collider is the mount's sphere.
		setup.w_FL = fl.collider;
		setup.w_FR = fr.collider;
		setup.w_M = m.collider;
		trike.exhaust_l = Emitter(Obj("exhaust_l", t, -0.3f, 0, -1.5f), true);
		trike.exhaust_r = Emitter(Obj("exhaust_r", t, 0.3f, 0, -1.5f), true);
	}

	static void Camera()
	{
		// The camera starts 2 up and 4 behind the origin. Status finds it by the name camera_Main
		// and reads its MotionBlur, so both the name and the component must stay.
		GameObject cam = Obj("camera_Main", null, 0, 2, -4);
		cam.AddComponent<SmoothFollow>();
		Sphere(cam, 1);
		cam.AddComponent<Rigidbody>().useGravity = false;
		cam.AddComponent<Camera>();
		cam.AddComponent<MotionBlur>();
	}

	static void Hud()
	{
		GameObject hud = Obj("HUD");
		Transform h = hud.transform;
		// The icon order fixes the Scoring fields below: index 0 mirror, 1 superjump, 2 teleport,
		// 3 gravity, 4 nitro. Reordering iconNames alone would swap what those fields point at.
		GameObject[] icons = new GameObject[5];
		string[] iconNames = { "gui_mirror", "gui_superjump", "gui_teleport", "gui_gravity", "gui_nitro" };
		for (int i = 0; i < icons.Length; i++)
		{
			// Icons stack at x 0.05 from y 0.5 in steps of 0.08, so nitro, the fifth, sits at
			// 0.82.
			icons[i] = Obj(iconNames[i], h, 0.05f, 0.5f + i * 0.08f, 0);
			Picture(icons[i], iconNames[i]);
			icons[i].AddComponent<powerupManager>();
		}
		Text(Obj("fps_meter", h), "60 fps");
		GameObject panelBubble = Obj("gui_bubbleBonus", h), panelTrick = Obj("gui_trick", h), panelBonus = Obj("gui_bonus", h), panelSpeed = Obj("gui_speed", h);
		Scoring s = Obj("Scoring", h).AddComponent<Scoring>();
		s.rotScore = Text(Obj("rotScore", h));
		s.bonScore = Text(Obj("bonScore", h));
		s.bon100 = Text(Obj("bon100_count", h));
		s.bon500 = Text(Obj("bon500_count", h));
		s.bon5000 = Text(Obj("bon5000_count", h));
		s.ht = Text(Obj("ht", h));
		s.ht_A = Text(Obj("ht_A", h));
		s.ht_I = Text(Obj("ht_I", h));
		s.sspin = Text(Obj("sspin", h));
		s.wheelies = Text(Obj("wheelies", h));
		s.bubbleScore = Text(Obj("bubbleScore", panelBubble.transform));
		// nextBubble is built but not handed to Scoring.
		Text(Obj("nextBubble", panelBubble.transform));
		s.gui_bonus_bonuses = Text(Obj("gui_bonus_bonuses", panelBonus.transform));
		s.gui_speedo = Text(Obj("gui_speedo", panelSpeed.transform));
		s.gui_speedscore = Text(Obj("gui_speedscore", panelSpeed.transform));
		// The teleport count text is a child of the teleport icon, icons[2].
		s.tports_left = Text(Obj("tports_left", icons[2].transform));
		s.gui_fps = Obj("gui_fps", h);
		Picture(s.gui_fps, "fps_icon");
		s.gui_mirror = icons[0];
		s.gui_superjump = icons[1];
		s.gui_teleport = icons[2];
		s.gui_gravity = icons[3];
		s.gui_nitro = icons[4];
		s.gui_bubbleBonus = panelBubble;
		s.gui_trick = panelTrick;
		s.gui_bonus = panelBonus;
		s.gui_speed = panelSpeed;
		// Each trick gets a text and a flash picture under the trick panel, named trick_ and
		// flash_ plus the trick.
		foreach (string trick in new[] { "superspin", "hangtime", "hangtimeA", "hangtimeI" })
		{
			Text(Obj("trick_" + trick, panelTrick.transform));
			Picture(Obj("flash_" + trick, panelTrick.transform), "flash_" + trick);
		}
		Picture(Obj("superspinout", h), "superspinout");
		Picture(Obj("trickmaster", h), "trickmaster", false);
		Picture(Obj("collectedError", h), "collectedError", false);
		GameObject nitro = Obj("nitro_gauge", h);
		Picture(nitro, "nitro00");
		// Each gauge holds 51 pictures, 00 to 50, and shows the 00 picture to begin with.
		nitro.AddComponent<nitroManager>().nitro = Pictures("nitro", 51);
		GameObject speedo = Obj("speedo", h);
		Picture(speedo, "speedo00");
		speedoManager sm = speedo.AddComponent<speedoManager>();
		sm.speedo = Pictures("speedo", 51);
		sm.speedotxt = Text(Obj("speedo_text", speedo.transform));
		GameObject top = Obj("topIcons", h);
		Picture(top, "top_bonus");
		// topIcons starts on top_bonus and holds top_noBonus as its other picture. The three bonus
		// tiers are its children.
		top.AddComponent<topIcons>().top_noBonus = new Texture2D("top_noBonus");
		foreach (string b in new[] { "bon100", "bon500", "bon5000" })
			Picture(Obj(b, top.transform), b);
	}

	/// <summary>Pickups along the z axis ahead of the start, then the bubbles "1", "3", "2" and the rest up to z 478.</summary>
	static void Pickups()
	{
		// Ten trigger boxes 0.6 wide along x 0, at z 12, 18 and so on to 66, 6 apart. Only
		// bonus_100p, bonus_500p and bonus_5000p have names gameStatus counts, so bonus mode asks
		// for (3 * 4 + 4) / 5 = 3.
		string[] names = { "bonus_100p", "bonus_500p", "bonus_5000p", "bonus_nitro", "bonus_teleport", "bonus_mirror", "bonus_jump", "bonus_gravity", "Lant", "hardarea" };
		for (int i = 0; i < names.Length; i++)
			Box(Obj(names[i], null, 0, 0.8f, 12 + i * 6), 0.6f, 1, 1, true);
		// The first three bubbles are laid out in the order 1, 3, 2: bubble 1 at z 78, 3 at 98 and
		// 2 at 118. From 4 on, bubble n sits at 78 + (n - 1) * 20, so 4 at 138 and 21 at 478.
		int[] order = { 1, 3, 2 };
		for (int n = 1; n <= 21; n++)
		{
			// 20 apart: farther than the car goes in the 0.5 s name debounce at its top speed (22 ahead, 35 in reverse).
			float z = 78 + (n <= 3 ? Array.IndexOf(order, n) : n - 1) * 20;
			// Each bubble is named by its number, with its trigger sphere of radius 0.4 on a child
			// named sphere_bubble.
			GameObject bubble = Obj(n.ToString(), null, 0, 0.8f, z);
			Sphere(Obj("sphere_bubble", bubble.transform), 0.4f, true);
		}
	}

	static void Props(bool trike)
	{
		// These two bursts are not prefabs, so they are live from the start. Report lists their
		// particle counts, then "gone" once they are removed.
		Burst("bonus_burst", false, false);
		Burst("teleport_burst", true, false);
		// The key is built before the Doors, which find it by name below.
		Obj("key", null, 6, 1, 5).AddComponent<SpinKey>();
		Obj("bonus_spinner", null, -6, 1, 5).AddComponent<bonus_1to41_Spinner>();

		// The camera passes through this trigger above the car's height while following it.
		GameObject doors = Obj("Doors", null, 0, 4, 40);
		// The trigger spans y 2.6 to 5.4 and z 39 to 41. The front door hangs 3.5 up, the back
		// door at ground level.
		Box(doors, 8, 2.8f, 2, true);
		Doors d = doors.AddComponent<Doors>();
		d.frontDoor = Obj("door_front", null, 0, 3.5f, 39).transform;
		d.backDoor = Obj("door_back", null, 0, 0, 41).transform;
		d.inside = Obj("garage_inside", null, 0, 1, 45);
		// The inside starts hidden and the outside shown.
		d.inside.AddComponent<Renderer>().enabled = false;
		d.outside = Obj("garage_outside", null, 0, 1, 35);
		d.outside.AddComponent<Renderer>();
		d.key = GameObject.Find("key");

		// The ground reaches only to x 200, so the pinball dropped at x 250 falls past it to the
		// BallReturn trigger at y -20.
		Box(Obj("BallReturn", null, 250, -20, 0), 4, 4, 4, true).gameObject.AddComponent<BallReturn>();
		GameObject ball = Obj("Pinball", null, 250, 5, 0);
		ball.AddComponent<Rigidbody>();
		Sphere(ball, 0.3f);

		GameObject ai = Obj("wheel_ai", null, 5, 0.2f, -6);
		ai.AddComponent<Rigidbody>().useGravity = false;
		Sphere(ai, 0.4f);
		ai.AddComponent<WheelAI>();

		// A parked body on four WheelZorg wheels, which report to the level's car.
		GameObject zorg = Obj("Zorg", null, 8, 0.6f, 0);
		Rigidbody zb = zorg.AddComponent<Rigidbody>();
		zb.mass = 5;
		zb.centerOfMass = new Vector3(0, -0.2f, 0);
		Box(zorg, 1.6f, 0.5f, 3.2f).center = new Vector3(0, 0.1f, 0);
		MonoBehaviour driver = trike ? (MonoBehaviour)GameObject.Find("Trike").GetComponent<CarTrike>() : GameObject.Find("Car").GetComponent<Car>();
		foreach (float[] p in new[] { new[] { -0.75f, 1.1f }, new[] { 0.75f, 1.1f }, new[] { -0.75f, -1.1f }, new[] { 0.75f, -1.1f } })
		{
			GameObject w = Obj("ZorgWheel", zorg.transform, p[0], -0.1f, p[1]);
			Obj("Graphic", w.transform);
			WheelZorg wz = w.AddComponent<WheelZorg>();
			// The Zorg wheels take the same Tune values as the car's.
			Tune(wz);
			wz.car = driver as Car;
		}
		// Sleep puts the parked body at rest from the start.
		zb.Sleep();

		// The waypoints mark z 78, the first bubble, and z 12, 18 and 24, where bonus_100p,
		// bonus_500p and bonus_5000p stand.
		Obj("wp_1to41", null, 0, 0, 78).AddComponent<wp_1to41>();
		Obj("wp_Bonus_100p", null, 0, 0, 12).AddComponent<wp_Bonus_100p>();
		Obj("wp_Bonus_500p", null, 0, 0, 18).AddComponent<wp_Bonus_500p>();
		Obj("wp_Bonus_5000p", null, 0, 0, 24).AddComponent<wp_Bonus_5000p>();
	}
}
