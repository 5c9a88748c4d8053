using UnityEngine;
using System.Collections;

[System.Serializable]
public class audioAdjuster : MonoBehaviour {
	// Use this for initialization
	public void Start () {
		StartCoroutine(VolToggle());
	}
	
	/// <summary>
	/// Polls once per frame for good.
	/// </summary>
	public IEnumerator VolToggle () {
		while (true) {
			if (Input.GetButtonUp("ToggleSound")) {
				// Any volume above zero mutes, and unmuting always sets it to full volume.
				if (AudioListener.volume > 0) {
					AudioListener.volume = 0;
				}
				else {
					AudioListener.volume = 1;
				}
			}
			yield return null;
		}
	}
	
	public void Main () {
		
	}
}
