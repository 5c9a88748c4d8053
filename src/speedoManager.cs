/*
 * Every two frames, reads GameManager.speedoRPM, caps its absolute value at 100, shows it as three
 * zero-padded digits and picks the matching speedo texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class speedoManager : MonoBehaviour
{
	public GUIText speedotxt;

	public Texture2D[] speedo;

	public speedoManager()
	{
	}

	public void Start()
	{
		speedoManager manager = this;
		manager.StartCoroutine_Auto(manager.doSpeedo());
	}

	public IEnumerator doSpeedo()
	{
		while (true)
		{
			yield return null;
			yield return null;
			int speed = checked((int)Mathf.Abs(GameManager.speedoRPM));
			if (speed > 100)
			{
				speed = 100;
			}

			speedotxt.text = speed.ToString().PadLeft(3, Convert.ToChar("0"));
			// Halving maps 0..100 to 0..50, so speed 73 gives index 36 and speedo needs 51
			// textures.
			int index = speed / 2;
			transform.guiTexture.texture = speedo[RuntimeServices.NormalizeArrayIndex(speedo, index)];
		}
	}

	public void Main()
	{
	}
}
