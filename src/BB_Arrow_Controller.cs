using UnityEngine;
using System;
//We want to serialize parts of this class to the inspector, so do not remove!
[Serializable]
public class BB_Arrow_Controller : MonoBehaviour {
	public void Start () {
		// Arrows stay active and faint, at alpha 0.1, only in "1to21" mode; otherwise they are
		// hidden with alpha reset to 1.
		if (GameManager.gameMode=="1to21"){
			gameObject.active=true;
			Color arrowColor=renderer.material.color;
			arrowColor.a=0.1f;
			renderer.material.color=arrowColor;
		} else {
			gameObject.active=false;
			Color arrowColor=renderer.material.color;
			arrowColor.a=1.0f;
			renderer.material.color=arrowColor;
		}
	}
}
