/*
 * Shows a screen with two buttons: one fades to black and then loads "_title", and the other opens
 * a web page. doFader moves fader between 0 and 1, and OnGUI draws a black box with that alpha
 * over everything.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class demo : MonoBehaviour {
	
	public GUISkin mySkin;
	private float fader = 1;
	public void Start () {
		StartCoroutine(doFader("IN"));
	}
	
	public IEnumerator doFader (string dir) {
		if (dir == "IN") {
			fader = 1;
			while (fader > 0) {
				// Losing 2 per second, the fade takes about half a second.
				fader -= Time.deltaTime * 2;
				yield return null;
			}
		}
		else if (dir == "OUT") {
			fader = 0;
			while (fader < 1) {
				fader += Time.deltaTime * 2;
				yield return null;
			}
			Application.LoadLevel("_title");
		}
	}
	
	public void OnGUI () {
		GUI.skin = mySkin;
		if (GUI.Button(new Rect(Screen.width / 2 - 240, Screen.height - 60, 170, 30), "Just play the Demo", "SM_BUTTON")) {
			StartCoroutine(doFader("OUT"));
		}
		
		if (GUI.Button(new Rect(Screen.width / 2 - 55, Screen.height - 60, 300, 30), "This game rock's!  Where can I buy it?", "SM_BUTTON")) {
			Application.OpenURL("http://games.studio.example/stuntmania.aspx");
		}
		// Drawn after the buttons so the black box covers them while it fades.
		if (fader > 0) {
			Color guiColor = GUI.color;
			guiColor.a = fader;
			GUI.color = guiColor;
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "", "black");
		}
	}
	
	public void Main () {
	}
}
