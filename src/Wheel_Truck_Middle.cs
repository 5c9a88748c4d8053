/*
 * Each frame, copies another wheel's graphic position and rotation onto this object's "Graphic"
 * child, shifted 0.05 in local z. A rise in GameManager.Wheelie turns on the wheel particle
 * emitter for 0.4 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Wheel_Truck_Middle : MonoBehaviour {
	
	public Transform wheel_to_match;
	private Transform graphic;
	/// <summary>
	/// Last Wheelie count seen, so only an increase starts the particles.
	/// </summary>
	private int oldWheelie = 0;
	
	// Update is called once per frame
	public void Update () {
		graphic.localPosition = wheel_to_match.transform.localPosition;
		
		Vector3 vec3 = graphic.localPosition;
		vec3.z = wheel_to_match.transform.localPosition.z + 0.05f;
		graphic.localPosition = vec3;
		graphic.transform.rotation = wheel_to_match.transform.rotation;
		if (GameManager.Wheelie > oldWheelie) {
			oldWheelie = GameManager.Wheelie;
			StartCoroutine(wheelieParticles());
		}
	}
	
	public IEnumerator wheelieParticles () {
		graphic.Find("CarPartiles_Wheels").particleEmitter.emit = true;
		yield return new WaitForSeconds(0.4f);
		graphic.Find("CarPartiles_Wheels").particleEmitter.emit = false;
	}
	
	public void Awake () {
		Main();
	}
	
	public void Main () {
		graphic = transform.FindChild("Graphic");
	}
}
