/*
 * Spins its object about local Z at 50 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class SpinKey : MonoBehaviour {

	public void Update () {
		transform.Rotate (Vector3.forward * Time.deltaTime*50);
	}

	public void Main() {}
}
