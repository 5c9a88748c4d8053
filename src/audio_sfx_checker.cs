using UnityEngine;

[System.Serializable]
public class audio_sfx_checker : MonoBehaviour {
	public void Awake () {
		// Without an AudioSource neither branch runs.
		if (audio && GameManager.instance.can_sfx()) {
			if (!audio.isPlaying) {
				audio.Play();
			}
		}
		else if (audio && audio.isPlaying) {
			audio.Stop();
		}
	}
	
	public void Main () {
	}
}
