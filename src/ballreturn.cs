using UnityEngine;
using System;
//We want to serialize parts of this class to the inspector, so do not remove!
[Serializable]
public class BallReturn : MonoBehaviour {
	public void OnTriggerEnter(Collider other){
		// Any collider whose name contains "Pinball" is moved to a fixed start point; its velocity
		// is not changed here.
		if (other.name.IndexOf("Pinball")>-1){
			other.transform.position=new Vector3(26.3213f*-1, 6.224166f*-1, 43.32477f);
		}
	}
}
