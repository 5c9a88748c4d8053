/*
 * Runs the nitro gauge stored in GameManager. While nitro is enabled, each frame drains or refills
 * GameManager.nitroTime, sets the GameManager.nitro speed factor, and shows the matching gauge
 * texture.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class nitroManager : MonoBehaviour
{
	public Texture2D[] nitro;

	public nitroManager()
	{
	}

	public void Start()
	{
		GameManager.nitroEnabled = false;
	}

	public void Update()
	{
		if (!GameManager.nitroEnabled)
		{
			return;
		}
		if (GameManager.nitroTime > 0.0f)
		{
			if (Input.GetButton("nitro"))
			{
				// Drains 20 units per second, so a full gauge of 50 lasts 2.5 seconds. It can dip
				// below zero, and the clamp below absorbs that.
				GameManager.nitroTime -= Time.deltaTime * 20;
				GameManager.nitro      = 2.5f;
			}
			else
			{
				if (GameManager.nitroTime < 50.0f)
				{
					GameManager.nitroTime += Time.deltaTime * 2;
				}
				GameManager.nitro = 1.0f;
			}
		}
		else
		{
			if (GameManager.nitroTime < 50.0f)
			{
				GameManager.nitroTime += Time.deltaTime;
			}
			GameManager.nitro = 1.0f;
		}
		// Truncates the gauge value, kept in 0..50, so the nitro array needs at least 51
		// textures to cover 0 through 50.
		int index = checked((int)Mathf.Clamp(GameManager.nitroTime, 0, 50));
		GUITexture gauge = transform.guiTexture;
		Texture2D[] textures = nitro;
		gauge.texture = textures[RuntimeServices.NormalizeArrayIndex(textures, index)];
	}

	public void Main()
	{
	}
}
