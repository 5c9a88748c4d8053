/*
 * Shows the hover texture while the mouse is over this GUITexture and puts back the texture
 * captured in Start when it leaves.
 */
using UnityEngine;

[System.Serializable]
public class buttonHover : MonoBehaviour {
	public Texture hover;
	private Texture norm;
	// Use this for initialization
	public void Start () {
		norm = (guiTexture.texture as Texture);
	}
	
	public void OnMouseOver () {
		// While opt_gameoptions is true neither swap happens, so an exit during that time leaves
		// the hover texture showing.
		if (GameManager.opt_gameoptions != true) {
			guiTexture.texture = hover;
		}
	}
	public void OnMouseExit () {
		if (GameManager.opt_gameoptions != true) {
			guiTexture.texture = norm;
		}
	}
	
	public void Main () {
		
	}
}
