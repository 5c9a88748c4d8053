using UnityEngine;
using System;
using System.Collections;
//We want to serialize parts of this class to the inspector, so do not remove!
[Serializable]
public class bonus_1to41_Spinner : MonoBehaviour {
	public void Start(){
		StartCoroutine(spinme());
	}


	public IEnumerator spinme () {
		while (true){
			// Spins 75 degrees per second around its own up axis, whatever the frame rate.
			transform.Rotate(Vector3.up * Time.deltaTime*75);
			yield return null;
		}
	}


}
