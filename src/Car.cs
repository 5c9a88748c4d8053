/*
 * Drives a Unity car: FixedUpdate turns the vertical and horizontal input into a simulated motor
 * speed, hands it to the four Wheel components and steers the front wheels. Two per-frame
 * coroutines started in Start run beside it: keyboard_checker handles air spins, jumps, resets,
 * mirror flips and teleports, and trick_checker handles ground and air state, wheelies, super
 * spins, hang times, brakes and exhaust effects. Trigger and collision callbacks collect bubbles
 * and bonuses and track ground contact. Most shared state is in static GameManager fields. Awake
 * fills the Wheel references before Start launches trick_checker, which reads them every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Car : MonoBehaviour

{
    public GUISkin mySkin;
	public ParticleEmitter exhaust_l;
	public ParticleEmitter exhaust_r;
	public Light exlight_l;
	public Light exlight_r;
	public ParticleEmitter teleport_particle;
	public ParticleEmitter pink_particles;
	public ParticleEmitter green_particles;
	public ParticleEmitter yellow_particles;
	public ParticleEmitter blue_particles;
	public ParticleEmitter red_particles;
	public ParticleEmitter ss_particles;
	public Transform audio_engine;
	public Transform audio_spinout;
	public Transform audio_hangtime;
	public Transform audio_brakes;
	public Transform bump;
	public AudioClip hangTime;
	public AudioClip hangTimeA;
	public AudioClip hangTimeI;
	/// <summary>
	/// Each hang-time tier can score once per airborne period; trick_checker clears these flags
	/// when it awards a tier and sets them again on landing.
	/// </summary>
	bool canHT = true;
	bool canHTI = true;
	bool canHTA = true;
	/// <summary>
	/// Number of the next bubble that must be touched in "1to21" mode; it starts at 1 and reaches
	/// 22 once all 21 are taken.
	/// </summary>
	int count_1to41 = 0;
	GameObject superspinout;
	GameObject trickmaster;
	GameObject collectedError;
	GUIText nextBubble;
	GUIText trick_superspin;
	GUIText trick_hangtime;
	GUIText trick_hangtimeA;
	GUIText trick_hangtimeI;
	GUITexture flash_superspin;
	GUITexture flash_hangtime;
	GUITexture flash_hangtimeA;
	GUITexture flash_hangtimeI;
	GameObject rev_mirror;
	GameObject gameStatus;
	public GameObject arrow;
	Transform arrowTarget;
	public Transform camPOV;
	public Transform camLOCK;
	public Transform camTARGET;
	GameObject camMAIN;
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelBR;
	public GameObject wheelFL_trail;
	public GameObject wheelFR_trail;
	public GameObject wheelBL_trail;
	public GameObject wheelBR_trail;
	/// <summary>
	/// Seconds spent airborne in the current jump, compared against the 1.8, 3 and 4 second
	/// hang-time thresholds.
	/// </summary>
	float flyTime = 0;
	public Transform audioBonus;
	float wheelTime = 0;
	/// <summary>
	/// Seconds the nose has been held up during a wheelie attempt; it also divides the wheelie
	/// torque, so the push is strongest at the start.
	/// </summary>
	float wheelieTime = 0;
	public bool frontWheelSteering = false;
    public bool rearWheelSteering = false;
    public bool frontWheelDrive = false;
    public bool rearWheelDrive = false;
    public float minSteeringAngle = 0f;
    public float maxSteeringAngle = 0f;
    public float highSpeed = 0f;
    public float motorMass = 1f;
    public float motorDrag = 0f;
    public float maxAcceleration = 0f;
    public float maxMotorSpeed = 0f;
    public float minTorque = 0f;
    public float maxTorque = 0f;
    public Vector3 centerOfMass;
    RaycastHit hit;
    public bool offGround = true;
	public bool col_onGround = false;
	/// <summary>
	/// The next* fields hold Time.fixedTime values before which the matching action is ignored,
	/// giving 1 s cooldowns for jump, reset and mirror and 2 s for wheelies.
	/// </summary>
	float nextJump = 0;
	float nextReset = 0;
	float nextMirror = 0;
	float nextWheelie = 0;
	/// <summary>
	/// Seconds of continuous fast airborne rotation; above 0.6 it triggers a super spin.
	/// </summary>
	float spinner = 0;
	bool cansuperspin = false;
	/// <summary>
	/// Trick counts seen on the previous trick_checker pass, so a rise in a GameManager count
	/// starts its flash exactly once.
	/// </summary>
	int old_superspin = 0;
	int old_hangtime = 0;
	int old_hangtimeA = 0;
	int old_hangtimeI = 0;
	Wheel scriptWheelFL = null;
    Wheel scriptWheelFR = null;
    Wheel scriptWheelBL = null;
    Wheel scriptWheelBR = null;
    public float steeringInput = 0f;
    public float motorInput = 0f;
    public float motorTorque = 0f;
    public float motorAccel = 0f;
    public float motorSpeed = 0f;
    public float steeringAngle = 0f;
	float comz = 0;
	float lift = 0;
    /// <summary>
    /// com_old is the rigidbody's normal center of mass; com is the same point with z moved back,
    /// used only while a wheelie is being pushed.
    /// </summary>
    Vector3 com_old;
	Vector3 com;

   public void Start() {
   	// Trails start with zero length and trick_checker eases them toward 0.3 s in the air and back
   	// to 0 on the ground.
   	wheelBR_trail.GetComponent<TrailRenderer>().time = 0;
	wheelBL_trail.GetComponent<TrailRenderer>().time = 0;
	wheelFR_trail.GetComponent<TrailRenderer>().time = 0;
	wheelFL_trail.GetComponent<TrailRenderer>().time = 0;
		if(!GameManager.opt_carfxexhaust){
			exlight_r.enabled = false;
			exlight_l.enabled = false;
		}else{
			exlight_r.enabled = true;
			exlight_l.enabled = true;
		}
		superspinout = GameObject.Find("superspinout");
		trickmaster = GameObject.Find("trickmaster");
		collectedError = GameObject.Find("collectedError");
		rev_mirror = transform.FindChild ("Mirror").gameObject;
		if(GameManager.gameMode=="1to21"){
			nextBubble = GameObject.Find ("nextBubble").guiText;
			count_1to41 = 1;
			// PadLeft with the character '0' gives two digits, so bubble 1 shows as "01".
			nextBubble.text = count_1to41.ToString().PadLeft(2,"0"[0]);
			// The arrow points at the scene object whose name is the bare number of the next
			// bubble.
			arrowTarget = GameObject.Find(count_1to41.ToString()).transform;

		}
		if(GameManager.gameMode=="Trick"){
			trick_superspin = GameObject.Find("trick_superspin").guiText;
			trick_hangtime = GameObject.Find("trick_hangtime").guiText;
			trick_hangtimeA = GameObject.Find("trick_hangtimeA").guiText;
			trick_hangtimeI = GameObject.Find("trick_hangtimeI").guiText;
			flash_superspin = GameObject.Find("flash_superspin").guiTexture;
			flash_hangtime = GameObject.Find("flash_hangtime").guiTexture;
			flash_hangtimeA = GameObject.Find("flash_hangtimeA").guiTexture;
			flash_hangtimeI = GameObject.Find("flash_hangtimeI").guiTexture;
			flash_superspin.enabled = false;
			flash_hangtime.enabled = false;
			flash_hangtimeA.enabled = false;
			flash_hangtimeI.enabled = false;
			// Counters read "NN/goal", for example 7 super spins shows "07/20"; the hangTimeI
			// counter is not padded, so 3 shows "3/5".
			trick_superspin.text = GameManager.superSpin.ToString().PadLeft(2,"0"[0]) + "/20";
			trick_hangtime.text = GameManager.hangTime.ToString().PadLeft(2,"0"[0]) + "/30";
			trick_hangtimeA.text = GameManager.hangTimeA.ToString().PadLeft(2,"0"[0]) + "/10";
			trick_hangtimeI.text = GameManager.hangTimeI.ToString() + "/5";
		}
		camMAIN = GameObject.Find("camera_Main");
		// The main camera's SmoothFollow is given this car and its three camera anchor transforms.
		camMAIN.GetComponent<SmoothFollow>().target = gameObject.transform;
		camMAIN.GetComponent<SmoothFollow>().targetCam = camTARGET;
		camMAIN.GetComponent<SmoothFollow>().targetLock = camLOCK;
		camMAIN.GetComponent<SmoothFollow>().targetPOV = camPOV;
		cansuperspin = true;
		// The car-mounted mirror exists only when the mirror option is on.
		if(GameManager.opt_mirror) rev_mirror.SetActiveRecursively(true); else rev_mirror.SetActiveRecursively(false);
		superspinout.guiTexture.enabled = false;
		// The rigidbody's center of mass was already set from the centerOfMass field in Awake, so
		// com_old captures that tuned value.
		com = com_old = rigidbody.centerOfMass;
		// Car 4 gets a center of mass moved further back (z -1 instead of -0.5) and more than
		// twice the wheelie lift (1.0 instead of 0.45).
		if(GameManager.car_choice==4){
			comz = 1.0f * -1;
			lift = 1.0f;
		}else{
			comz = 0.5f * -1;
			lift = 0.45f;	
		}
		com.z = comz;
		StartCoroutine(keyboard_checker());
		StartCoroutine(trick_checker());
		// The engine loop plays only when opt_enginesound is false, matching FixedUpdate, which
		// sets its pitch and volume under the same condition.
		if(!GameManager.opt_enginesound) audio_engine.audio.Play(); else audio_engine.audio.Stop();
	}

	public void OnGUI(){
		// Draws a hint box while Slowmo is held; it sits 128 px above the screen bottom in "timed"
		// and "crazy" modes and 228 px above it otherwise.
		if(Input.GetButton("Slowmo") && GameManager.can_start){
			GUI.skin = mySkin;
			if(GameManager.gameMode == "timed" || GameManager.gameMode == "crazy")
				GUI.Box(new Rect(Screen.width/2 - 128, Screen.height - 128, 256, 128), string.Empty, "slowmo");
			else
				GUI.Box(new Rect(Screen.width/2 - 128, Screen.height - 228, 256, 128), string.Empty, "slowmo");
		}
		// The "flip" hint appears only while shift is held and the car is airborne, the same
		// condition under which keyboard_checker applies spin torque.
		if(Input.GetKey("left shift") || Input.GetKey("right shift")){
			if(offGround && GameManager.can_start){
				GUI.skin = mySkin;
				if(GameManager.gameMode == "timed" || GameManager.gameMode == "crazy")
					GUI.Box(new Rect(Screen.width/2 - 128, Screen.height - 128, 256, 128), string.Empty, "flip");
				else
					GUI.Box(new Rect(Screen.width/2 - 128, Screen.height - 228, 256, 128), string.Empty, "flip");
			}
		}
	}

	/// <summary>
	/// Plays a hang-time clip on the shared hang-time source, lowers music to 0.22 while it plays
	/// and restores 0.65 afterwards; nothing happens when sound effects are off.
	/// </summary>
	public IEnumerator playHangtime(object clip){
		if(GameManager.instance.can_sfx()){
			audio_hangtime.audio.clip = (AudioClip)clip;
			GameManager.instance.music_volume(.22f);
			audio_hangtime.audio.Play();
			while(audio_hangtime.audio.isPlaying)
				yield return null;
			GameManager.instance.music_volume(.65f);
		}
		yield break;
	}

	/// <summary>
	/// Runs once per frame for the life of the car, and only acts while the game is unpaused and
	/// started.
	/// </summary>
	public IEnumerator keyboard_checker(){
		while(true){
			if(!GameManager.pausing && GameManager.can_start){
				// With shift held in the air, each arrow key press adds a single torque kick: up
				// and down pitch the car by 250, while left and right roll it by 100 and yaw it by
				// 200 in opposite directions.
				if(offGround)
				if(Input.GetKey("left shift") || Input.GetKey("right shift")){
					if(Input.GetKeyDown("up"))
						rigidbody.AddRelativeTorque(Vector3.right * 250);
					if(Input.GetKeyDown("down"))
						rigidbody.AddRelativeTorque(Vector3.left * 250);
					if(Input.GetKeyDown("left")){
						rigidbody.AddRelativeTorque(Vector3.forward * 100);
						rigidbody.AddRelativeTorque(Vector3.down * 200);
					}
					if(Input.GetKeyDown("right")){
						rigidbody.AddRelativeTorque(Vector3.back * 100);
						rigidbody.AddRelativeTorque(Vector3.up * 200);
					}
				}
				// A jump needs the jump button, GameManager.jumping false, the 1 s cooldown passed
				// and the car on the ground. The impulse is 30, doubled to 60 with super jump, and
				// car 8 gets 60 or 90.
				if(Input.GetButton("jump") && !GameManager.jumping){
					if(Input.GetButton("jump") && Time.fixedTime > nextJump){
						if(!offGround){
							col_onGround = false;
							if(!GameManager.superjumpEnabled){
								if(GameManager.car_choice == 8)
									rigidbody.AddForce(Vector3.up * 60,ForceMode.Impulse);
								else
									rigidbody.AddForce(Vector3.up * 30,ForceMode.Impulse);
							}else{
								if(GameManager.car_choice == 8)
									rigidbody.AddForce(Vector3.up * 90,ForceMode.Impulse);
								else
									rigidbody.AddForce(Vector3.up * 60,ForceMode.Impulse);
							}
							nextJump = Time.fixedTime + 1;
							GameManager.jumping = true;
						}
					}
				}
				if(Input.GetButtonDown("reset") && !GameManager.resetting){
					if(Input.GetButtonDown("reset") && Time.fixedTime > nextReset){
						// A reset is allowed on the ground, or in the air when speed is below 2;
						// it lifts the car 0.65 up and 0.5 along world z, then zeroes roll and
						// pitch and keeps the heading.
						if(!offGround || (rigidbody.velocity.magnitude) < 2){
							transform.position = (transform.position + new Vector3(0,.65f,.5f));
							Vector3 angles = transform.eulerAngles;
							angles.z = 0;
							transform.eulerAngles = angles;
							angles = transform.eulerAngles;
							angles.x = 0;
							transform.eulerAngles = angles;
							nextReset = (Time.fixedTime + 1);
							GameManager.resetting = true;
						}
					}
				}
				if(Input.GetButtonDown("mirror") && !GameManager.mirroring && GameManager.mirrorEnabled){
					if(Input.GetButtonDown("mirror") && Time.fixedTime > nextMirror){
						// Turns the car 180 degrees about its vertical axis and levels pitch and
						// roll.
						transform.eulerAngles = new Vector3(0,transform.eulerAngles.y + 180,0);
						nextMirror = (Time.fixedTime + 1);
						GameManager.mirroring = true;
					}
				}
				// Pressing teleport only sets the flags and spends a charge. The move happens on a
				// later frame in the else branch, which runs on every frame while
				// GameManager.teleporting stays true.
				if(!GameManager.teleporting){
					if(Input.GetButtonDown("teleport") && GameManager.teleports > 0 && GameManager.teleportEnabled){
						GameManager.teleporting = true;
						GameManager.teleportingCam = false;
						GameManager.teleports--;
					}
				}else{
					//TELEPORT
					GameManager.teleportingCam = true;
					Quaternion rootRotation;
					switch(GameManager.env_choice){
						case 1:
							transform.root.position = new Vector3(22.75653f * -1,33.09817f,20.30738f);
							break;
						case 2:
							transform.root.position = new Vector3(37.47677f,13.43068f,11.34951f);
							rootRotation = transform.root.rotation;
							rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 261.0852f, rootRotation.eulerAngles.z);
							transform.root.rotation = rootRotation;
							break;
						case 3:
							transform.root.position = new Vector3(0.9911242f * -1,13.64527f,28.97608f * -1);
							rootRotation = transform.root.rotation;
							rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 45.42066f, rootRotation.eulerAngles.z);
							transform.root.rotation = rootRotation;
							break;
						case 4:
							transform.root.position = new Vector3(7.778069f,8.30661f,32.73332f);
							rootRotation = transform.root.rotation;
							rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 185.6572f, rootRotation.eulerAngles.z);
							transform.root.rotation = rootRotation;
							break;
						case 5:
							transform.root.position = new Vector3(2.88f * -1,61,1.564f * -1);
							rootRotation = transform.root.rotation;
							rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 261.0852f, rootRotation.eulerAngles.z);
							transform.root.rotation = rootRotation;
							break;
						case 6:
							transform.root.position = new Vector3(53.171f * -1,96.474f,23.525f);
							rootRotation = transform.root.rotation;
							rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 45.42066f, rootRotation.eulerAngles.z);
							transform.root.rotation = rootRotation;
							break;
						case 7:
							transform.root.position = new Vector3(-51,86.152f,6.7f);
							rootRotation = transform.root.rotation;
							rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 106f, rootRotation.eulerAngles.z);
							transform.root.rotation = rootRotation;
							break;
						case 8:
							transform.root.position = new Vector3(218.228f * -1,25.18f * -1,165.91f * -1);
							rootRotation = transform.root.rotation;
							rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 0, rootRotation.eulerAngles.z);
							transform.root.rotation = rootRotation;
							break;
						case 9:
							transform.root.position = new Vector3(33.79f * -1,12.48f,100.9f);
							rootRotation = transform.root.rotation;
							rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 88, rootRotation.eulerAngles.z);
							transform.root.rotation = rootRotation;
							break;
						case 10:
							transform.root.position = new Vector3(6.14f * -1,71.95f,7.344f * -1);
							rootRotation = transform.root.rotation;
							rootRotation = Quaternion.Euler(rootRotation.eulerAngles.x, 76, rootRotation.eulerAngles.z);
							transform.root.rotation = rootRotation;
							break;
					}
					Instantiate(teleport_particle,transform.position,Quaternion.identity);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Runs one super spin: particles for 0.5 s, the banner (trickmaster in Trick mode,
	/// superspinout otherwise) for 1 s, and then another 1 s before cansuperspin is set again. The
	/// counter therefore rises at most once every 2 s.
	/// </summary>
	public IEnumerator showSuperSpin(){
		// In Trick mode superspinout is never enabled, so there the repeat guard is cansuperspin
		// alone.
		if(!superspinout.guiTexture.enabled){
			if(GameManager.opt_carfx)
				ss_particles.emit = true;
			if(GameManager.gameMode == "Trick")
				trickmaster.guiTexture.enabled = true;
			else
				superspinout.guiTexture.enabled = true;
			cansuperspin = false;
			GameManager.superSpin++;
			if(!audio_spinout.audio.isPlaying)
				audio_spinout.audio.Play();
			yield return new WaitForSeconds(0.5f);
			if(GameManager.opt_carfx)
				ss_particles.emit = false;
			yield return new WaitForSeconds(0.5f);
			if(GameManager.gameMode == "Trick")
				trickmaster.guiTexture.enabled = false;
			else
				superspinout.guiTexture.enabled = false;
			yield return new WaitForSeconds(1.0f);
			cansuperspin = true;
		}
		yield break;
	}

	/// <summary>
	/// Runs as a coroutine so it can clear GameManager.last_trig 0.5 s later. Until then a second
	/// trigger with the same name scores nothing, but the destroy rule at the end still applies.
	/// </summary>
	public IEnumerator OnTriggerEnter(Collider collision){
		if (GameManager.last_trig !=  collision.collider.name) {
			GameManager.last_trig = collision.collider.name;
			if(collision.collider.name.IndexOf("sphere_bubble") > -1){
				// The bubble's root object must be named with the expected number; touching any
				// other bubble costs points through showCollectedError and does not advance the
				// count.
				if (collision.collider.transform.root.gameObject.name != count_1to41.ToString()) {
					StartCoroutine(showCollectedError());
				} else {
					count_1to41++;
					// After bubble 21, count_1to41 becomes 22, no further target is looked up and
					// the display shows "--".
					if (count_1to41 < 22) {
						arrowTarget = GameObject.Find (count_1to41.ToString()).transform;
						nextBubble.text = count_1to41.ToString().PadLeft(2, "0" [0]);
					} else {
						nextBubble.text = "--";
					}
					Instantiate (teleport_particle, collision.collider.transform.position, transform.rotation);
					Destroy (collision.collider.transform.root.gameObject);
					GameManager.bubbleScore += 1000;
					GameManager.bubbleCount ++;
					if(GameManager.instance.can_sfx()) audioBonus.audio.Play();

				}
			}
			if(collision.collider.name.IndexOf("Lant") > -1){
				Instantiate(yellow_particles,transform.position,transform.rotation);
				GameManager.bonScore += 5000;
				GameManager.bon5000 += 1;
				Destroy(collision.collider.gameObject);
			}
			if(collision.collider.name.IndexOf("hardarea") > -1){
				Instantiate(green_particles,transform.position,transform.rotation);
				GameManager.bonScore += 20000; 
				GameManager.hardtoreach_num++;
				GameManager.hardtoreach = true;
				Destroy(collision.collider.gameObject);
			}
			// Only the first matching tag in this chain applies. Score bonuses lower num_bonuses;
			// the power-ups add 2500 and switch on an ability, for example teleport sets three
			// charges and nitro sets nitroTime to 50.
			if(collision.collider.name.IndexOf("bonus") > -1){
				if(collision.collider.name.IndexOf("100p") > -1){
					Instantiate(green_particles,transform.position,transform.rotation);
					GameManager.bonScore += 100;
					GameManager.bon100 += 1;
					GameManager.num_bonuses--;
				}else if(collision.collider.name.IndexOf("500p") > -1){
					Instantiate(yellow_particles,transform.position,transform.rotation);
					GameManager.bonScore += 500;
					GameManager.bon500 += 1;
					GameManager.num_bonuses--;
				}else if(collision.collider.name.IndexOf("5000p") > -1){
					Instantiate(pink_particles,transform.position,transform.rotation);
					GameManager.bonScore += 5000;
					GameManager.bon5000 += 1;
					GameManager.num_bonuses--;
				}else if(collision.collider.name.IndexOf("nitro") > -1){
					Instantiate(blue_particles,transform.position,transform.rotation);
					GameManager.bonScore += 2500;
					GameManager.nitroEnabled = true;
					GameManager.nitroTime = 50;
				}else if(collision.collider.name.IndexOf("teleport") > -1){
					Instantiate(teleport_particle,transform.position,transform.rotation);
					GameManager.bonScore += 2500;
					GameManager.teleportEnabled = true;
					GameManager.teleports = 3;
				}else if(collision.collider.name.IndexOf("mirror") > -1){
					Instantiate(red_particles,transform.position,transform.rotation);
					GameManager.bonScore += 2500; 
					GameManager.mirrorEnabled = true;
				}else if(collision.collider.name.IndexOf("jump") > -1){
					Instantiate(yellow_particles,transform.position,transform.rotation);
					GameManager.bonScore += 2500; 
					GameManager.superjumpEnabled = true;
				}else if(collision.collider.name.IndexOf("gravity") > -1){
					Instantiate(pink_particles,transform.position,transform.rotation);
					GameManager.bonScore += 2500;
					GameManager.gravityEnabled = true;
				}
				if(GameManager.instance.can_sfx()) audioBonus.audio.Play();
			}
		}
		// Any trigger whose name lacks all five listed markers is destroyed on contact, even when
		// the last_trig check skipped its scoring.
		if((collision.collider.name.IndexOf("Lever") == -1) && (collision.collider.name.IndexOf("bubble") == -1) && (collision.collider.name.IndexOf("pnch") == -1) && (collision.collider.name.IndexOf("peg") == -1) && (collision.collider.name.IndexOf("camera") == -1)){
			Destroy(collision.collider.gameObject);
		}
		yield return new WaitForSeconds(0.5f);
		GameManager.last_trig = string.Empty;
		yield break;
	}

	/// <summary>
	/// Runs once per frame. Its ground and trick logic needs the four Wheel scripts from Awake and
	/// acts only after GameManager.can_start; the Trick-mode display and exhaust parts run whenever
	/// the game is unpaused.
	/// </summary>
	public IEnumerator trick_checker(){
		while(true){
			if(!GameManager.pausing){

				if(GameManager.can_start){
					// With all wheels off the ground and speed above 1, the collision ground flag
					// is cleared, so a car just touching a level collider while nearly still still
					// counts as grounded.
					if (scriptWheelFL.wheeloff && scriptWheelFR.wheeloff && scriptWheelBL.wheeloff && scriptWheelBR.wheeloff)
						if(rigidbody.velocity.magnitude > 1f)
							col_onGround = false;

					if (scriptWheelFL.wheeloff && scriptWheelFR.wheeloff && scriptWheelBL.wheeloff && scriptWheelBR.wheeloff && !col_onGround){
						offGround = true;
						wheelTime = 0;
						wheelieTime = 0;
						if(GameManager.opt_carfx){
							// Mathf.Lerp with t = 2·deltaTime moves each trail length a fraction
							// of the way toward 0.3 s each frame, which gives an eased growth.
							wheelBR_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelBR_trail.GetComponent<TrailRenderer>().time, .3f, Time.deltaTime * 2);
							wheelBL_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelBL_trail.GetComponent<TrailRenderer>().time, .3f, Time.deltaTime * 2);
							wheelFR_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelFR_trail.GetComponent<TrailRenderer>().time, .3f, Time.deltaTime * 2);
							wheelFL_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelFL_trail.GetComponent<TrailRenderer>().time, .3f, Time.deltaTime * 2);
						}
						// In "speed" mode, each airborne frame with speedoRPM above 10 adds the
						// whole-number motor speed to speedScore.
						if(GameManager.gameMode == "speed")
							if(GameManager.speedoRPM > 10)
								GameManager.speedScore += (int)GameManager.speedoRPM;
					}else{
						// The bump sound plays only on the first grounded frame after being
						// airborne, because offGround is still true at that point.
						if(!GameManager.opt_bumpsound)
							if(offGround && GameManager.instance.can_sfx()) bump.audio.Play();
						offGround = false;
						if(GameManager.opt_carfx){
							wheelBR_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelBR_trail.GetComponent<TrailRenderer>().time, 0, Time.deltaTime * 2);
							wheelBL_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelBL_trail.GetComponent<TrailRenderer>().time, 0, Time.deltaTime * 2);
							wheelFR_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelFR_trail.GetComponent<TrailRenderer>().time, 0, Time.deltaTime * 2);
							wheelFL_trail.GetComponent<TrailRenderer>().time = Mathf.Lerp(wheelFL_trail.GetComponent<TrailRenderer>().time, 0, Time.deltaTime * 2);				
						}
						// Wheelies count only while GameManager.Wheelie is below 99. Holding shift
						// and up, with the brake sound not playing and the cooldown over, shifts
						// the center of mass back and pushes the nose up.
						if(GameManager.Wheelie < 99){
							bool wheelieActive = false;
							if(Input.GetKey("left shift") || Input.GetKey("right shift")){
								if(Input.GetKey("up") && !audio_brakes.audio.isPlaying){
									if(Time.fixedTime > nextWheelie){
								        // pitch
								        rigidbody.centerOfMass = com;
								        // Torque is lift / (wheelieTime + 0.01): with lift 0.45 it
								        // is 45 at the start and about 2.1 after 0.2 s.
								        rigidbody.AddRelativeTorque(Vector3.left * (lift / (wheelieTime + .01f)));
								        if (scriptWheelFL.wheeloff && scriptWheelFR.wheeloff){
								        	// The hold time counts only while both front wheels
								        	// are off the ground and the pitch angle is between
								        	// 280 and 345 degrees, that is, nose up by 15 to 80
								        	// degrees.
								        	if(transform.eulerAngles.x > 280)
								        	if(transform.eulerAngles.x < 345)
								        		wheelieTime += Time.deltaTime;
								        	// After 0.2 s of such a hold one wheelie is scored and
								        	// a 2 s cooldown starts.
								        	if(wheelieTime > 0.2){
								        		GameManager.Wheelie++;
								        		wheelieTime = 0;
								        		nextWheelie = Time.fixedTime + 2;
								        	}
								        }else{
								        	wheelieTime = 0;
											if (rigidbody.centerOfMass != com_old) 
							        			rigidbody.centerOfMass = com_old;
								        }
										wheelieActive = true;
									}
								}
							}
							// When no wheelie is being pushed this frame, the normal center of
							// mass is restored and the hold timer is cleared.
							if(!wheelieActive){
								if (rigidbody.centerOfMass != com_old) 
									rigidbody.centerOfMass = com_old;
								wheelieTime = 0;
							}
						}
					}
					//common controlling
					if (rigidbody.angularVelocity.magnitude > 3.5 && cansuperspin && offGround){
						GameManager.rotScore += (int)Mathf.Round(rigidbody.angularVelocity.magnitude * 0.5f);
						spinner += Time.deltaTime;
						// After 0.6 s of continuous fast spin a super spin starts, which clears
						// cansuperspin and so resets spinner on the next frame.
						if(spinner > 0.6 && cansuperspin)
							StartCoroutine(showSuperSpin());
					}else{
						spinner = 0;
					}
					if(offGround){
						flyTime += Time.deltaTime;
						// Tiers are checked from highest to lowest, but each one fires when
						// flyTime first passes its threshold; a 3.5 s flight scores hangTime at
						// 1.8 s and hangTimeA at 3 s.
						if(flyTime > 4 && canHTI){
							GameManager.hangTimeI++;
							if(canHTI) StartCoroutine(playHangtime(hangTimeI));
							canHTI = false;
						}
						if(flyTime > 3 && canHTA){
							GameManager.hangTimeA++;
							if(canHTA) StartCoroutine(playHangtime(hangTimeA));
							canHTA = false;
						}
						if(flyTime > 1.8f && canHT){
							GameManager.hangTime++;
							if(canHT) StartCoroutine(playHangtime(hangTime));
							canHT = false;
						}
					}else{
						if(Input.GetButton("brake")){
							// Braking needs at least one wheel on the ground and eases velocity
							// toward zero at rate 5·deltaTime. The brake sound's volume follows
							// the remaining speed, and the sound stops once the speed falls below
							// 1.
							if(!scriptWheelFL.wheeloff || !scriptWheelFR.wheeloff || !scriptWheelBL.wheeloff || !scriptWheelBR.wheeloff){
								rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, new Vector3(0,0,0), Time.deltaTime * 5);
								float car_velo = Vector3.Distance(rigidbody.velocity, new Vector3(0,0,0));
								audio_brakes.audio.volume = car_velo;
								if(!audio_brakes.audio.isPlaying && car_velo > 1 && GameManager.instance.can_sfx() && !GameManager.opt_breaksound)
									audio_brakes.audio.Play();
								if(car_velo < 1){
									audio_brakes.audio.Stop();
									audio_brakes.audio.volume = 0;
								}
							}
						}else if(audio_brakes.audio.isPlaying){
							audio_brakes.audio.Stop();
						}
						// Landing resets the flight timer and makes all three hang-time tiers
						// available for the next jump.
						flyTime = 0;
						canHT = true;
						canHTI = true;
						canHTA = true;
					}
				}
				if(GameManager.gameMode == "Trick"){
					// A super spin shows only the flash, since showSuperSpin already shows the
					// trickmaster banner in Trick mode; each hang-time tier shows both.
					if(old_superspin < GameManager.superSpin)
						StartCoroutine(flashTrickmaster(1));
					if(old_hangtime < GameManager.hangTime){
						StartCoroutine(showTrickmaster());
						StartCoroutine(flashTrickmaster(2));
					}
					if(old_hangtimeA < GameManager.hangTimeA){
						StartCoroutine(showTrickmaster());
						StartCoroutine(flashTrickmaster(3));
					}
					if(old_hangtimeI < GameManager.hangTimeI){
						StartCoroutine(showTrickmaster());
						StartCoroutine(flashTrickmaster(4));
					}
					// Each counter shows "Done" once its goal (20, 30, 10 or 5) is reached.
					if(GameManager.superSpin < 20)
						trick_superspin.text = GameManager.superSpin.ToString().PadLeft(2,"0"[0]) + "/20";
					else
						trick_superspin.text = "Done";
					if(GameManager.hangTime < 30)
						trick_hangtime.text = GameManager.hangTime.ToString().PadLeft(2,"0"[0]) + "/30";
					else
						trick_hangtime.text = "Done";
					if(GameManager.hangTimeA < 10)
						trick_hangtimeA.text = GameManager.hangTimeA.ToString().PadLeft(2,"0"[0]) + "/10";
					else
						trick_hangtimeA.text = "Done";
					if(GameManager.hangTimeI < 5)
						trick_hangtimeI.text = GameManager.hangTimeI.ToString() + "/5";
					else
						trick_hangtimeI.text = "Done";
					// Storing the counts after the comparisons means each increase triggers its
					// flash on exactly one pass.
					old_superspin = GameManager.superSpin;
					old_hangtime = GameManager.hangTime;
					old_hangtimeA = GameManager.hangTimeA;
					old_hangtimeI = GameManager.hangTimeI;
				}
				/*HANDLING EXHAUST*/
				if (motorSpeed > 0){
					exhaust_l.minSize 
					= exhaust_r.minSize 
					= motorTorque * 0.14f;
					exhaust_l.maxSize 
					= exhaust_r.maxSize 
					= motorTorque * 0.16f;
					if(exlight_l.gameObject.active && exlight_r.gameObject.active){
						exlight_l.intensity 
						= exlight_r.intensity 
						= motorTorque / 1.5f;
						exlight_l.range 
						= exlight_r.range 
						= motorTorque;
					}
					if(GameManager.car_choice == 1){
						var vr = motorTorque * 0.5f * -1;
						Vector3 velocityR = exhaust_r.localVelocity;
						velocityR.z = vr;
						exhaust_r.localVelocity = velocityR;
						var vl = motorTorque * 0.5f * -1;
						Vector3 velocityL = exhaust_l.localVelocity;
						velocityL.z = vl;
						exhaust_l.localVelocity = velocityL;
					}
				}else{
					// When the motor is not moving forward, the particles shrink to 0.001. Only
					// the intensity is guarded by the active check; the range is zeroed in every
					// case.
					exhaust_l.minSize 
					= exhaust_r.minSize
					= exhaust_l.maxSize 
					= exhaust_r.maxSize = 0.001f;
					if(exlight_l.gameObject.active && exlight_r.gameObject.active)
						exlight_l.intensity 
						= exlight_r.intensity = 0;
					exlight_l.range 
					= exlight_r.range = 0;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Color is a struct, so the alpha is changed on a copy that is then assigned back.
	/// </summary>
	private static void setAlpha(GUITexture texture, float alpha){
		Color color = texture.color;
		color.a = alpha;
		texture.color = color;
	}

	/// <summary>
	/// Fades the flash texture for trick 1 to 4 (super spin, hang time, A, I): alpha rises at 4 per
	/// second to 0.5 (about 0.13 s), holds 0.3 s, then falls at 1 per second (about 0.5 s). Any
	/// other value does nothing.
	/// </summary>
	public IEnumerator flashTrickmaster(object trick){
		// object.Equals compares the boxed argument by value, so it matches only when the caller
		// passes an int.
		if(object.Equals(trick, 1)){
			flash_superspin.enabled = true;
			setAlpha(flash_superspin, 0);
			ss_particles.emit = true;
			while(flash_superspin.color.a < 0.5f){
				setAlpha(flash_superspin, flash_superspin.color.a + Time.deltaTime * 4);
				yield return null;
			}
			yield return new WaitForSeconds(.3f);
			while(flash_superspin.color.a > 0){
				setAlpha(flash_superspin, flash_superspin.color.a - Time.deltaTime);
				yield return null;
			}
			flash_superspin.enabled = false;
			ss_particles.emit = false;
			setAlpha(flash_superspin, 0);
		}else if(object.Equals(trick, 2)){
			flash_hangtime.enabled = true;
			setAlpha(flash_hangtime, 0);
			while(flash_hangtime.color.a < 0.5f){
				setAlpha(flash_hangtime, flash_hangtime.color.a + Time.deltaTime * 4);
				yield return null;
			}
			yield return new WaitForSeconds(.3f);
			while(flash_hangtime.color.a > 0){
				setAlpha(flash_hangtime, flash_hangtime.color.a - Time.deltaTime);
				yield return null;
			}
			flash_hangtime.enabled = false;
			setAlpha(flash_hangtime, 0);
		}else if(object.Equals(trick, 3)){
			flash_hangtimeA.enabled = true;
			setAlpha(flash_hangtimeA, 0);
			while(flash_hangtimeA.color.a < 0.5f){
				setAlpha(flash_hangtimeA, flash_hangtimeA.color.a + Time.deltaTime * 4);
				yield return null;
			}
			yield return new WaitForSeconds(.3f);
			while(flash_hangtimeA.color.a > 0){
				setAlpha(flash_hangtimeA, flash_hangtimeA.color.a - Time.deltaTime);
				yield return null;
			}
			flash_hangtimeA.enabled = false;
			setAlpha(flash_hangtimeA, 0);
		}else if(object.Equals(trick, 4)){
			flash_hangtimeI.enabled = true;
			setAlpha(flash_hangtimeI, 0);
			while(flash_hangtimeI.color.a < 0.5f){
				setAlpha(flash_hangtimeI, flash_hangtimeI.color.a + Time.deltaTime * 4);
				yield return null;
			}
			yield return new WaitForSeconds(.3f);
			while(flash_hangtimeI.color.a > 0){
				setAlpha(flash_hangtimeI, flash_hangtimeI.color.a - Time.deltaTime);
				yield return null;
			}
			flash_hangtimeI.enabled = false;
			setAlpha(flash_hangtimeI, 0);
		}
		yield break;
	}

	public IEnumerator showTrickmaster(){
		// The enabled check stops a second call from starting another 1 s show while one is
		// running.
		if(trickmaster && !trickmaster.guiTexture.enabled){
			trickmaster.guiTexture.enabled = true;
			yield return new WaitForSeconds(1.0f);
			trickmaster.guiTexture.enabled = false;
		}
        yield break;
	}

	/// <summary>
	/// Contact with any collider whose name contains "evel" marks the car as grounded, independent
	/// of the wheel checks.
	/// </summary>
	public void OnCollisionEnter(Collision collision) {
   		if(collision.collider.transform.name.IndexOf("evel") > -1){
	   		col_onGround = true;
   		}
   	}

   	public void OnCollisionExit(Collision collision) {
   		if(collision.collider.transform.name.IndexOf("evel") > -1){
   			col_onGround = false;
   		}
   	}

    public void Awake() {
        Main();
    }

    /// <summary>
    /// Applies the tuned center of mass and links each wheel's Wheel script back to this car. Front
    /// and rear drive flags mark the matching wheel pairs as driven, and each wheel must carry a
    /// Wheel component.
    /// </summary>
    public void Main() {
        rigidbody.centerOfMass = centerOfMass;
 
        scriptWheelFL = (Wheel)wheelFL.GetComponent(typeof(Wheel));
        scriptWheelFR = (Wheel)wheelFR.GetComponent(typeof(Wheel));
        scriptWheelBL = (Wheel)wheelBL.GetComponent(typeof(Wheel));
        scriptWheelBR = (Wheel)wheelBR.GetComponent(typeof(Wheel));
 		
        scriptWheelFL.car = this;
        scriptWheelFR.car = this;
        scriptWheelBL.car = this;
        scriptWheelBR.car = this;
 
        if(frontWheelDrive) scriptWheelFL.driven = scriptWheelFR.driven = true;
        if(rearWheelDrive) scriptWheelBL.driven = scriptWheelBR.driven = true;
    }
	
    public void FixedUpdate() {
		if(!GameManager.pausing){
			// The guide arrow is aimed at the current bubble target during physics steps.
			if(GameManager.gameMode == "1to21")
				arrow.transform.LookAt(arrowTarget);
			if(GameManager.can_start){
		        // get Input axis
		        motorInput = Input.GetAxis("Vertical");
		        if(Input.GetButton("Horizontal") || Input.GetAxisRaw("Horizontal") != 0){
		        	// Steering eases toward the raw input at opt_sensitivity per second and back
		        	// to zero at opt_gravity per second once released.
		        	steeringInput = Mathf.Lerp(steeringInput,Input.GetAxisRaw("Horizontal"), GameManager.opt_sensitivity * Time.deltaTime);
			    }else{
			    	steeringInput = Mathf.Lerp(steeringInput,0, GameManager.opt_gravity * Time.deltaTime);
			    }
			    if(!GameManager.opt_enginesound){
			    	// Engine pitch runs from 1 at no throttle to 1.75 at full throttle, and volume
			    	// from 0.1 to 0.6.
			    	audio_engine.audio.pitch = Mathf.Clamp(Mathf.Abs(motorInput) + 1, 0.1f, 1.75f);
			    	audio_engine.audio.volume = Mathf.Abs(motorInput) * 0.5f + 0.1f;
			    }
			}else{
				// Before the start or while paused the rigidbody is put to sleep, but motor speed
				// is still computed from the last inputs.
				rigidbody.Sleep();
			}
		    
		    if(frontWheelSteering) {
		        // The front wheels face along (s, 0, 1 - |s|) with s = steeringInput ·
		        // steeringAngle / 90; at angle 30 and full input this is (0.33, 0, 0.67), about 27
		        // degrees of turn.
		        float steeringRotation = steeringAngle / 90f;
		        wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput * steeringRotation, 0.0f, 1 + -1.0f * Mathf.Abs(steeringInput * steeringRotation)));
		    }
		 	
		    // motor torque is calculated based on input
		    motorTorque = Mathf.Lerp(maxTorque / 30, minTorque / 30, motorSpeed / maxMotorSpeed) * Mathf.Abs(motorInput);
		    // The floor of 1 keeps the drag step and AddForceOnMotor from dividing by a zero or
		    // tiny torque when the throttle is released.
		    if(motorTorque < 1)
		    		motorTorque = 1;

		    // acceleration is calculated based on motor speed
		    motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed / maxMotorSpeed);
		    
		    // steering angle is calculated based on our velocity
		    steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, rigidbody.velocity.magnitude / highSpeed);
		 
		    // calculate new motor speed based on acceleration and input
		    motorSpeed += motorInput * motorAccel / motorMass * Time.deltaTime;

		    // give wheels the motor speed
		    scriptWheelFL.speed = scriptWheelFR.speed = scriptWheelBL.speed = scriptWheelBR.speed = motorSpeed;

		    // slow motor down based on drag, is stronger for higher values of motorDrag
		    motorSpeed += motorSpeed * -1 * motorDrag / motorTorque * Time.deltaTime;
		    GameManager.speedoRPM = motorSpeed;
		}else{
			rigidbody.Sleep();
		}
    }
 	
    /// <summary>
    /// Adds a force to motor speed in inverse proportion to the current torque; for example force
    /// 12 at torque 6 adds 2.
    /// </summary>
    public void AddForceOnMotor(float force) {
        motorSpeed += force / motorTorque;
    }

	public IEnumerator showCollectedError(){
		// While the error banner shows (2 s), further wrong bubbles neither cost the 500 points
		// again nor spawn particles.
		if(collectedError && !collectedError.guiTexture.enabled){
			collectedError.guiTexture.enabled = true;
			Instantiate(red_particles,transform.position,transform.rotation);
			GameManager.bubbleScore -= 500;
			yield return new WaitForSeconds(2.0f);
			collectedError.guiTexture.enabled = false;
		}
		yield break;
	}
}
