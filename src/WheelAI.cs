/*
 * Logs the name of each collider this object hits, with the time.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class WheelAI : MonoBehaviour {
	
	
	public void OnCollisionEnter(Collision collision){
		Debug.Log("wheel hit: " + collision.collider.name + "   "+ Time.time);
	}
	
	public void Main() {
	}
}
