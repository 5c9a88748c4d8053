/*
 * Swaps which of two sliding doors is open each time the object named camera_Main leaves this
 * trigger, raising one door while lowering the other at the same time as coroutines. Doors move on
 * world Y between 0 (closed) and 3.5 (open). The inside and outside renderers are switched so that
 * the side beyond the opening door is drawn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Doors : MonoBehaviour {
	public Transform frontDoor;
	public Transform backDoor;

	public GameObject key;
	public GameObject inside;
	public GameObject outside;

	/// <summary>
	/// Starts false, so the first exit closes the front door and opens the back; it is set only
	/// when a door clamps at an end stop.
	/// </summary>
	private bool frontdoorclosed = false;
	private bool backdoorclosed = true;
	private bool swapping = false;
	private bool closing = false;

	private float timer = 0f;

	// Those Coroutines are the important bits really

	public IEnumerator openFrontDoor() {
		// Outside appears as soon as the door starts rising; inside is hidden only when it clamps
		// fully open.
		outside.renderer.enabled = true;
		while (frontDoor.position.y < 3.5f) {
			var doorpos = frontDoor.position;
			// Moves 7 units per second, so the 3.5 travel takes half a second at any frame rate.
			var tmpy = doorpos.y + Time.deltaTime*7;
			doorpos.y = (tmpy);
			frontDoor.position = doorpos;
			if (frontDoor.position.y > 3.5f) {
				var ypos = 3.5f;
				doorpos = frontDoor.position;
				doorpos.y = (ypos);
				frontDoor.position = doorpos;
				frontdoorclosed = false;
				inside.renderer.enabled = false;
			}
			yield return null;
		}
	}

	public IEnumerator openBackDoor() {
		inside.renderer.enabled = true;
		while (backDoor.position.y < 3.5f) {
			var doorpos = backDoor.position;
			var tmpy = backDoor.position.y + Time.deltaTime*7;
			doorpos.y = (tmpy);
			backDoor.position = doorpos;
			if (backDoor.position.y > 3.5f) {
				var ypos = 3.5f;
				doorpos = backDoor.position;
				doorpos.y = (ypos);
				backDoor.position = doorpos;
				backdoorclosed = false;
				outside.renderer.enabled = false;
			}
			yield return null;
		}
	}
	public IEnumerator closeFrontDoor() {
		while (frontDoor.position.y > 0) {
			var doorpos = frontDoor.position;
			var tmpy = frontDoor.position.y - Time.deltaTime*7;
			doorpos.y = (tmpy);
			frontDoor.position = doorpos;
			if (frontDoor.position.y < 0) {
				var ypos = 0;
				doorpos = frontDoor.position;
				doorpos.y = (ypos);
				frontDoor.position = doorpos;
				frontdoorclosed = true;
			}
			yield return null;
		}
	}

	public IEnumerator closeBackDoor() {
		while (backDoor.position.y > 0) {
			var doorpos = backDoor.position;
			var tmpy = backDoor.position.y - Time.deltaTime*7;
			doorpos.y = (tmpy);
			backDoor.position = doorpos;
			if (backDoor.position.y < 0) {
				var ypos = 0;
				doorpos = backDoor.position;
				doorpos.y = (ypos);
				backDoor.position = doorpos;
				backdoorclosed = true;
			}
			yield return null;
		}
	}

	public void OnTriggerExit(Collider other) {
		if (other.transform.name == "camera_Main") {
		if (frontdoorclosed == true) {
			StartCoroutine(openFrontDoor ());
			StartCoroutine(closeBackDoor ());
		} else {
			StartCoroutine(closeFrontDoor ());
			StartCoroutine(openBackDoor ());	
			}
		}
	}

	public void Main() {}
}
