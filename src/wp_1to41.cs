/*
 * Draws the add.png icon at this object's position in the editor.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class wp_1to41 : MonoBehaviour {
	

	public void OnDrawGizmos(){ 
		Gizmos.DrawIcon(transform.position, "add.png"); 
	}
	
	// doesnt do anything really
	public void Main() {
	}
}
