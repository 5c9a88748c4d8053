/*
 * At start, when bonuses are off or the mode is speed or 1to21, swaps in the no-bonus top texture
 * and turns off the three bonus children.
 */
using System;
using UnityEngine;

[Serializable]
public class topIcons : MonoBehaviour
{
	public Texture2D top_noBonus;

	public topIcons()
	{
	}

	public void Start()
	{
		if (!GameManager.opt_gamebonus || GameManager.gameMode == "speed" || GameManager.gameMode == "1to21")
		{
			guiTexture.texture = top_noBonus;
			transform.Find("bon100").gameObject.active = false;
			transform.Find("bon500").gameObject.active = false;
			transform.Find("bon5000").gameObject.active = false;
		}
	}

	public void Main()
	{
	}
}
