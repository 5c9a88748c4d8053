using UnityEngine;
using System.Collections;

/// <summary>
/// Version label on the title screen. options fades it out while the options panel opens and
/// back in afterwards.
/// </summary>
[System.Serializable]
public class versionGUI : MonoBehaviour {
	
	public GUISkin mySkin;
	private float alpha = 1;
	
	public IEnumerator doFader (string dir) {
		if (dir == "IN") {
			alpha = 0;
			while (alpha < 1) {
				alpha += Time.deltaTime * 2;
				yield return null;
			}
			alpha = 1;
		}
		else if (dir == "OUT") {
			alpha = 1;
			while (alpha > 0) {
				alpha -= Time.deltaTime * 2;
				yield return null;
			}
			alpha = 0;
		}
	}
	
	public void OnGUI () {
		GUI.skin = mySkin;
		Color guiColor = GUI.color;
		guiColor.a = alpha;
		GUI.color = guiColor;
		if (alpha > 0)
			GUI.Label(new Rect(Screen.width - 110, Screen.height - 30, 100, 24), "v" + GameManager.version);
	}
}
