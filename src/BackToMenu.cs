/*
 * Fades a full-screen black box out when the scene starts and, on mouse release over this object,
 * fades it back in and then loads the title scene. Both coroutines drive the shared fader value,
 * which OnGUI uses as the box's alpha.
 */
using UnityEngine;
using System.Collections;
//We want to serialize parts of this class to the inspector, so do not remove!
[System.Serializable]
public class BackToMenu : MonoBehaviour {
	public GUISkin mySkin;
	
	private float fader=1.0f;	
	
	public void Start(){
		StartCoroutine(doFader("IN"));
	}
	

	public IEnumerator doFader(string dir){
		if (dir=="IN"){
			fader=1.0f;
			while (fader>0.0f){
				// At two units per second, each fade takes about half a second.
				fader-=Time.deltaTime*2;
				yield return null;
			}
		} else if (dir=="OUT"){
			fader=0.0f;
			while (fader<1.0f){
				fader+=Time.deltaTime*2;
				yield return null;
			}
			Application.LoadLevel("_title");
		}
	}
	
	public void OnGUI(){
		GUI.skin=mySkin;
		
		if (fader>0.0f){
			Color guiColor=GUI.color;
			guiColor.a =fader;
			GUI.color=guiColor;
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),"", "black");
		}
	}
	
	public void OnMouseUp(){
		StartCoroutine(doFader("OUT"));
	}


}
