/*
 * When clicked while game options are closed, fades the version display out, opens game options,
 * then fades the GameManager screen and the version display back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class options : MonoBehaviour
{
	private GameObject versionG;

	public options()
	{
	}

	public void Start()
	{
		versionG = GameObject.Find("versionGUI");
	}

	public IEnumerator OnMouseUp()
	{
		// This check stops repeat clicks from restarting the fades once options are open.
		if (!GameManager.opt_gameoptions)
		{
			// Yielding the fader's result delays the flag change until the coroutine resumes.
			yield return UnityRuntimeServices.Invoke(versionG.GetComponent("versionGUI"), "doFader", new object[]
			{
				"OUT"
			}, typeof(MonoBehaviour));
			GameManager.opt_gameoptions = true;
			GameManager.instance.StartCoroutine_Auto(GameManager.instance.doFader("IN"));
			UnityRuntimeServices.Invoke(versionG.GetComponent("versionGUI"), "doFader", new object[]
			{
				"IN"
			}, typeof(MonoBehaviour));
		}
	}

	public void Main()
	{
	}
}
