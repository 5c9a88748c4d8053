using UnityEngine;

/// <summary>
/// Level start: nothing drives until GameManager.countdowntogo seconds of game time have passed,
/// then can_start is set. It also sets how many bonuses bonus mode asks for.
/// </summary>
[System.Serializable]
public class gameStatus : MonoBehaviour {
	
	private float countdown = 0;
	
	public void Awake () {
		GameManager.can_start = false;
	}
	
	public void Start () {
		countdown = GameManager.countdowntogo;
		// 80%, rounded up, of the level's green, yellow and pink bonuses, named as Car counts them.
		int found = 0;
		foreach (Collider c in FindObjectsOfType(typeof(Collider)))
			if (c.name.IndexOf("bonus") > -1 && (c.name.IndexOf("100p") > -1 || c.name.IndexOf("500p") > -1 || c.name.IndexOf("5000p") > -1))
				found++;
		GameManager.num_bonuses = (found * 4 + 4) / 5;
	}
	
	public void Update () {
		if (!GameManager.can_start) {
			countdown -= Time.deltaTime;
			if (countdown <= 0)
				GameManager.can_start = true;
		}
	}
}
