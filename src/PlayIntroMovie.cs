/*
 * Plays an intro movie with its audio, then shows two buttons: one fades to black and loads the
 * setup scene, and the other opens a web page. The buttons appear once the audio has ended and
 * levelLoadDelay has passed, or earlier when a mouse button, Enter, Return or Escape is held. On
 * the Windows player those keys are ignored for the first two seconds. Setting countdown to 1
 * shows the buttons and starts a five-second timer, during which the play button stays disabled.
 */
using UnityEngine;
using System.Collections;
//We want to serialize parts of this class to the inspector, so do not remove!
[System.Serializable]
[RequireComponent (typeof(GUITexture))]
[RequireComponent (typeof(AudioSource))]
public class PlayIntroMovie : MonoBehaviour {
	public float levelLoadDelay;
	public GUITexture demo;
	
	//for the demo exit game countdown
	public int countdown=0;
	private bool canSkip=false;
	private float timer=0.0f;
	
	public GUISkin mySkin;
	
	private float fader=0.0f;
	
	public void Start () {
		((MovieTexture)guiTexture.texture).Play();
		audio.Play();
		
		StartCoroutine(WaitForAudioToFinish());
		
		if (Application.platform==RuntimePlatform.WindowsPlayer) Invoke("StupidPCWait",2f);
		else canSkip=true;
	}

	
	public IEnumerator doFader(string dir){
		if (dir=="IN"){
			fader=1.0f;
			while (fader>0.0f){
				fader-=Time.deltaTime*2;
				yield return null;
			}
		} else if (dir=="OUT"){
			fader=0.0f;
			while (fader<1.0f){
				fader+=Time.deltaTime*2;
				yield return null;
			}
			Application.LoadLevel("_Setup");
		}
	}
	
	public void Update(){
		//can skip with ESC or click
		if (canSkip){
			if (Input.GetKey("mouse 0")){
				countdown=1;
				demo.gameObject.active=true;
				audio.Stop();
			}
			
			if (Input.GetKey("enter")){
				countdown=1;
				demo.gameObject.active=true;
				audio.Stop();
			}
		
			if (Input.GetKey("return")){
				countdown=1;
				demo.gameObject.active=true;
				audio.Stop();
			}
		
			if (Input.GetKey("escape")){
				countdown=1;
				demo.gameObject.active=true;
				audio.Stop();
			}
		}
		
		// The timer stops at 5, the value OnGUI checks before enabling the play button.
		if (countdown>0 && timer<5){
			timer+=Time.deltaTime;
		}
	}
	
	public void OnGUI () {
		if (countdown>0){
			GUI.skin=mySkin;
			
			float wX=170;
			float hY=30;
			
			if (timer<5){
				GUI.enabled=false;
				
				if(GUI.Button (new Rect(Screen.width/2-240,Screen.height-(hY*2),wX,hY), "Please Wait...", "SM_BUTTON")) {
		    
		    	}
			} else {
				GUI.enabled=true;
				
				if(GUI.Button (new Rect(Screen.width/2-240,Screen.height-(hY*2),wX,hY), "Just play the Demo", "SM_BUTTON")) {
					StartCoroutine(doFader("OUT"));
		    	}
			}
			
			// Re-enabled so the purchase button can be clicked during the wait.
			GUI.enabled=true;
			if(GUI.Button (new Rect(Screen.width/2-55,Screen.height-(hY*2),300,hY), "This game rock's!  Where can I buy it?", "SM_BUTTON")) {
					Application.OpenURL("http://games.example/stuntmania.aspx");
		    	}
		}
		
		
		if (fader>0.0f){
			Color guiColor=GUI.color;
			guiColor.a =fader;
			GUI.color=guiColor;
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),"", "black");
		}
	}
	
	public IEnumerator WaitForAudioToFinish () {
		// Polled every half second, so the buttons can appear up to half a second late.
		while (audio.isPlaying) {
			yield return new WaitForSeconds (0.5f);
		}
		
		yield return new WaitForSeconds (levelLoadDelay);
		
		countdown=1;
		demo.gameObject.active=true;
		
		yield return null;
	}

	public void StupidPCWait(){
		canSkip=true;
	}
	

	
}
