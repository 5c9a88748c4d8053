/*
 * Destroys its own GameObject once the emitter has gone above 150 live particles and later dropped
 * below 10.
 */
using UnityEngine;

[System.Serializable]
public class bonus_particles_teleport : MonoBehaviour {
	/// <summary>
	/// Stops the object being destroyed before emission has built up.
	/// </summary>
	private bool done = false;
	public void Update () {
		if (transform.particleEmitter.particleCount > 150) {
			done = true;
		}
		if (transform.particleEmitter.particleCount < 10 && done) {
			Destroy(transform.gameObject);
		}
	}
	
	public void Main () {
		
	}
}
