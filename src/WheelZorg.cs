/*
 * Simulates a wheel with a downward raycast: each physics step, a ground hit makes the wheel apply
 * suspension, damping and forward and sideways friction forces to the root rigidbody at the
 * contact point, then places the "Graphic" child on the ground. Driven wheels pass their forward
 * friction to car.AddForceOnMotor, and undriven wheels add it to their own speed. Main, run from
 * Awake, must set parent, graphic and wheelCircumference before FixedUpdate uses them. Ground
 * contact also clears GameManager's jumping, resetting and mirroring flags and writes the shared
 * static wheeloff.
 */
using UnityEngine;

[System.Serializable]
public class WheelZorg : MonoBehaviour {
	
	public float mass = 1f;
	public float wheelRadius = 0f;
	public float suspensionRange = 0f;
	public float suspensionForce = 0f;
	public float suspensionDamp = 0f;
	public float compressionFrictionFactor = 0f;
	
	public float sidewaysFriction = 0f;
	public float sidewaysDamp = 0f;
	public float sidewaysSlipVelocity = 0f;
	public float sidewaysSlipForce = 0f;
	public float sidewaysSlipFriction = 0f;
	public float sidewaysStiffnessFactor = 0f;
	
	public float forwardFriction = 0f;
	public float forwardSlipVelocity = 0f;
	public float forwardSlipForce = 0f;
	public float forwardSlipFriction = 0f;
	public float forwardStiffnessFactor = 0f;
	
	public float frictionSmoothing = 1f;
	private RaycastHit hit;
	
	private Rigidbody parent;
	private Transform graphic;
	
	private float wheelCircumference = 0f;
	private float usedSideFriction = 0f;
	private float usedForwardFriction = 0f;
	private float sideSlip = 0f;
	private float forwardSlip = 0f;
	
	public Car car;
	public bool driven = false;
	public float speed = 0f;
	public bool brake = false;
	public bool skidbrake = false;
	/// <summary>
	/// Static, so every wheel shares it and the wheel that runs FixedUpdate last in a step decides
	/// its value.
	/// </summary>
	public static bool wheeloff = false;
	public void FixedUpdate () {
		if (GameManager.pausing == false && GameManager.can_start == true) {
		Vector3 downDir = transform.TransformDirection(Vector3.down);
		// The ray reaches suspensionRange + wheelRadius, and hits on objects under the same root
		// are ignored so the wheel does not touch its own car.
		if (Physics.Raycast (transform.position, downDir, out hit, suspensionRange + wheelRadius) && hit.collider.transform.root != transform.root) {
			if (hit.transform.name.IndexOf("Level") > -1 && GameManager.jumping)
				GameManager.jumping = false;
									
			if (hit.transform.name.IndexOf("Level") > -1 && GameManager.resetting)
				GameManager.resetting = false;
									
			if (hit.transform.name.IndexOf("Level") > -1 && GameManager.mirroring)
				GameManager.mirroring = false;
									
			Vector3 pointVelocity = parent.GetPointVelocity(hit.point);
			wheeloff = false;
			
			// overShoot becomes 1 - distance / maxLength, for example range 0.2, radius 0.3 and
			// distance 0.4 give 0.2, so suspension pushes up with 0.2 * suspensionForce.
			float overShoot = hit.distance / (suspensionRange + wheelRadius);
			overShoot = overShoot * -1 + 1;
			Vector3 suspension = -downDir * overShoot * suspensionForce;
			
			Vector3 suspensionDampVector = transform.InverseTransformDirection(pointVelocity);
			// Keeps only the local y velocity, so this damping acts against vertical motion alone.
			suspensionDampVector.z = suspensionDampVector.x = 0;
			suspensionDampVector = transform.TransformDirection(suspensionDampVector) * (suspensionDamp * -1);
			
			// Ground speed along the wheel minus the wheel's own speed, so friction only acts on
			// the difference.
			float forwardPointVelocity = transform.InverseTransformDirection(pointVelocity).z - speed;
			// Uses the slip from the previous step, and Mathf.Lerp clamps its t, so a slip of 1 or
			// more gives pure forwardSlipFriction.
			float friction = Mathf.Lerp(forwardFriction, forwardSlipFriction, forwardSlip * forwardSlip);
			friction = Mathf.Lerp(friction, friction * overShoot * 1, compressionFrictionFactor);
			// Exponential smoothing, with frictionSmoothing 0.1 and a 0.02 step the value moves
			// 20% toward the target each step.
			if (frictionSmoothing > 0) usedForwardFriction = Mathf.Lerp(usedForwardFriction, friction, Time.fixedDeltaTime / frictionSmoothing);
			else usedForwardFriction = friction;
			Vector3 forwardFrictionVector = transform.TransformDirection(new Vector3(0, 0, forwardPointVelocity * -1)) * usedForwardFriction;
			forwardSlip = Mathf.Lerp(forwardFrictionVector.magnitude / forwardSlipForce, forwardPointVelocity / forwardSlipVelocity, forwardStiffnessFactor);
			
			float sidePointVelocity = transform.InverseTransformDirection(pointVelocity).x;
			float sideFriction = Mathf.Lerp(sidewaysFriction, sidewaysSlipFriction, sideSlip * sideSlip);
			sideFriction = Mathf.Lerp(sideFriction, sideFriction * overShoot * 1, compressionFrictionFactor);
			if (frictionSmoothing > 0) usedSideFriction = Mathf.Lerp(usedSideFriction, sideFriction, Time.fixedDeltaTime / frictionSmoothing);
			else usedSideFriction = sideFriction;
			
			Vector3 sideFrictionVector = transform.TransformDirection(new Vector3(sidePointVelocity * -1, 0, 0)) * usedSideFriction;
			sideSlip = Mathf.Lerp(sideFrictionVector.magnitude / sidewaysSlipForce, sidePointVelocity / sidewaysSlipVelocity, sidewaysStiffnessFactor);
			
			Vector3 sideDampVector = transform.InverseTransformDirection(pointVelocity);
			sideDampVector.z = sideDampVector.y = 0;
			sideDampVector = transform.TransformDirection(sideDampVector) * (sidewaysDamp * -1);
			
			// Only the forward friction is scaled by GameManager.nitro.
			parent.AddForceAtPosition(suspension + suspensionDampVector + (forwardFrictionVector * GameManager.nitro) + sideFrictionVector + sideDampVector, hit.point);
			if (driven) car.AddForceOnMotor(forwardPointVelocity * usedForwardFriction * Time.fixedDeltaTime);
			else speed += forwardPointVelocity;
			// Puts the wheel centre wheelRadius above the hit point.
			graphic.position = transform.position + (downDir * (hit.distance - wheelRadius));
		}
		else {
			graphic.position = transform.position + (downDir * suspensionRange);
			wheeloff = true;
		}
		
		// Degrees per step are 360 * revolutions per second * step, and this also runs in the air,
		// so the wheel keeps spinning at its last speed.
		graphic.transform.Rotate(360 * (speed / wheelCircumference) * Time.fixedDeltaTime,0,0);
		}
	}
	
	public void Awake () {
		Main();
	}
	
	/// <summary>
	/// FixedUpdate relies on parent, graphic and wheelCircumference set here.
	/// </summary>
	public void Main () {
		parent = transform.root.rigidbody;
		graphic = transform.FindChild("Graphic");
		// 2 * pi * radius.
		wheelCircumference = wheelRadius * 3.1415926535897932383279502884197f * 2;
	}
}
