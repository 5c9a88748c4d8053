/*
 * Hides a power-up GUI icon at start, off-screen to the right and fully transparent. Once
 * something activates it, Update eases it left toward x 0.05 while its alpha rises toward 0.5.
 */
using System;
using UnityEngine;

[Serializable]
public class powerupManager : MonoBehaviour
{
	public powerupManager()
	{
	}

	public void Start()
	{
		transform.gameObject.SetActiveRecursively(false);
		Vector3 position = transform.position;
		position.x = 1.1f;
		transform.position = position;
		Color color = transform.guiTexture.color;
		color.a = 0.0f;
		transform.guiTexture.color = color;
	}

	public void Update()
	{
		if (transform.gameObject.active)
		{
			// Alpha changes only while x is above 0.05, so the fade stops when the slide does.
			if (transform.position.x > 0.05f)
			{
				// Moves 5·deltaTime of the gap per frame, about 8% at 60 fps, so the slide slows
				// near the target.
				float x = Mathf.Lerp(transform.position.x, 0.05f, Time.deltaTime * 5);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
				float alpha = Mathf.Lerp(transform.guiTexture.color.a, 0.5f, Time.deltaTime * 2.5f);
				Color color = transform.guiTexture.color;
				color.a = alpha;
				transform.guiTexture.color = color;
			}
		}
	}

	public void Main()
	{
	}
}
