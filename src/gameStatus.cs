using UnityEngine;

/// <summary>
/// Level start countdown: nothing drives until GameManager.countdowntogo seconds of game time
/// have passed, then can_start is set.
/// </summary>
[System.Serializable]
public class gameStatus : MonoBehaviour {
	
	private float countdown = 0;
	
	public void Start () {
		GameManager.can_start = false;
		countdown = GameManager.countdowntogo;
	}
	
	public void Update () {
		if (!GameManager.can_start) {
			countdown -= Time.deltaTime;
			if (countdown <= 0)
				GameManager.can_start = true;
		}
	}
}
