/*
 * Drives a three-wheeled player vehicle in a Unity scene and scores the tricks and pickups made
 * with it. Awake calls Main, which links the three WheelTrike wheel scripts to this car. Start
 * finds scene objects by name, sets up the HUD and the follow camera, and starts two coroutines
 * that loop once per frame: keyboard_checker handles command keys, and trick_checker tracks ground
 * and air state, wheelies, brakes, spins, hang time and the HUD. FixedUpdate turns the input axes
 * into motor speed, torque and steering and passes the speed to the wheels. Most shared state,
 * such as scores, modes, pause and power-ups, lives in static GameManager fields.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CarTrike : MonoBehaviour {

#region public
	//GUIskin-------------------------
	public GUISkin mySkin;
	//--------------------------------

	public ParticleEmitter exhaust_l, exhaust_r;
	/// <summary>
	/// Spawned with Instantiate when the car teleports and when it collects a bubble in the right
	/// order.
	/// </summary>
	public ParticleEmitter teleport_particle;
	/// <summary>
	/// These emitters and red_particles are only used as prefabs for Instantiate when a pickup is
	/// collected. ss_particles is the exception: showSuperSpin switches its emit flag on and off in
	/// place.
	/// </summary>
	public ParticleEmitter pink_particles, green_particles, yellow_particles;
	public ParticleEmitter blue_particles, red_particles, ss_particles;

	//sounds----------------
	public Transform audio_engine;
	/// <summary>
	/// Only the AudioSource on each of these transforms is used. audio_hangtime plays whichever
	/// hang-time clip playHangtime is given.
	/// </summary>
	public Transform audio_spinout;
	public Transform audio_hangtime;
	public Transform audio_brakes;
	public Transform bump;
	//----------------------

	//sounds - hangtime---------------
	public AudioClip hangTime;
	/// <summary>
	/// The clip for the longer air time (over 3 s); hangTimeI below is for the longest (over 4 s).
	/// </summary>
	public AudioClip hangTimeA;
	public AudioClip hangTimeI;
	//--------------------------------

	private bool canHT=true;
	/// <summary>
	/// With canHT above, one flag per hang-time tier. Each flag lets its tier score and play once
	/// per airborne period, and all three are set back to true on landing.
	/// </summary>
	private bool canHTI=true;
	private bool canHTA=true;

	/// <summary>
	/// The number of the next bubble to collect in "1to21" mode. It starts at 1 and is compared
	/// with the root object name of each bubble touched.
	/// </summary>
	int count_1to41 = 0;

	/// <summary>
	/// Found by name in Start. In "Trick" mode the superspin banner uses trickmaster in place of
	/// superspinout.
	/// </summary>
	private GameObject superspinout, trickmaster;
	private GameObject collectedError;

	//1to21---------------------------
	private GUIText nextBubble;
	//--------------------------------

	//Trick----------------------
	private GUIText trick_superspin;
	private GUIText trick_hangtime;
	private GUIText trick_hangtimeA;
	private GUIText trick_hangtimeI;
	private GUITexture flash_superspin;
	private GUITexture flash_hangtime;
	private GUITexture flash_hangtimeA;
	private GUITexture flash_hangtimeI;
	//---------------------------------

	private GameObject rev_mirror;
	private GameObject gameStatus;

	//1to41 - arrow to bubble
	public GameObject arrow;
	/// <summary>
	/// The bubble object named after count_1to41. FixedUpdate turns the arrow to face it.
	/// </summary>
	private Transform arrowTarget;

	//multi camera
	public Transform camPOV;
	public Transform camLOCK;
	public Transform camTARGET;
	private GameObject camMAIN;

	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelM;

	public GameObject wheelFL_trail;
	public GameObject wheelFR_trail;
	public GameObject wheelM_trail;

	//bonus - audio
	public Transform audioBonus;

	//------------------------
	private float flyTime=0.0f;
	private float flyTimeA=0.0f;
	private float flyTimeI=0.0f;
	private float wheelTime=0.0f;
	/// <summary>
	/// Counts how long both front wheels have been off the ground with the nose raised during a
	/// wheelie. It also softens the wheelie torque as it grows.
	/// </summary>
	private float wheelieTime;
	//------------------------

	private int z_ang=0;
	private int y_ang=0;
	private int x_ang=0;

	public bool frontWheelSteering = false;
	

	public bool rearWheelSteering = false;

	public bool frontWheelDrive = false;

	public bool rearWheelDrive = false;
	

	/// <summary>
	/// Steering angle in degrees at highSpeed and above; maxSteeringAngle applies at standstill.
	/// FixedUpdate blends between the two by speed.
	/// </summary>
	public float minSteeringAngle = 0;

	public float maxSteeringAngle = 0;

	/// <summary>
	/// The speed (velocity magnitude) at which steering reaches minSteeringAngle. Mathf.Lerp clamps
	/// the blend, so higher speeds keep the minimum.
	/// </summary>
	public float highSpeed = 0;

	/// <summary>
	/// Divides the acceleration added to motorSpeed each physics step, so a heavier motor speeds up
	/// more slowly.
	/// </summary>
	public float motorMass = 1.0f;

	/// <summary>
	/// Scales the per-step pull of motorSpeed back toward zero, divided by the current motorTorque.
	/// </summary>
	public float motorDrag = 0;

	/// <summary>
	/// Acceleration at zero motor speed. It falls linearly to zero as motorSpeed reaches
	/// maxMotorSpeed.
	/// </summary>
	public float maxAcceleration = 0;

	public float maxMotorSpeed = 0;

	/// <summary>
	/// minTorque and maxTorque are both divided by 30 in FixedUpdate. The torque falls from max
	/// toward min as motor speed rises.
	/// </summary>
	public float minTorque = 0;

	public float maxTorque = 0;

	/// <summary>
	/// Written to the rigidbody in Main. Start then reads the rigidbody's value into com_old and
	/// com.
	/// </summary>
	public Vector3 centerOfMass = new Vector3(0.0f, 0.0f, 0.0f);

	private RaycastHit hit;

	/// <summary>
	/// True while all three wheels report wheeloff and no collision is active. trick_checker sets
	/// it each frame, and the air tricks, jump, reset, spin and hang-time logic all branch on it.
	/// </summary>
	private bool offGround = true;
	/// <summary>
	/// Kept by OnCollisionStay/OnCollisionExit, so contact by the body, not just the wheels, also
	/// counts as being on the ground.
	/// </summary>
	private bool col_onGround = true;

	/// <summary>
	/// These four hold Time.fixedTime values before which the matching action cannot repeat. Each
	/// is set to 1 s after the action, or 2 s for a wheelie.
	/// </summary>
	private float nextJump = 0.0f;
	private float nextReset = 0.0f;
	private float nextMirror = 0.0f;
	private float nextWheelie = 0.0f;

	/// <summary>
	/// Seconds of fast airborne rotation so far. It resets whenever the spin condition fails for a
	/// frame.
	/// </summary>
	private float spinner = 0.0f;
	/// <summary>
	/// Set false while showSuperSpin runs, so one spin cannot score twice. It is true again 2 s
	/// after the spin starts.
	/// </summary>
	private bool cansuperspin = false;

	/// <summary>
	/// The GameManager trick counts seen on the previous frame. trick_checker compares them with
	/// the current counts to detect an increase and start a flash.
	/// </summary>
	private int old_superspin = 0;
	private int old_hangtime = 0;
	private int old_hangtimeA = 0;
	private int old_hangtimeI = 0;


	//informations for HUD scripts
	private WheelTrike scriptWheelFL;
	private WheelTrike scriptWheelFR;
	private WheelTrike scriptWheelM;

	/// <summary>
	/// Smoothed steering value that moves toward the raw Horizontal axis, roughly -1 to 1. It sets
	/// the front wheel yaw in FixedUpdate.
	/// </summary>
	public float steeringInput = 0.0f;

	public float motorInput = 0.0f;

	public float motorTorque = 0.0f;

	public float motorAccel = 0.0f;

	public float motorSpeed = 0.0f;

	public float steeringAngle = 0.0f;
	//--------------------------------------



    //center of mass test
    // ---------------
    private float comz;
    /// <summary>
    /// Base wheelie torque. It is divided by wheelieTime + 0.01, so it is strongest when a wheelie
    /// starts.
    /// </summary>
    private float lift;

    /// <summary>
    /// The rigidbody's normal center of mass, restored whenever a wheelie is not being held.
    /// </summary>
    private Vector3 com_old;
    /// <summary>
    /// A copy of com_old with z moved to comz. Used only while a wheelie is held.
    /// </summary>
    private Vector3 com;
#endregion


 #region common procedure
 /// <summary>
 /// Runs after Awake/Main, so the wheel scripts are already linked when the coroutines started at
 /// its end first run.
 /// </summary>
 public void Start () {
	superspinout = GameObject.Find("superspinout");
    trickmaster = GameObject.Find("trickmaster");

    collectedError = GameObject.Find("collectedError");

    // The mirror child is shown or hidden below according to GameManager.opt_mirror.
    rev_mirror = transform.FindChild("Mirror").gameObject;
    // Both copies come from the value Main has just written. com is then changed for wheelies, and
    // com_old stays as the one to restore.
    com_old = (rigidbody.centerOfMass);
    com = (rigidbody.centerOfMass);

    // The HUD objects for a mode are only looked up in that mode. Code that uses them, such as
    // OnTriggerEnter's nextBubble or trick_checker's trick texts, relies on the same mode being
    // active.
    if (GameManager.gameMode == "1to21")
        nextBubble = GameObject.Find("nextBubble").guiText;

    if (GameManager.gameMode == "Trick")
	{
        trick_superspin = GameObject.Find("trick_superspin").guiText;
        trick_hangtime = GameObject.Find("trick_hangtime").guiText;
        trick_hangtimeA = GameObject.Find("trick_hangtimeA").guiText;
        trick_hangtimeI = GameObject.Find("trick_hangtimeI").guiText;

        flash_superspin = GameObject.Find("flash_superspin").guiTexture;
        flash_hangtime = GameObject.Find("flash_hangtime").guiTexture;
        flash_hangtimeA = GameObject.Find("flash_hangtimeA").guiTexture;
        flash_hangtimeI = GameObject.Find("flash_hangtimeI").guiTexture;

        // The flash textures start hidden. flashTrickmaster shows each one only while it fades in
        // and out.
        flash_superspin.enabled=false;
        flash_hangtime.enabled=false;
        flash_hangtimeA.enabled=false;
        flash_hangtimeI.enabled=false;
    }

    camMAIN = GameObject.Find("camera_Main");
    // Points the main camera's SmoothFollow at this car and its three camera anchor transforms.
    camMAIN.GetComponent<SmoothFollow>().target= gameObject.transform;
    camMAIN.GetComponent<SmoothFollow>().targetCam=camTARGET;
	camMAIN.GetComponent<SmoothFollow>().targetLock=camLOCK;
	camMAIN.GetComponent<SmoothFollow>().targetPOV=camPOV;

    cansuperspin = true;

    if (GameManager.opt_mirror)
		rev_mirror.SetActiveRecursively(true);
	else
		rev_mirror.SetActiveRecursively(false);

    superspinout.guiTexture.enabled = false;

    if (GameManager.gameMode == "1to21")
    {
        count_1to41 = 1;
        // The counter is shown with two digits, for example 1 becomes "01".
        nextBubble.text = count_1to41.ToString().PadLeft(2, '0');
        // Bubbles are found by their object name, so the first target is the object named "1".
        arrowTarget = GameObject.Find(count_1to41.ToString()).transform;
    }

    if (GameManager.gameMode == "Trick")
    {
        // Shows progress toward each trick goal, for example 7 super spins as "07/20". The
        // hang-time-I count is not padded.
        trick_superspin.text = GameManager.superSpin.ToString().PadLeft(2, '0') + "/20";
        trick_hangtime.text = GameManager.hangTime.ToString().PadLeft(2, '0') + "/30";
        trick_hangtimeA.text = GameManager.hangTimeA.ToString().PadLeft(2, '0') + "/10";
        trick_hangtimeI.text = GameManager.hangTimeI.ToString() + "/5";
    }

    //center of mass test
    // ----------
    comz = 1.0f * -1;
    lift = 0.7f;

    // Only com is moved back; com_old keeps the original so wheelies can be undone.
    com.z = comz; //set backward the center of mass

    // Both coroutines loop forever, yielding once per frame, for the life of this component.
    StartCoroutine(keyboard_checker());
    StartCoroutine(trick_checker());
}


//Gui
public void OnGUI()
{
    // While shift is held in the air (the air-trick modifier), draws the skin's "flip" box centred
    // at the bottom of the screen. It sits 100 px higher outside the "timed" and "crazy" modes.
    if (Input.GetKey("left shift") || Input.GetKey("right shift"))
    if (offGround && GameManager.can_start)
    {
        GUI.skin = mySkin;
		if (GameManager.gameMode == "timed" || GameManager.gameMode == "crazy")
			GUI.Box(new Rect(Screen.width / 2 - 128, Screen.height - 128, 256, 128), string.Empty, "flip");
		else
			GUI.Box(new Rect(Screen.width / 2 - 128, Screen.height - 228, 256, 128), string.Empty, "flip");

    }
}


//playHangtime used in trick_checker
//it checks if audio_hangtime is playing or not, when playing
//it can check when it ends, so it can play another audio
public IEnumerator playHangtime(object clip)
{
		
    // Takes the clip as object and casts it to AudioClip. While the clip plays, the music is
    // lowered to 0.22 and then set to 0.65. It does nothing when sound effects are off.
    if (GameManager.instance.can_sfx())
    {
		audio_hangtime.audio.clip = (AudioClip) clip;
        GameManager.instance.music_volume(0.22f);   //tone it down
		audio_hangtime.audio.Play();

		// Polls once per frame until the source stops, so the music volume comes back only after
		// the clip ends.
		while (audio_hangtime.audio.isPlaying)
			yield return null;
		
        GameManager.instance.music_volume(0.65f);   //back to normal
    }
    yield break;
}


//air tricks, jump, reset, mirror and teleport commands
public IEnumerator keyboard_checker()
{

    // All input checks wait while the game is paused or before GameManager.can_start is set.
    while (true)
    {

        if (!GameManager.pausing)
        if (GameManager.can_start)
        {
            //for the air tricks
            if (offGround)
            {
                // Shift plus an arrow key gives one torque impulse per key press (GetKeyDown) in
                // the air. Up and down pitch the car; left and right combine a roll with a yaw in
                // opposite directions.
                if (Input.GetKey("left shift") || Input.GetKey("right shift"))
                {
                    if (Input.GetKeyDown("up"))
                        rigidbody.AddRelativeTorque(Vector3.right * 250);

                    if (Input.GetKeyDown("down"))
                        rigidbody.AddRelativeTorque(Vector3.left * 250);

                    if (Input.GetKeyDown("left"))
                    {
                        rigidbody.AddRelativeTorque(Vector3.forward * 100);
                        rigidbody.AddRelativeTorque(Vector3.down * 200);
                    }

                    if (Input.GetKeyDown("right"))
                    {
                        rigidbody.AddRelativeTorque(Vector3.back * 100);
                        rigidbody.AddRelativeTorque(Vector3.up * 200);
                    }
                }
            }

            // A jump needs the car on the ground, GameManager.jumping to be false and the cooldown
            // to have passed. A super jump bonus raises the upward force from 3000 to 7000.
            if (Input.GetButton("jump") && !GameManager.jumping && Input.GetButton("jump") && Time.fixedTime > nextJump && !offGround)
            {
                if (!GameManager.superjumpEnabled)
                    rigidbody.AddForce(Vector3.up * 3000);
                else
                    rigidbody.AddForce(Vector3.up * 7000);

                // Blocks another jump for 1 s. GameManager.jumping stays set after this point.
                nextJump = Time.fixedTime + 1;
                GameManager.jumping = true;
            }

            // A reset only works on the ground, after the 1 s cooldown and while
            // GameManager.resetting is false.
            if (Input.GetButtonDown("reset") && !GameManager.resetting && Input.GetButtonDown("reset") && Time.fixedTime > nextReset && !offGround)
            {
                // The lift and shift are in world axes, not along the car. Only roll is zeroed, so
                // pitch and heading stay as they were.
                transform.position = transform.position + new Vector3(0, 0.65f, 0.5f);
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);

                nextReset = Time.fixedTime + 1;
                GameManager.resetting = true;
            }

            // Needs the mirror bonus and GameManager.mirroring to be false, with a 1 s cooldown.
            // It works on the ground or in the air.
            if (Input.GetButtonDown("mirror") && !GameManager.mirroring && GameManager.mirrorEnabled && Input.GetButtonDown("mirror") && Time.fixedTime > nextMirror)
            {
                // Levels pitch and roll and turns the car 180 degrees around.
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + 180, 0);

                nextMirror = Time.fixedTime + 1;
                GameManager.mirroring = true;
            }



            // A key press uses one of the stored teleports and sets GameManager.teleporting. From
            // the next frame, the else branch runs every frame while that flag stays true.
            if (!GameManager.teleporting)
            {
                if (Input.GetButtonDown("teleport") && GameManager.teleports > 0 && GameManager.teleportEnabled)
                {
                    GameManager.teleporting = true;
                    GameManager.teleportingCam = false;
                    GameManager.teleports--;
                }
            }
            else
            {
                // Each environment number has a fixed spawn position for the root object, and in
                // environments 2 to 10 a fixed heading. Pitch and roll are kept. Other env_choice
                // values move nothing.
                if (GameManager.env_choice == 1)
                {
                    transform.root.position = new Vector3(22.75653f * -1, 33.09817f, 20.30738f);
                }

                if (GameManager.env_choice == 2)
                {
                    transform.root.position = new Vector3(37.47677f, 13.43068f, 11.34951f);
                    Quaternion rootRotation = transform.root.rotation;
                    rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 261.0852f, rootRotation.eulerAngles.z);
                    transform.root.rotation = rootRotation;
                }

                if (GameManager.env_choice == 3)
                {
                    transform.root.position = new Vector3(0.9911242f * -1, 13.64527f, 28.97608f * -1);
                    Quaternion rootRotation = transform.root.rotation;
                    rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 45.42066f, rootRotation.eulerAngles.z);
                    transform.root.rotation = rootRotation;
                }

                if (GameManager.env_choice == 4)
                {
                    transform.root.position = new Vector3(7.778069f, 8.30661f, 32.73332f);
                    Quaternion rootRotation = transform.root.rotation;
                    rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 185.6572f, rootRotation.eulerAngles.z);
                    transform.root.rotation = rootRotation;
                }

                if (GameManager.env_choice == 5)
                {
                    transform.root.position = new Vector3(2.88f * -1, 61, 1.564f * -1);
                    Quaternion rootRotation = transform.root.rotation;
                    rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 261.0852f, rootRotation.eulerAngles.z);
                    transform.root.rotation = rootRotation;
                }

                if (GameManager.env_choice == 6)
                {
                    transform.root.position = new Vector3(53.171f * -1, 96.474f, 23.525f);
                    Quaternion rootRotation = transform.root.rotation;
                    rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 45.42066f, rootRotation.eulerAngles.z);
                    transform.root.rotation = rootRotation;
                }

                if (GameManager.env_choice == 7)
                {
                    transform.root.position = new Vector3(51 * -1, 86.152f, 6.7f);
                    Quaternion rootRotation = transform.root.rotation;
                    rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 106f, rootRotation.eulerAngles.z);
                    transform.root.rotation = rootRotation;
                }

                if (GameManager.env_choice == 8)
                {
                    transform.root.position = new Vector3(218.228f * -1, 25.18f * -1, 165.91f * -1);
                    Quaternion rootRotation = transform.root.rotation;
                    rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 0, rootRotation.eulerAngles.z);
                    transform.root.rotation = rootRotation;
                }

                if (GameManager.env_choice == 9)
                {
                    transform.root.position = new Vector3(33.79f * -1, 12.48f, 100.9f);
                    Quaternion rootRotation = transform.root.rotation;
                    rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 88f, rootRotation.eulerAngles.z);
                    transform.root.rotation = rootRotation;
                }

                if (GameManager.env_choice == 10)
                {
                    transform.root.position = new Vector3(6.14f * -1, 71.95f, 7.344f * -1);
                    Quaternion rootRotation = transform.root.rotation;
                    rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 76f, rootRotation.eulerAngles.z);
                    transform.root.rotation = rootRotation;
                }

                // The particle burst and the teleportingCam flag come every frame this branch
                // runs, even if no environment matched.
                Instantiate(teleport_particle, transform.position, Quaternion.identity);
                GameManager.teleportingCam = true;
            }
        }
        // One pass per rendered frame, not per physics step, so the Time.fixedTime cooldowns are
        // checked at frame rate.
        yield return null;
    }
}


//ground and air state, wheelies, brakes, superspin, hangtime,
//trick HUD and exhaust particles
public IEnumerator trick_checker()
{
    // The flying test needs all three wheels off and no body collision. Any wheel contact or
    // collision counts as grounded for the rest of the frame.
    while (true)
    {
        if (!GameManager.pausing)
        {
            if (GameManager.can_start)
            {
                if (scriptWheelFL.wheeloff && scriptWheelFR.wheeloff && scriptWheelM.wheeloff && !col_onGround)
                {
                    offGround = true;

                    // In the air, the wheel trails ease toward a 0.3 s lifetime; on the ground
                    // they ease back toward 0.
                    wheelFR_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelFR_trail.GetComponent<TrailRenderer>().time, 0.3f, Time.deltaTime * 2);
                    wheelFL_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelFL_trail.GetComponent<TrailRenderer>().time, 0.3f, Time.deltaTime * 2);
                    wheelM_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelM_trail.GetComponent<TrailRenderer>().time, 0.3f, Time.deltaTime * 2);

                    // In "speed" mode, each frame spent airborne while speedoRPM is above 40 adds
                    // one point.
                    if (GameManager.gameMode == "speed" && GameManager.speedoRPM > 40)
                        GameManager.speedScore++;
                }
                else
                {
                    // The bump sound plays only on the frame the car lands, because offGround is
                    // still true from the previous frame. It also needs opt_bumpsound to be false.
                    if (!GameManager.opt_bumpsound && offGround && GameManager.instance.can_sfx())
                        bump.audio.Play();

                    offGround = false;

                    wheelFR_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelFR_trail.GetComponent<TrailRenderer>().time, 0f, Time.deltaTime * 2);
                    wheelFL_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelFL_trail.GetComponent<TrailRenderer>().time, 0f, Time.deltaTime * 2);
                    wheelM_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelM_trail.GetComponent<TrailRenderer>().time, 0f, Time.deltaTime * 2);

                    // Wheelies are only handled while fewer than 99 have been scored.
                    if (GameManager.Wheelie < 99)
                    {
                        //wheelie: shift + up lifts the front wheels
                        if ((Input.GetKey("left shift") || Input.GetKey("right shift")) &&
                            Input.GetKey("up") && !audio_brakes.audio.isPlaying && Time.fixedTime > nextWheelie)
                        {
                            // Moves the center of mass back and pitches the nose up. The torque
                            // falls as the wheelie holds, for example 0.7/0.01 = 70 at the start
                            // and 0.7/0.21 ≈ 3.3 just before a wheelie scores.
                            rigidbody.centerOfMass = com;
                            rigidbody.AddRelativeTorque(Vector3.left * (lift / (wheelieTime + 0.01f)));

                            if (scriptWheelFL.wheeloff && scriptWheelFR.wheeloff)
                            {
                                // The time counts only while the pitch angle is between 280 and
                                // 345 degrees, a nose-up window 15 to 80 degrees past level.
                                if (transform.eulerAngles.x > 280)
                                if (transform.eulerAngles.x < 345)
                                    wheelieTime += Time.deltaTime;

                                // About 0.2 s in that window scores one wheelie and starts a 2 s
                                // cooldown.
                                if (wheelieTime > 0.2f)
                                {
                                    GameManager.Wheelie++;
                                    wheelieTime = 0;
                                    nextWheelie = Time.fixedTime + 2;
                                }
                            }
                            else
                            {
                                // If a front wheel touches down, progress is lost and the normal
                                // center of mass returns at once.
                                wheelieTime = 0;
                                rigidbody.centerOfMass = com_old;
                            }
                        }
                        else
                        {
                            // Whenever the wheelie keys are released, or another condition fails,
                            // the original center of mass is restored.
                            if (rigidbody.centerOfMass != com_old)
                                rigidbody.centerOfMass = com_old;
                            wheelieTime = 0;
                        }
                    }
                }

                // An airborne angular speed above 3.5 rad/s adds round(speed / 2) to rotScore
                // every frame, for example 6 rad/s adds 3. Holding it for more than 0.6 s starts
                // showSuperSpin.
                if (rigidbody.angularVelocity.magnitude > 3.5f && cansuperspin && offGround)
                {
                    GameManager.rotScore = (int)(GameManager.rotScore + Mathf.Round(rigidbody.angularVelocity.magnitude / 2));
                    spinner += Time.deltaTime;
                    if (spinner > 0.6f && cansuperspin)
                        StartCoroutine(showSuperSpin());
                }
                else
                    spinner = 0;

                // flyTime grows each airborne frame, so the tiers fire in order as it passes 1.8,
                // 3 and 4 s. One long flight can score all three.
                if (offGround)
                {
                    flyTime += Time.deltaTime;

                    if (flyTime > 4 && canHTI)
                    {
                        GameManager.hangTimeI++;
                        if (canHTI)
                            StartCoroutine(playHangtime(hangTimeI));
                        canHTI = false;
                    }

                    if (flyTime > 3 && canHTA)
                    {
                        GameManager.hangTimeA++;
                        if (canHTA)
                            StartCoroutine(playHangtime(hangTimeA));
                        canHTA = false;
                    }

                    if (flyTime > 1.8f && canHT)
                    {
                        GameManager.hangTime++;
                        if (canHT)
                            StartCoroutine(playHangtime(hangTime));
                        canHT = false;
                    }
                }
                else
                {
                    // Braking needs at least one wheel down. Each frame it eases velocity toward
                    // zero, at about 5 × deltaTime of the remaining speed.
                    if (Input.GetButton("brake"))
                    {
                        if (!scriptWheelFL.wheeloff || !scriptWheelFR.wheeloff || !scriptWheelM.wheeloff)
                        {
                            rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, new Vector3(0, 0, 0), Time.deltaTime * 5);
                            float brakeSpeed = Vector3.Distance(rigidbody.velocity, new Vector3(0, 0, 0));
                            // The brake sound volume follows the remaining speed, so it is full
                            // above 1 and fades as the car slows. Below 1 it stops.
                            audio_brakes.audio.volume = brakeSpeed;

                            if (!audio_brakes.audio.isPlaying && brakeSpeed > 1 && GameManager.instance.can_sfx())
                                audio_brakes.audio.Play();

                            if (brakeSpeed < 1)
                            {
                                audio_brakes.audio.Stop();
                                audio_brakes.audio.volume = 0;
                            }
                        }
                    }
                    else if (audio_brakes.audio.isPlaying)
                        audio_brakes.audio.Stop();

                    // Landing ends the flight: air time restarts from zero and every hang-time
                    // tier can score again.
                    flyTime = 0;
                    canHT = true;
                    canHTI = true;
                    canHTA = true;
                }
            }

            // A count that rose since last frame starts a flash. Hang-time increases also briefly
            // show the trickmaster banner.
            if (GameManager.gameMode == "Trick")
            {
                if (old_superspin < GameManager.superSpin)
                    StartCoroutine(flashTrickmaster(1));

                if (old_hangtime < GameManager.hangTime)
                {
                    StartCoroutine(showTrickmaster());
                    StartCoroutine(flashTrickmaster(2));
                }

                if (old_hangtimeA < GameManager.hangTimeA)
                {
                    StartCoroutine(showTrickmaster());
                    StartCoroutine(flashTrickmaster(3));
                }

                if (old_hangtimeI < GameManager.hangTimeI)
                {
                    StartCoroutine(showTrickmaster());
                    StartCoroutine(flashTrickmaster(4));
                }

                // Each counter shows "Done" once it reaches its goal of 20, 30, 10 or 5.
                if (GameManager.superSpin < 20)
                    trick_superspin.text = GameManager.superSpin.ToString().PadLeft(2, '0') + "/20";
                else
                    trick_superspin.text = "Done";

                if (GameManager.hangTime < 30)
                    trick_hangtime.text = GameManager.hangTime.ToString().PadLeft(2, '0') + "/30";
                else
                    trick_hangtime.text = "Done";

                if (GameManager.hangTimeA < 10)
                    trick_hangtimeA.text = GameManager.hangTimeA.ToString().PadLeft(2, '0') + "/10";
                else
                    trick_hangtimeA.text = "Done";

                if (GameManager.hangTimeI < 5)
                    trick_hangtimeI.text = GameManager.hangTimeI.ToString() + "/5";
                else
                    trick_hangtimeI.text = "Done";

                // These are saved after the comparisons, so each increase starts a flash only
                // once.
                old_superspin = GameManager.superSpin;
                old_hangtime = GameManager.hangTime;
                old_hangtimeA = GameManager.hangTimeA;
                old_hangtimeI = GameManager.hangTimeI;
            }

            //exhaust particles follow the motor
            if (motorSpeed > 0)
            {
                // Exhaust size follows torque, for example torque 7 gives sizes from 1 to about
                // 1.17. When motorSpeed is zero or negative, the exhaust shrinks to a
                // near-invisible 0.001.
                exhaust_l.minSize = exhaust_r.minSize = motorTorque / 7;
                exhaust_l.maxSize = exhaust_r.maxSize = motorTorque / 6;

                if (GameManager.car_choice == 1)
                {
                    // Only car 1 also sets the exhaust speed. Particles move backward at half the
                    // torque.
                    float exhaustSpeed = motorTorque / 2 * -1;

                    Vector3 velocityR = exhaust_r.localVelocity;
                    velocityR.z = exhaustSpeed;
                    exhaust_r.localVelocity = velocityR;

                    Vector3 velocityL = exhaust_l.localVelocity;
                    velocityL.z = exhaustSpeed;
                    exhaust_l.localVelocity = velocityL;
                }
            }
            else
                exhaust_l.minSize = exhaust_r.minSize = exhaust_l.maxSize = exhaust_r.maxSize = 0.001f;
        }
        // Yields every frame, paused or not, so the loop resumes at once after a pause ends.
        yield return null;
    }
}


//when super_spin, playing super_spin sound
//and while running particle effects and show gui superspinout
//when not super_spinning, returns to original script state
public IEnumerator showSuperSpin()
{
    // Runs at most one pass. The loop body always ends in yield break, and the check on
    // superspinout skips the banner when it is already up.
    while (true)
    {
        if (!superspinout.guiTexture.enabled)
        {
            ss_particles.emit = true;

            if (GameManager.gameMode == "Trick")
                trickmaster.guiTexture.enabled = true;
            else
                superspinout.guiTexture.enabled = true;

            // Scoring happens once here. cansuperspin stays false for the next 2 s, so
            // trick_checker cannot start another spin.
            cansuperspin = false;
            GameManager.superSpin++;

            if (!audio_spinout.audio.isPlaying)
                audio_spinout.audio.Play();

            // Particles run for 0.5 s, the banner stays for 1 s, and spins are allowed again after
            // 2 s in total.
            yield return new WaitForSeconds(0.5f);
            ss_particles.emit = false;
            yield return new WaitForSeconds(0.5f);

            if (GameManager.gameMode == "Trick")
                trickmaster.guiTexture.enabled = false;
            else
            superspinout.guiTexture.enabled = false;

            yield return new WaitForSeconds(1);
            cansuperspin = true;
        }
        yield break;
    }
}

//used only in Trick mode to let the user knows how to proceed
//shows up and disappears in a few seconds
public IEnumerator showTrickmaster()
{
	// Shows the trickmaster banner for 1 s. If it is already showing, the call does nothing, so
	// overlapping trick events do not stack.
	if (trickmaster && !trickmaster.guiTexture.enabled)
	{
		trickmaster.guiTexture.enabled = true;
		yield return new WaitForSeconds(1);
		trickmaster.guiTexture.enabled = false;
	}
}

//used only in Trick mode to indicate which trick are much increased
//flashing with specific gui texture
public IEnumerator flashTrickmaster(object trick)
{
	// The trick number 1 to 4 picks the superspin, hangtime, hangtimeA or hangtimeI flash texture.
	// Each runs the same fade: alpha rises at 4 per second to 0.5 (about 0.125 s), holds 0.3 s,
	// then falls at 1 per second (about 0.5 s).
	Color flashColor;

	if (object.Equals(trick, 1))
	{
		//quick fade in - then after a moment, quick fade out
		flashColor = flash_superspin.color;
		flashColor.a = 0;
		flash_superspin.color = flashColor;
		flash_superspin.enabled = true;
		// The loop ends on the first frame alpha reaches 0.5, so it can overshoot slightly before
		// the hold.
		while (flash_superspin.color.a < 0.5f)
		{
			flashColor = flash_superspin.color;
			flashColor.a += Time.deltaTime * 4;
			flash_superspin.color = flashColor;
			yield return null;
		}
        yield return new WaitForSeconds(0.3f);
		while (flash_superspin.color.a > 0)
		{
			flashColor = flash_superspin.color;
			flashColor.a -= Time.deltaTime;
			flash_superspin.color = flashColor;
			yield return null;
		}
        flash_superspin.enabled = false;
		// Alpha is set back to exactly 0, since the fade-out loop can stop below zero, so the next
		// flash starts clean.
		flashColor = flash_superspin.color;
		flashColor.a = 0;
		flash_superspin.color = flashColor;
    }

	if (object.Equals(trick, 2))
	{
		flashColor = flash_hangtime.color;
		flashColor.a = 0;
		flash_hangtime.color = flashColor;
		flash_hangtime.enabled=true;
		while (flash_hangtime.color.a < 0.5f)
		{
			flashColor = flash_hangtime.color;
			flashColor.a += Time.deltaTime * 4;
			flash_hangtime.color = flashColor;
			yield return null;
		}
		yield return new WaitForSeconds(0.3f);
		while (flash_hangtime.color.a > 0)
		{
			flashColor = flash_hangtime.color;
			flashColor.a -= Time.deltaTime;
			flash_hangtime.color = flashColor;
			yield return null;
		}
	    flash_hangtime.enabled=false;
		flashColor = flash_hangtime.color;
		flashColor.a = 0;
		flash_hangtime.color = flashColor;
	}

	if (object.Equals(trick, 3))
	{
		flashColor = flash_hangtimeA.color;
		flashColor.a = 0;
		flash_hangtimeA.color = flashColor;
		flash_hangtimeA.enabled=true;
		while (flash_hangtimeA.color.a < 0.5f)
		{
			flashColor = flash_hangtimeA.color;
			flashColor.a += Time.deltaTime * 4;
			flash_hangtimeA.color = flashColor;
			yield return null;
		}
		yield return new WaitForSeconds(0.3f);
		while (flash_hangtimeA.color.a > 0)
		{
			flashColor = flash_hangtimeA.color;
			flashColor.a -= Time.deltaTime;
			flash_hangtimeA.color = flashColor;
			yield return null;
		}
		flash_hangtimeA.enabled=false;
		flashColor = flash_hangtimeA.color;
		flashColor.a = 0;
		flash_hangtimeA.color = flashColor;
	}

	if (object.Equals(trick, 4))
	{
		flashColor = flash_hangtimeI.color;
		flashColor.a = 0;
		flash_hangtimeI.color = flashColor;
		flash_hangtimeI.enabled=true;
		while (flash_hangtimeI.color.a < 0.5f)
		{
			flashColor = flash_hangtimeI.color;
			flashColor.a += Time.deltaTime * 4;
			flash_hangtimeI.color = flashColor;
			yield return null;
		}
		yield return new WaitForSeconds(0.3f);
		while (flash_hangtimeI.color.a > 0)
		{
			flashColor = flash_hangtimeI.color;
			flashColor.a -= Time.deltaTime;
			flash_hangtimeI.color = flashColor;
			yield return null;
		}
		flash_hangtimeI.enabled=false;
		flashColor = flash_hangtimeI.color;
		flashColor.a = 0;
		flash_hangtimeI.color = flashColor;
	}

}

//used for axis controlling, steering and motor
public void FixedUpdate()
{
    // Paused or not, the motor values are only updated here while unpaused. While paused, or
    // before the start, the rigidbody is put to sleep.
    if (!GameManager.pausing)
    {
      //update target to arrow (1 to 21/41 mode)
      if (GameManager.gameMode == "1to21")
            arrow.transform.LookAt(arrowTarget);

      if (GameManager.can_start)
      {
                // motorInput is the Vertical axis, -1 to 1. Negative values reverse the motor
                // acceleration below.
                motorInput = Input.GetAxis("Vertical");

                if (Input.GetButton("Horizontal") || Input.GetAxisRaw("Horizontal") != 0)
                {
                    // Steering eases toward the raw axis at opt_sensitivity per second and back to
                    // centre at opt_gravity per second.
                    steeringInput = Mathf.Lerp(steeringInput, Input.GetAxisRaw("Horizontal"), GameManager.opt_sensitivity * Time.deltaTime);
                }
                else
                {
                    steeringInput = Mathf.Lerp(steeringInput, 0, GameManager.opt_gravity * Time.deltaTime);
                }

                // Engine pitch goes from 1 at idle to 1.75 at full throttle, and volume from 0.1
                // to 0.6.
                audio_engine.audio.pitch = Mathf.Clamp(Mathf.Abs(motorInput) + 1, 0.1f, 1.75f);
                audio_engine.audio.volume = Mathf.Abs(motorInput) * 0.5f + 0.1f;
      }
      else
          rigidbody.Sleep();
      
      

      if (frontWheelSteering)
      {
          // Turns the front wheels by building a look direction. With steeringInput 1 and
          // steeringAngle 45, the vector is (0.5, 0, 0.5), a 45 degree yaw.
          wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput*(steeringAngle/90), 0, 1+(-1)*(Mathf.Abs(steeringInput*(steeringAngle/90)))));
      }

      // Torque falls from maxTorque/30 at rest to minTorque/30 at maxMotorSpeed, scaled by
      // throttle. For example max 300, min 150, half speed and full throttle give lerp(10, 5, 0.5)
      // = 7.5.
      motorTorque = Mathf.Lerp(maxTorque / 30, minTorque / 30, motorSpeed / maxMotorSpeed) * Mathf.Abs(motorInput);
      // Torque is a divisor for drag here and in AddForceOnMotor, so it is kept at 1 or more, even
      // with no throttle.
      if (motorTorque < 1)
          motorTorque = 1;

      motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed / maxMotorSpeed);

      // Steering narrows with real speed. At half of highSpeed it sits midway between the max and
      // min angles.
      steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, rigidbody.velocity.magnitude / highSpeed);

      // Throttle speeds the motor up by acceleration divided by mass per physics step.
      motorSpeed += motorInput * motorAccel / motorMass * Time.fixedDeltaTime;

      // All three wheels get the motor speed from before drag is applied this step.
      scriptWheelFL.speed = scriptWheelFR.speed = scriptWheelM.speed = motorSpeed;

      // Drag shrinks motorSpeed in proportion to itself. Low torque, such as the floor of 1 when
      // coasting, makes it slow down faster.
      motorSpeed += motorSpeed * -1 * motorDrag / motorTorque * Time.fixedDeltaTime;
      // The speedometer value is also what trick_checker compares with 40 in "speed" mode.
      GameManager.speedoRPM = motorSpeed;

    }
    else
        rigidbody.Sleep();
}


/// <summary>
/// Adds an outside push to the motor, scaled down by the current torque. For example force 10 at
/// torque 5 adds 2.
/// </summary>
public void AddForceOnMotor(float force)
{
	motorSpeed += force / motorTorque;
}


public void Awake() {
    Main();
}

/// <summary>
/// Main is not a Unity message, so Awake calls it. It must run before trick_checker's first frame
/// and before FixedUpdate, since both use the wheel script references it assigns here.
/// </summary>
public void Main() {
    // Must run before Start, which reads this value back as the center of mass to restore after
    // wheelies.
    rigidbody.centerOfMass = centerOfMass;


    // Each wheel transform must carry a WheelTrike component. Each one gets a back reference to
    // this car.
    scriptWheelFL = (WheelTrike)wheelFL.GetComponent(typeof(WheelTrike));
    scriptWheelFR = (WheelTrike)wheelFR.GetComponent(typeof(WheelTrike));
    scriptWheelM = (WheelTrike)wheelM.GetComponent(typeof(WheelTrike));
    scriptWheelFL.car = this;
    scriptWheelFR.car = this;
    scriptWheelM.car = this;

    // Only front wheel drive is set here. The other drive and steering flags are not passed to the
    // wheels in this method.
    if (frontWheelDrive) {
        scriptWheelFL.driven = scriptWheelFR.driven = true;
    }
}
#endregion


#region unique script functions

//program indicate to the player he tried to destroy a bubble in wrong order..
//hurts the player!....-500points
public IEnumerator showCollectedError()
{
	// Shows the wrong-order warning for 2 s and takes 500 from bubbleScore. While the warning is
	// up, further wrong bubbles cost nothing.
	while (true)
	{
		if (collectedError && !collectedError.guiTexture.enabled)
		{
			collectedError.guiTexture.enabled = true;

			Instantiate(red_particles, transform.position, transform.rotation);
			GameManager.bubbleScore -= 500;

			yield return new WaitForSeconds(2);
			collectedError.guiTexture.enabled = false;
		}
		yield break;
	}
}

#endregion


#region unity triggers

/// <summary>
/// Runs as a coroutine so it can clear GameManager.last_trig 0.5 s later. The loop body always ends
/// in yield break, so each call runs once.
/// </summary>
public IEnumerator OnTriggerEnter(Collider collision)
{
    while (true)
    {
		//only single call to each collider...take it here...
        if (GameManager.last_trig != collision.collider.name)
        {
            // Stores the collider name, so another trigger with the same name is not scored again
            // until the reset 0.5 s later.
            GameManager.last_trig = collision.collider.name;

            // Bubble colliders are matched by name. The bubble number is the name of their root
            // object.
            if (collision.collider.name.IndexOf("sphere_bubble") > -1)
            {
                //destroy only if next bubble!
                if (collision.collider.transform.root.gameObject.name != count_1to41.ToString())
                {
                    // Touching a bubble out of order costs points and leaves the bubble in place.
                    StartCoroutine(showCollectedError());
                }
                else
                {
                    // After bubble 21, the HUD shows "--" and the arrow keeps its last target.
                    count_1to41++;
                    nextBubble.text = count_1to41 < 22 ? count_1to41.ToString().PadLeft(2, '0') : "--";
                    if (count_1to41 < 22)
                        arrowTarget = GameObject.Find(count_1to41.ToString()).transform;

                    Instantiate(teleport_particle, collision.collider.transform.position, transform.rotation);
                    // The whole root object of the bubble is destroyed. The later cleanup skips
                    // names containing "bubble".
                    Destroy(collision.collider.transform.root.gameObject);
                    GameManager.bubbleScore += 100;
                    GameManager.bubbleCount++;

                    if(GameManager.instance.can_sfx())
						audioBonus.audio.Play();
                }
            }

            // Like the bonus checks below, these are substring tests, so a name can match more
            // than one block.
            if (collision.collider.name.IndexOf("Lant") > -1)
            {
                Instantiate(yellow_particles, transform.position, transform.rotation);
                GameManager.bonScore += 5000;
                GameManager.bon5000++;
                Destroy(collision.collider.gameObject);
            }

            if (collision.collider.name.IndexOf("hardarea") > -1)
            {
                Instantiate(green_particles, transform.position, transform.rotation);
                GameManager.bonScore += 20000;
                GameManager.hardtoreach_num++;
                GameManager.hardtoreach = true;
                Destroy(collision.collider.gameObject);
            }

            // Only one bonus type applies per name. "500p" is not a substring of "5000p", so their
            // order here does not change which one matches. The bonus object is removed by the
            // cleanup below.
            if (collision.collider.name.IndexOf("bonus") > -1)
            {
                if (collision.collider.name.IndexOf("100p") > -1)
                {
                    Instantiate(green_particles, transform.position, transform.rotation);
                    GameManager.bonScore += 100;
                    GameManager.bon100++;
                    GameManager.num_bonuses--;
                }
                else if (collision.collider.name.IndexOf("500p") > -1)
                {
                    Instantiate(yellow_particles, transform.position, transform.rotation);
                    GameManager.bonScore += 500;
                    GameManager.bon500++;
                    GameManager.num_bonuses--;
                }
                else if (collision.collider.name.IndexOf("5000p") > -1)
                {
                    Instantiate(pink_particles, transform.position, transform.rotation);
                    GameManager.bonScore += 5000;
                    GameManager.bon5000++;
                    GameManager.num_bonuses--;
                }
                else if (collision.collider.name.IndexOf("nitro") > -1)
                {
                    Instantiate(blue_particles, transform.position, transform.rotation);
                    GameManager.bonScore += 2500;
                    // Nitro, teleport, mirror, super jump and gravity turn on a power-up for 2500
                    // points. Nitro also sets nitroTime to 50, and teleport resets the stored
                    // count to 3 rather than adding to it.
                    GameManager.nitroEnabled = true;
                    GameManager.nitroTime = 50;
                }
                else if (collision.collider.name.IndexOf("teleport") > -1)
                {
                    Instantiate(teleport_particle, transform.position, transform.rotation);
                    GameManager.bonScore += 2500;
                    GameManager.teleportEnabled = true;
                    GameManager.teleports = 3;
                }
                else if (collision.collider.name.IndexOf("mirror") > -1)
                {
                    Instantiate(red_particles, transform.position, transform.rotation);
                    GameManager.bonScore += 2500;
                    GameManager.mirrorEnabled = true;
                }
                else if (collision.collider.name.IndexOf("jump") > -1)
                {
                    Instantiate(yellow_particles, transform.position, transform.rotation);
                    GameManager.bonScore += 2500;
                    GameManager.superjumpEnabled = true;
                }
                else if (collision.collider.name.IndexOf("gravity") > -1)
                {
                    Instantiate(pink_particles, transform.position, transform.rotation);
                    GameManager.bonScore += 2500;
                    GameManager.gravityEnabled = true;
                }

                if(GameManager.instance.can_sfx())
					audioBonus.audio.Play();
            }

        }  //last_trig

        //any other trigger object is removed once touched
        if (collision.collider.name.IndexOf("Lever") == -1 &&
            collision.collider.name.IndexOf("bubble") == -1 &&
            collision.collider.name.IndexOf("pnch") == -1 &&
            collision.collider.name.IndexOf("peg") == -1 &&
		    collision.collider.name.IndexOf("camera") == -1)
			Destroy(collision.collider.gameObject);

        // The cleanup above runs whether or not the name passed the last_trig check. Objects named
        // Lever, bubble, pnch, peg or camera are kept.
        yield return new WaitForSeconds(0.5f);

        GameManager.last_trig = string.Empty;   //every 0.5 secs, it resets so we have trigs again :)

        yield break;
	} //while(true)

}   //OnTriggerEnter


/// <summary>
/// Any collision that stays counts as ground contact for trick_checker's airborne test.
/// </summary>
public void OnCollisionStay(Collision collision)
{
    col_onGround = true;
}


public void OnCollisionExit(Collision collision)
{
    // Any collision ending marks the car as off the ground. A later OnCollisionStay sets it back
    // while contact remains.
    col_onGround = false;
}

#endregion
}
