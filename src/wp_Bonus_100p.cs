/*
 * Draws the Bonus100p.png icon at this object's position in the editor.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class wp_Bonus_100p : MonoBehaviour {
	
	public void OnDrawGizmos(){ 
		Gizmos.DrawIcon(transform.position, "Bonus100p.png"); 
	}
	
	// doesnt do anything really
	public void Main() {
	}
}
