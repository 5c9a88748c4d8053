/*
 * On start, shows or hides the fps meter from the saved option, turns on only the HUD group that
 * matches GameManager.gameMode and hides the power-up icons, then runs DisplayScore forever. That
 * loop reveals each power-up icon once its GameManager flag turns on, toggles and saves the fps
 * display on F, and while not paused rewrites the zero-padded HUD texts about once a second. All
 * values shown are read from static GameManager fields.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Scoring : MonoBehaviour {
	
	// GUIText objects
	public GUIText rotScore;
	public GUIText bonScore;
	public GUIText bon100;
	public GUIText bon500;
	public GUIText bon5000;
	public GUIText bubbleScore;
	public GUIText ht;
	public GUIText ht_A;
	public GUIText ht_I;
	public GUIText sspin;
	public GUIText wheelies;
	public GUIText gui_bonus_bonuses;
	public GUIText gui_speedscore;
	public GUIText gui_speedo;
	public GUIText tports_left;
	
	public GameObject gui_fps;
	public GameObject gui_mirror;
	public GameObject gui_superjump;
	public GameObject gui_teleport;
	public GameObject gui_gravity;
	public GameObject gui_nitro;
	
	public GameObject gui_bubbleBonus;
	public GameObject gui_trick;
	public GameObject gui_bonus;
	public GameObject gui_speed;
	
 	public void Start () {
		// The fps_meter object is looked up by name each time, and its text is toggled together
		// with the gui_fps texture.
		if(GameManager.opt_fps == false){
			gui_fps.guiTexture.enabled = false;
			(GameObject.Find("fps_meter").guiText as GUIText).enabled = false;
		} else {
			gui_fps.guiTexture.enabled = true;
			(GameObject.Find("fps_meter").guiText as GUIText).enabled = true;
		}
		// Each mode group is set on or off explicitly, so a matching mode string shows exactly one
		// of these four groups and any other string shows none.
		if(GameManager.gameMode == "1to21"){
			gui_bubbleBonus.SetActiveRecursively(true);
		} else {
			gui_bubbleBonus.SetActiveRecursively(false);
		}
		if(GameManager.gameMode == "Trick"){
			gui_trick.SetActiveRecursively(true);
		} else {
			gui_trick.SetActiveRecursively(false);
		}
		if(GameManager.gameMode == "bonus"){
			gui_bonus.SetActiveRecursively(true);
		} else {
			gui_bonus.SetActiveRecursively(false);
		}
		if(GameManager.gameMode == "speed"){
			gui_speed.SetActiveRecursively(true);
		} else {
			gui_speed.SetActiveRecursively(false);
		}
		gui_mirror.active = false;
		gui_superjump.active = false;
		gui_gravity.active = false;
		gui_teleport.SetActiveRecursively(false);
		StartCoroutine(DisplayScore ());
	}
	
	public IEnumerator DisplayScore() {
		while (true) {
			// Each check fires only while the icon is still inactive, so it acts once; nothing in
			// this loop hides an icon again when its flag turns off.
			if (GameManager.teleportEnabled == true && gui_teleport.active == false) {
				gui_teleport.SetActiveRecursively(true);	
				tports_left.text = GameManager.teleports.ToString();
			}
			if (GameManager.mirrorEnabled == true && gui_mirror.active == false) {
				gui_mirror.active = true;	
			}
			if (GameManager.superjumpEnabled == true && gui_superjump.active == false) {
				gui_superjump.active = true;	
			}
			if (GameManager.gravityEnabled == true && gui_gravity.active == false) {
				gui_gravity.active = true;	
			}
			if (GameManager.nitroEnabled == true && gui_nitro.active == false) {
				gui_nitro.active = true;	
			}
			if (Input.GetKeyDown("f")) {
				if(GameManager.opt_fps == true){
					gui_fps.guiTexture.enabled = false;
					(GameObject.Find("fps_meter").guiText as GUIText).enabled = false;
					GameManager.opt_fps = false;
				} else {
					gui_fps.guiTexture.enabled = true;
					(GameObject.Find("fps_meter").guiText as GUIText).enabled = true;
					GameManager.opt_fps = true;
				}
				// Stored as 1 or 0 so the choice persists between runs.
				PlayerPrefs.SetInt("opt_fps", (GameManager.opt_fps == false ? 0 : 1));
			}
			if (GameManager.pausing == false) {
			// HUD stuff
				rotScore.text = GameManager.rotScore.ToString().PadLeft(8, "0"[0]);
				bonScore.text = GameManager.bonScore.ToString().PadLeft(8, "0"[0]);
				if(GameManager.opt_gamebonus == true){
					bon100.text = GameManager.bon100.ToString().PadLeft(2, "0"[0]);
					bon500.text = GameManager.bon500.ToString().PadLeft(2, "0"[0]);
					bon5000.text = GameManager.bon5000.ToString().PadLeft(2, "0"[0]);
				}
				ht.text = GameManager.hangTime.ToString().PadLeft(2, "0"[0]);
				ht_A.text = GameManager.hangTimeA.ToString().PadLeft(2, "0"[0]);
				ht_I.text = GameManager.hangTimeI.ToString().PadLeft(2, "0"[0]);
				sspin.text = GameManager.superSpin.ToString().PadLeft(2, "0"[0]);
				wheelies.text = GameManager.Wheelie.ToString().PadLeft(2, "0"[0]);
				if(GameManager.teleportEnabled == true){
					tports_left.text = GameManager.teleports.ToString().PadLeft(2, "0"[0]);
				}
				if(GameManager.gameMode == "1to21"){
					if(GameManager.bubbleScore < 0){
						// Padding is applied to the absolute value so the minus sign leads: -42
						// shows as -00042 rather than 000-42.
						bubbleScore.text = "-"+Mathf.Abs(GameManager.bubbleScore).ToString().PadLeft(5, "0"[0]);
					} else {
						bubbleScore.text = GameManager.bubbleScore.ToString().PadLeft(5, "0"[0]);
					}
				}
				if(GameManager.gameMode == "bonus"){
					gui_bonus_bonuses.text = GameManager.num_bonuses.ToString().PadLeft(2, "0"[0]);
				}
				if(GameManager.gameMode == "speed"){
					// RPM is truncated to an int before padding, so 87.9 shows as 087.
					gui_speedo.text = ((int)GameManager.speedoRPM).ToString().PadLeft(3, "0"[0]);
					gui_speedscore.text = GameManager.speedScore.ToString().PadLeft(6, "0"[0]);
				}
				// A press of F ends the one-second wait early, so the toggle above sees it.
				float refresh = Time.time + 1;
				do yield return 0; while (Time.time < refresh && !Input.GetKeyDown("f"));
			} else {
				// While paused the texts stay frozen, but the loop still checks icons and the F
				// key every frame.
				yield return 0;	
			}
		}
	}
	
	public void Main() {}
}
