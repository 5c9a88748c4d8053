/*
 * Drives a follow camera that has its own rigidbody and sphere collider, in one of four modes.
 * Chase views 1 and 2 trail targetCam with damped yaw and height, mode 3 copies targetPOV's pose,
 * and mode 4 eases toward targetLock while looking at target. Start applies the mode from
 * GameManager.opt_def_camera; LateUpdate then reads input, applies any pending mode preset and
 * moves the camera. hDiff is raised in OnCollisionEnter and decays each frame, lifting the chase
 * height. A linecast toward targetCam makes the collider a trigger on certain blockers, and
 * makemeaCollider turns it back after two seconds.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public Transform targetCam;
	public Transform targetLock;
	public Transform targetPOV;
	/// <summary>
	/// Active view mode; the joystick button and number keys only produce 1 to 4, while Start
	/// copies whatever opt_def_camera holds.
	/// </summary>
	int cam;
	/// <summary>
	/// Set by input and cleared by the preset block in LateUpdate, but only when cam matches one of
	/// the four presets.
	/// </summary>
	bool cam_change = false;

	public float targetHeight = 0;
    public float distance = 3.5f;
    public float height = 1.4f;
    public float heightDamping = 6;
    public float rotationDamping = 6;
    public float turnFromInput = 25;

	/// <summary>
	/// Extra chase height in units, added by collisions and eased back toward zero every frame.
	/// </summary>
	float hDiff = 0;
	RaycastHit hit;
	public LayerMask mask = -1;
	/// <summary>
	/// Stays false until GameManager.can_start is seen; until then LateUpdate forces the collider
	/// out of trigger mode every frame.
	/// </summary>
	bool starting = false;
	/// <summary>
	/// Keeps at most one makemeaCollider coroutine pending at a time.
	/// </summary>
	bool checkingTrigger = false;


	// Use this for initialization
	public void Start () {

		
		// Any value other than 1 to 4 leaves the inspector settings and the collider as they are.
		cam = GameManager.opt_def_camera;
		
		if(cam == 1){
			targetHeight = 1;	
            distance = 4;
            height = 1.5f;
            heightDamping = 10;
            rotationDamping = 10;			
			turnFromInput = 25;
			
			gameObject.GetComponent<SphereCollider>().radius = 1;
			rigidbody.mass = 50;
		}
		if(cam == 2){
			targetHeight = 1.5f;
            distance = 6;
            height = 8;
            heightDamping = 4;
            rotationDamping = 4;	
			turnFromInput = 25;		
			
			gameObject.GetComponent<SphereCollider>().radius = 0.5f;
			rigidbody.mass = 50;
		}
		// Modes 3 and 4 place the camera directly each frame, so the collider radius drops to 0
		// and the mass to almost nothing.
		if(cam == 3){
			gameObject.GetComponent<SphereCollider>().radius = 0;
			rigidbody.mass = 0.001f;
		}
		if(cam == 4){
			gameObject.GetComponent<SphereCollider>().radius = 0;
			rigidbody.mass = 0.001f;
		}
		
		
	}
	
	// Update is called once per frame
	public void LateUpdate () {
	
			
		if(!starting) collider.isTrigger = false;
		
		if(GameManager.can_start && !starting) starting = true; 
		
		// Early out if we don't have a target
		if (!target) return;
		
		// Joystick button 4 cycles 1, 2, 3, 4 and wraps back to 1; the number keys pick a mode
		// when released.
		if(Input.GetKeyDown("joystick button 4")){
			cam++;
			if(cam > 4) cam = 1;
			cam_change = true;
		}
		if(Input.GetKeyUp("1")){
			cam = 1;
			cam_change = true;
		}
		if(Input.GetKeyUp("2")){
			cam = 2;
			cam_change = true;
		}
		if(Input.GetKeyUp("3")){
			cam = 3;
			cam_change = true;
		}
		if(Input.GetKeyUp("4")){
			cam = 4;
			cam_change = true;
		}
			
		// Both options must be set, since the unbraced inner if is this one's body. At speed 20,
		// blur is 20*0.02 = 0.4 and field of view is 70 + 10 = 80; from speed 80 upward the field
		// of view stays at 110.
		if(GameManager.opt_motionblur && GameManager.opt_motionblurscale)
		if(cam == 1 || cam == 3 || cam == 4){
			gameObject.GetComponent<MotionBlur>().blurAmount = Mathf.Clamp(target.rigidbody.velocity.magnitude * 0.02f,0.2f,0.7f);
			Camera.main.fieldOfView = 70 + Mathf.Clamp(target.rigidbody.velocity.magnitude * 0.5f,0,40);
		}
			
		// Applies the chosen preset once; these match Start except that rigidbody mass here is 10
		// rather than 50.
		if(cam_change){
			if(cam == 1){
				targetHeight = 1;	
	            distance = 4;
	            height = 1.5f;
	            heightDamping = 10;
	            rotationDamping = 10;			
				turnFromInput = 25;
				
				gameObject.GetComponent<SphereCollider>().radius = 1;
				rigidbody.mass = 10;				
				cam_change = false;
			}
			
			if(cam == 2){
				targetHeight = 1.5f;
	            distance = 6;
	            height = 8;
	            heightDamping = 4;
	            rotationDamping = 4;	
				turnFromInput = 25;	
				
				gameObject.GetComponent<SphereCollider>().radius = 0.5f;
				rigidbody.mass = 10;		
				cam_change = false;	
			}
			
			if(cam == 3){
				gameObject.GetComponent<SphereCollider>().radius = 0;
				rigidbody.mass = 0.001f;	
				cam_change = false;	
			}
			
			if(cam == 4){
				gameObject.GetComponent<SphereCollider>().radius = 0;
				rigidbody.mass = 0.001f;	
				cam_change = false;	
			}
		}
			
		
		
		
		// Lerp with t = deltaTime moves hDiff that fraction toward 0 each frame, so 1 becomes
		// about 0.98 after one frame at 60 fps.
		if(hDiff > 0) hDiff = Mathf.Lerp(hDiff,0,Time.deltaTime);
		
		
		// After a teleport, snaps the camera to a fixed world offset behind and above the target,
		// then clears both flags so this runs once per teleport.
		if(GameManager.teleporting && GameManager.teleportingCam){
			transform.position = target.position;
			Vector3 teleportPos = transform.position;
			teleportPos.z -= 3.5f;
			teleportPos.y += 1.4f;
			transform.position = teleportPos;
			
			GameManager.teleporting = false;
			GameManager.teleportingCam = false;
		}
		
		if(cam < 3){
			Debug.DrawLine(transform.position, targetCam.position, Color.red);
			// In the chase views, a blocker whose name contains "evel" turns the collider into a
			// trigger so the camera can pass through it; any other blocker starts the two-second
			// revert if the collider is still a trigger.
			if (Physics.Linecast (transform.position, targetCam.position, out hit, mask)){
				if(hit.transform.name.IndexOf("evel") > -1) collider.isTrigger = true;
				
				else if(collider.isTrigger && !checkingTrigger) StartCoroutine(makemeaCollider());
			}
		}
		
		// lock rotation dampening on the insides of turns for drift purposes
		if(cam == 1 && GameManager.opt_camerarotdampening) rotationDamping = Mathf.Lerp(rotationDamping,Mathf.Abs(target.rigidbody.angularVelocity.magnitude),Time.deltaTime * 1);
		
		//lerp between cameras
		if(cam == 1){
			if(distance != 4)	Mathf.Lerp(distance,4,Time.deltaTime * 3);
			if(height != 1.5f + hDiff) Mathf.Lerp(height + hDiff,1.5f,Time.deltaTime * 3);
			
		}
		else if(cam == 2){
			if(distance != 6) Mathf.Lerp(distance,6,Time.deltaTime * 3);
			if(height != 8) Mathf.Lerp(height,8,Time.deltaTime * 3);
		}
		
		
		if(cam < 3){
		// Calculate the current rotation angles
		float wantedRotationAngle = 0;
        // A sleeping rigidbody leaves the wanted yaw at 0; full horizontal input then adds
        // turnFromInput degrees, e.g. 25.
        if (target && target.rigidbody.IsSleeping() == false) 
            wantedRotationAngle = Quaternion.LookRotation(target.rigidbody.velocity).eulerAngles.y;
		wantedRotationAngle += Input.GetAxisRaw("Horizontal") * turnFromInput;
		
		float wantedHeight = target.position.y + height;

		// LerpAngle below takes the short way across 0/360, and camPAN is added after the damping,
		// so mouse panning takes effect at once.
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		//adding some motion from mouse input
		currentRotationAngle += Input.GetAxisRaw("camPAN") * 15;
		
		//pitch 
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight + hDiff, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		
		var c = targetCam.position;
		// look is copied before targetHeight is added, so the camera aims at targetCam itself
		// while its base point sits targetHeight higher.
		var look = c;
		
		c.y += targetHeight;
		
		
		
		// Steps distance units back along the damped yaw; with yaw 0 and distance 4 the point lies
		// 4 units toward -z.
		c -= currentRotation * Vector3.forward * distance;
	
		transform.position = Vector3.Lerp(transform.position, c, Time.deltaTime * 6);
		
		//lerping height independantly more descreetely if neccesary
		var newh = currentHeight;
		
		// The eased y is replaced by currentHeight, so the 6-per-second position lerp above only
		// shapes x and z.
		Vector3 camPos = transform.position;
		camPos.y = newh;
		transform.position = camPos;
		
		
		// Always look at the target
		transform.LookAt(look);
		
		}
		else if(cam == 3){
			// Copies targetPOV's pose exactly, with no smoothing.
			transform.position = targetPOV.position;
			transform.rotation = targetPOV.rotation;
		}
		else if(cam == 4){
			// Closes about 12*deltaTime of the gap per frame, a fifth of it at 60 fps.
			transform.position = Vector3.Lerp(transform.position,targetLock.position, Time.deltaTime * 12);
			transform.LookAt(target);
		}
	}
	
	/// <summary>
	/// After two seconds the trigger is turned off whatever the camera then overlaps;
	/// checkingTrigger stops LateUpdate from stacking copies.
	/// </summary>
	public IEnumerator makemeaCollider(){

		checkingTrigger = true;
		yield return new WaitForSeconds(2);
		collider.isTrigger = false;
		checkingTrigger = false;
				yield break;
	}
	
	/// <summary>
	/// Each collision with an object whose name contains "evel" lifts the chase height one unit,
	/// which LateUpdate then eases back.
	/// </summary>
	public void OnCollisionEnter(Collision collision) {
		if(collision.collider.name.IndexOf("evel") > -1)  hDiff+=1;
    }
}
