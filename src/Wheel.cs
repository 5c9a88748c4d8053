/*
 * Simulates one raycast wheel in FixedUpdate: a ray cast down from the mount finds the ground, and
 * the compression, slip and friction derived from it are summed into one force on the root
 * rigidbody at the contact point. Friction values and slip carry over between steps, each step
 * easing friction toward a target that leans on the previous slip. Driven wheels report their
 * forward reaction to car.AddForceOnMotor. Awake calls Main so the rigidbody, the Graphic child
 * and the circumference are cached before any physics step.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class Wheel : MonoBehaviour {
	
	/// <summary>
	/// The ray sees only colliders on layers 16 and 17.
	/// </summary>
	public LayerMask mask = (1 << 16) | (1 << 17);
	public bool doWheelie = true;
	public bool frontWheel =  false;
	public string hitname = "";public float mass = 1;


	public float wheelRadius = 0;
	public float suspensionRange = 0;
	public float suspensionForce = 0;
	public float suspensionDamp = 0;
	public float compressionFrictionFactor = 0;
	
	public float sidewaysFriction = 0;
	public float sidewaysDamp = 0;
	public float sidewaysSlipVelocity = 0;
	public float sidewaysSlipForce = 0;
	public float sidewaysSlipFriction = 0;
	public float sidewaysStiffnessFactor = 0;
	
	public float forwardFriction = 0;
	public float forwardSlipVelocity = 0;
	public float forwardSlipForce = 0;
	public float forwardSlipFriction = 0;
	public float forwardStiffnessFactor = 0;
	
	public float frictionSmoothing = 1;
	
	RaycastHit hit;
	Rigidbody parent;
	Transform graphic;
	/// <summary>
	/// Set once in Main from wheelRadius; later radius changes do not update it.
	/// </summary>
	float wheelCircumference = 0;

	float usedSideFriction = 0;
	float usedForwardFriction = 0;
	float sideSlip = 0;
	float forwardSlip = 0;
	
	public bool wheeloff = false;

	public Car car;
	public bool driven = false;
	
	public float speed = 0;
	
	/// <summary>
	/// Last GameManager.Wheelie count seen, so each increase fires one particle burst.
	/// </summary>
	int oldWheelie = 0;
	
	
	public void FixedUpdate () {
	
		if(!GameManager.pausing && GameManager.can_start){
		
			Vector3 forcedir = transform.TransformDirection(Vector3.down);	
			var rayStart = transform.position;
			
			Debug.DrawRay(transform.position, forcedir * (suspensionRange + wheelRadius), Color.green);
			// Hits on colliders under this wheel's own root are ignored, so the car's body never
			// counts as ground.
			if (Physics.Raycast(transform.position, forcedir, out hit, suspensionRange + wheelRadius, mask.value) && hit.collider.transform.root != transform.root){
				

				if(hit.transform.name.IndexOf("Level") > -1 && GameManager.jumping) GameManager.jumping = false;
				if(hit.transform.name.IndexOf("Level") > -1 && GameManager.resetting) GameManager.resetting = false;
				if(hit.transform.name.IndexOf("Level") > -1 && GameManager.mirroring) GameManager.mirroring = false;
				
				wheeloff = false;
				Vector3 hitpointVelocity = parent.GetPointVelocity (hit.point);
			
				// Inside FixedUpdate, Time.deltaTime is the fixed step, so with frictionSmoothing
				// 1, friction moves one step's fraction toward its target.
				float friction_factor = Time.deltaTime / frictionSmoothing;
			
				float distance = 0;
			
				// Compression from 0 at full reach to 1 at the mount: with suspensionRange +
				// wheelRadius = 1 and a hit at 0.25, distance becomes 0.75 and the spring pushes
				// with 0.75 * suspensionForce.
				distance = hit.distance / (suspensionRange + wheelRadius);
				distance = distance * -1 + 1;
			
				//suspension
				Vector3 springForce = (-forcedir) * (distance * suspensionForce);
			
				Vector3 localVelocity = transform.InverseTransformDirection (hitpointVelocity);
				localVelocity.z = 0;
				localVelocity.x = 0;
			
				Vector3 springDampForce = transform.TransformDirection(localVelocity) * (suspensionDamp * -1);
			
				//acceleration
				float forwardVel = transform.InverseTransformDirection(hitpointVelocity).z - speed;
			
				// Lerp clamps t, so once forwardSlip squared reaches 1 the target is
				// forwardSlipFriction; compressionFrictionFactor then blends toward that value
				// scaled by compression.
				float targetForwardFriction = Mathf.Lerp(forwardFriction, forwardSlipFriction, forwardSlip * forwardSlip);
				targetForwardFriction = Mathf.Lerp(targetForwardFriction, targetForwardFriction * distance * 1, compressionFrictionFactor);
				usedForwardFriction = Mathf.Lerp(usedForwardFriction, targetForwardFriction, friction_factor);
			
				Vector3 localForwardVelocity = transform.TransformDirection(new Vector3(0,0,forwardVel * -1));
			
				var forwardAcceleration = localForwardVelocity * usedForwardFriction;
			
				// Blends the force ratio and the velocity ratio by forwardStiffnessFactor; the
				// result sets the next step's friction target.
				forwardSlip = Mathf.Lerp(forwardAcceleration.magnitude / forwardSlipForce, forwardVel / forwardSlipVelocity, forwardStiffnessFactor);
				//sidestep
			
				float sidestepVelocity = transform.InverseTransformDirection(hitpointVelocity).x;
				float targetSideFriction = Mathf.Lerp(sidewaysFriction, sidewaysSlipFriction, sideSlip * sideSlip);
				targetSideFriction = Mathf.Lerp(targetSideFriction, targetSideFriction * distance * 1, compressionFrictionFactor);
				usedSideFriction = Mathf.Lerp(usedSideFriction, targetSideFriction, friction_factor);
			
				Vector3 localSidestepVelocity = transform.TransformDirection(new Vector3(sidestepVelocity * -1, 0, 0));
			
				var sidestepAcceleration = localSidestepVelocity * usedSideFriction;
			
				sideSlip = Mathf.Lerp(sidestepAcceleration.magnitude / sidewaysSlipForce, sidestepVelocity / sidewaysSlipVelocity, sidewaysStiffnessFactor);
			
				// localVelocity still holds only its local y part, so dampForce acts along the
				// suspension axis, scaled by sidewaysDamp.
				localVelocity = transform.TransformDirection(localVelocity);
				var dampForce = localVelocity * (sidewaysDamp * -1);
			
				// GameManager.nitro scales only the forward share of the total force.
				parent.AddForceAtPosition(springForce + springDampForce + (forwardAcceleration*GameManager.nitro) + sidestepAcceleration + dampForce, hit.point);
			
				
			
				if(driven){
					car.AddForceOnMotor(forwardVel * usedForwardFriction * Time.deltaTime);
				}
			
				// The graphic sits at the hit point raised by the radius; in the air it hangs at
				// full suspensionRange.
				graphic.position = transform.position + (forcedir * (hit.distance - wheelRadius));
			
			}
			else{
				graphic.position = transform.position + (forcedir * (suspensionRange));
				wheeloff = true;
			}
			
			// Turns 360 * speed / circumference degrees per second; radius 0.5 gives about 3.14,
			// so speed 3.14 is one turn a second.
			graphic.transform.Rotate(360 * (speed / wheelCircumference) * Time.deltaTime, 0, 0);
			
			if(GameManager.Wheelie > oldWheelie && doWheelie){
				oldWheelie = GameManager.Wheelie;
				StartCoroutine(wheelieParticles());
			}
		}
	}
	
	public IEnumerator wheelieParticles(){
		// Emission starts only when opt_carfx is set, but it is switched off after 0.4 s either
		// way.
		if(GameManager.opt_carfx) graphic.Find("CarPartiles_Wheels").particleEmitter.emit = true;
		yield return new WaitForSeconds(0.4f);
		graphic.Find("CarPartiles_Wheels").particleEmitter.emit = false;
		
	}
	
	public void Awake () {
		Main();
	}
	
	// Use this for initialization
	public void Main () {
		parent = transform.root.rigidbody;
		graphic = transform.FindChild("Graphic");
		wheelCircumference = wheelRadius * Mathf.PI * 2;
	}
	
}
