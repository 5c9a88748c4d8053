using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh engine, fresh GameManager statics and an empty prefs file, and
/// drives the scenes the example builds.
/// </summary>
public abstract class Game : IDisposable
{
	protected readonly string prefs = Path.GetTempFileName();
	/// <summary>The scripts' static fields as the program starts with them.</summary>
	static readonly List<KeyValuePair<FieldInfo, object>> statics = typeof(GameManager).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();

	protected Game()
	{
		Restart();
	}

	/// <summary>A fresh start of the program: its statics, the engine and the prefs file.</summary>
	protected void Restart()
	{
		foreach (KeyValuePair<FieldInfo, object> f in statics) f.Key.SetValue(null, f.Value);
		Host.Reset();
		PlayerPrefs.path = prefs;
		Host.Builder = Scenes.Build;
	}

	public void Dispose()
	{
		File.Delete(prefs);
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	protected static void Frames(int n, params string[] keys)
	{
		Program.Hold(keys);
		for (int i = 0; i < n; i++) Host.Frame();
		Program.Hold(new string[0]);
	}

	protected static void Click(string text, int n = 1)
	{
		GUI.QueueClick(text, n);
		Host.Frame();
		Assert.True(GUI.ClickHit, "no entry " + text);
	}

	protected static bool Drawn(string text) { return GUI.Entries.Any(e => e.text == text); }

	/// <summary>The trigger of the level's bubble with that number.</summary>
	protected static Collider Bubble(string n) { return GameObject.Find(n).transform.Find("sphere_bubble").collider; }

	/// <summary>_Setup (GameManager), then the named scene, its behaviours started.</summary>
	protected static void Boot(string scene)
	{
		Host.LoadScene("_Setup");
		Host.Frame();
		if (scene != "_Title")
		{
			Application.LoadLevel(scene);
			Host.Frame();
		}
		Host.Frame();
	}

	/// <summary>The level with the countdown over and the car settled on its wheels.</summary>
	protected static Car Level(string mode = "crazy")
	{
		PlayerPrefs.SetString("gameMode", mode);
		Boot("level");
		Frames(200);
		return GameObject.Find("Car").GetComponent<Car>();
	}

	/// <summary>Holds the vehicle still in the air, its wheels off the ground.</summary>
	protected static void Float(MonoBehaviour vehicle)
	{
		vehicle.rigidbody.useGravity = false;
		vehicle.rigidbody.velocity = Vector3.zero;
		vehicle.transform.position = new Vector3(0, 5, 0);
	}
}

/// <summary>Records the trigger and collision messages its object gets.</summary>
public class Recorder : MonoBehaviour
{
	public readonly List<string> triggers = new List<string>(), collisions = new List<string>();
	void OnTriggerEnter(Collider other) { triggers.Add(other.name); }
	void OnCollisionEnter(Collision c) { collisions.Add(c.collider.name); }
}
