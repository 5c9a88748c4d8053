/*
 * Models one raycast wheel of a trike: a ray cast down finds the ground, compression gives a
 * damped spring force, and forward and sideways slip feed friction values that ease toward their
 * targets between steps. All parts are summed and applied at the contact point on the root
 * rigidbody. Driven wheels pass their forward reaction to car.AddForceOnMotor. Awake calls Main to
 * cache the rigidbody, the Graphic child and the circumference that the physics step needs.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

/// <summary>
/// Trike raycast wheel run from FixedUpdate and stepped by Time.fixedDeltaTime. Undriven wheels
/// take their spin speed from the ground.
/// </summary>
[System.Serializable]
public class WheelTrike : MonoBehaviour {
	
	/// <summary>
	/// The ray sees only colliders on layers 16 and 17.
	/// </summary>
	public LayerMask mask = (1 << 16) | (1 << 17);

	public float mass = 1;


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
	float wheelCircumference = 0;

	float usedSideFriction = 0;
	float usedForwardFriction = 0;
	float sideSlip = 0;
	float forwardSlip = 0;
	
	public bool wheeloff = false;

	public CarTrike car;
	public bool driven = false;
	
	public float speed = 0;
	
	public bool brake = false;
	public bool skidbrake = false;
	
	int oldWheelie = 0;
	
	
	// FixedUpdate is called once per physics step
	public void FixedUpdate () {
	
		if(!GameManager.pausing && GameManager.can_start){
			
			Vector3 forcedir = transform.TransformDirection(Vector3.down);	

			if (Physics.Raycast(transform.position, forcedir, out hit, suspensionRange + wheelRadius, mask.value) && hit.collider.transform.root != transform.root){
				
				// Touching an object whose name contains "Level" clears the jumping, resetting and
				// mirroring flags.
				if(hit.transform.name.IndexOf("Level") > -1 && GameManager.jumping) GameManager.jumping = false;
				if(hit.transform.name.IndexOf("Level") > -1 && GameManager.resetting) GameManager.resetting = false;
				if(hit.transform.name.IndexOf("Level") > -1 && GameManager.mirroring) GameManager.mirroring = false;
				
				Vector3 hitpointVelocity = parent.GetPointVelocity (hit.point);
			
			
				//suspension
				wheeloff = false;
				// With suspensionRange + wheelRadius = 0.8 and a hit at 0.6, the ratio is 0.75,
				// giving compression 0.25 and a spring force of 0.25 * suspensionForce.
				float distance = hit.distance / (suspensionRange + wheelRadius);
				distance = distance * -1 + 1;
				Vector3 springForce = (-forcedir) * (distance * suspensionForce);
			
				Vector3 localVelocity = transform.InverseTransformDirection (hitpointVelocity);
				localVelocity.z = 0;
				localVelocity.x = 0;
			
				Vector3 springDampForce = transform.TransformDirection(localVelocity) * (suspensionDamp * -1);
			
				//acceleration
				float forwardVel = transform.InverseTransformDirection(hitpointVelocity).z - speed;
			
				float targetForwardFriction = Mathf.Lerp(forwardFriction, forwardSlipFriction, forwardSlip * forwardSlip);
				targetForwardFriction = Mathf.Lerp(targetForwardFriction, targetForwardFriction * distance * 1, compressionFrictionFactor);
				// Zero or negative smoothing uses the target at once; otherwise, with 0.02 s steps
				// and smoothing 0.1, friction covers a fifth of the gap each step.
				if(frictionSmoothing > 0) usedForwardFriction = Mathf.Lerp(usedForwardFriction, targetForwardFriction, Time.fixedDeltaTime / frictionSmoothing);
				else usedForwardFriction = targetForwardFriction; 
			
				Vector3 localForwardVelocity = transform.TransformDirection(new Vector3(0,0,forwardVel * -1));
			
				var forwardAcceleration = localForwardVelocity * usedForwardFriction;
			
				// Slip blends the force ratio and the velocity ratio by forwardStiffnessFactor and
				// steers the next step's friction target.
				forwardSlip = Mathf.Lerp(forwardAcceleration.magnitude / forwardSlipForce, forwardVel / forwardSlipVelocity, forwardStiffnessFactor);
				
				
				//sidestep
				float sidestepVelocity = transform.InverseTransformDirection(hitpointVelocity).x;
				float targetSideFriction = Mathf.Lerp(sidewaysFriction, sidewaysSlipFriction, sideSlip * sideSlip);
				targetSideFriction = Mathf.Lerp(targetSideFriction, targetSideFriction * distance * 1, compressionFrictionFactor);
				if(frictionSmoothing > 0) usedSideFriction = Mathf.Lerp(usedSideFriction, targetSideFriction,  Time.fixedDeltaTime / frictionSmoothing);
				else usedSideFriction = targetSideFriction; 
			
				Vector3 localSidestepVelocity = transform.TransformDirection(new Vector3(sidestepVelocity * -1, 0, 0));
			
				var sidestepAcceleration = localSidestepVelocity * usedSideFriction;
			
				sideSlip = Mathf.Lerp(sidestepAcceleration.magnitude / sidewaysSlipForce, sidestepVelocity / sidewaysSlipVelocity, sidewaysStiffnessFactor);
				
				// Rebuilt from the full contact velocity, keeping only local x, so dampForce
				// opposes sideways sliding.
				localVelocity = transform.InverseTransformDirection(hitpointVelocity);
				localVelocity.z = 0;
				localVelocity.y = 0;
				var dampForce = transform.TransformDirection(localVelocity) * (sidewaysDamp * -1);
				
				// GameManager.nitro scales only the forward share of the total force.
				parent.AddForceAtPosition(springForce + springDampForce + (forwardAcceleration*GameManager.nitro) + sidestepAcceleration + dampForce, hit.point);
				
				if(driven){
					car.AddForceOnMotor(forwardVel * usedForwardFriction * Time.fixedDeltaTime);
				}
				else{
					// forwardVel is ground speed minus speed, so adding it sets speed to the
					// ground's forward speed: ground 10 and speed 4 give forwardVel 6, and speed
					// becomes 10.
					speed += forwardVel;
				}
				
				// The graphic sits at the hit point raised by the radius; in the air it hangs at
				// full suspensionRange.
				graphic.position = transform.position + (forcedir * (hit.distance - wheelRadius));
			
			}
			else{
				graphic.position = transform.position + (forcedir * (suspensionRange));
				wheeloff = true;
			
			}
			
			// Turns 360 * speed / circumference degrees per second of fixed time.
			graphic.transform.Rotate(360 * (speed / wheelCircumference) * Time.fixedDeltaTime, 0, 0);
			
			// Every rise in GameManager.Wheelie fires one 0.4 s burst, with no option check.
			if(GameManager.Wheelie > oldWheelie){
				oldWheelie = GameManager.Wheelie;
				StartCoroutine(wheelieParticles());
			}
		}
	}
	
	public IEnumerator wheelieParticles(){
		graphic.Find("CarPartiles_Wheels").particleEmitter.emit = true;
		yield return new WaitForSeconds(0.4f);
		graphic.Find("CarPartiles_Wheels").particleEmitter.emit = false;
		
	}
	
	public void Awake () {
		Main();
	}
	
	// Use this for initialization
	public void Main () {
		// Called from Awake, so these are cached before the first FixedUpdate; the circumference
		// stays tied to wheelRadius as it was then.
		parent = transform.root.rigidbody;
		graphic = transform.FindChild("Graphic");
		wheelCircumference = wheelRadius * Mathf.PI * 2;
	}
}
