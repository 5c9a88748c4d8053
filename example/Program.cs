// The host program: loads the first scene and runs the frame loop from typed commands,
// printing what each frame shows. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The scene name seen at the last Report. It starts empty, so the first Report always prints a
	/// "== scene" line.
	/// </summary>
	static string scene = "";
	/// <summary>
	/// The GUI entries and object state lines printed by the last Report, kept so the next Report
	/// prints only what changed.
	/// </summary>
	static List<string> gui = new List<string>();
	static Dictionary<string, string> shown = new Dictionary<string, string>();
	/// <summary>
	/// How many entries of Host.Log, Host.Opened and Host.Errors have been printed so far. Report
	/// prints from these indexes on and moves them up, so each entry appears once.
	/// </summary>
	static int logs, opened, errors;

	public static int Main(string[] args)
	{
		// Exactly two arguments of the form "--prefs PATH" choose the prefs file. Any other
		// arguments fall back to prefs.txt under the local application data folder.
		string prefs = args.Length == 2 && args[0] == "--prefs" ? args[1]
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "stunt-driving", "prefs.txt");
		// Makes sure the prefs file's folder exists; CreateDirectory leaves an existing folder as
		// it is.
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
		Host.Reset();
		PlayerPrefs.path = prefs;
		// The builder is set before the first LoadScene, since scene names reach Scenes.Build
		// through it.
		Host.Builder = Scenes.Build;
		Host.LoadScene("intro");
		// Prints the intro scene as it stands before any command.
		Report();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed or running a
			// frame.
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			Run(line);
			Report();
		}
		// End of input quits the host, and a last Report prints what quitting changed.
		Host.Quit();
		Report();
		return 0;
	}

	/// <summary>Runs one command; false for one it does not know.</summary>
	public static bool Run(string line)
	{
		string[] words = line.Split(' ');
		int frames;
		// A leading number is a frame count, and the rest of the line is a comma list of keys held
		// for those frames. For example, "30 up, space" holds up and space for 30 frames, and "0
		// up" runs no frame at all.
		if (int.TryParse(words[0], out frames))
		{
			string[] keys = line.Substring(words[0].Length).Split(',').Select(k => k.Trim()).Where(k => k != "").ToArray();
			Hold(keys);
			for (int i = 0; i < frames; i++) Host.Frame();
			// Releasing after the run keeps the keys from staying held into the next command.
			Hold(new string[0]);
			return true;
		}
		string rest = line.Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "click":
				int n = 1;
				string[] parts = rest.Split(' ');
				// A last word that is a number is a click count: "click Start Game 2" clicks
				// "Start Game" twice. A one-word label is never read as a count. n is set back to
				// 1 because a failed TryParse leaves it 0.
				if (parts.Length > 1 && int.TryParse(parts[parts.Length - 1], out n))
					rest = string.Join(" ", parts.Take(parts.Length - 1));
				else n = 1;
				// A typed \n becomes a real line break, so labels that span lines can be matched.
				GUI.QueueClick(rest.Replace("\\n", "\n"), n);
				Host.Frame();
				if (!GUI.ClickHit) Console.WriteLine("no GUI entry \"" + rest + "\" to click");
				return true;
			case "slide":
				int entry; float value;
				// Invariant culture makes "0.5" parse the same whatever the machine's locale.
				if (words.Length < 3 || !int.TryParse(words[1], out entry) || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					return Wrong("slide takes a slider number and a value: slide N VALUE");
				GUI.QueueSlide(entry, value);
				Host.Frame();
				return true;
			case "mouse":
				if (words.Length < 3) return Wrong("mouse takes an object and a message: mouse OBJECT MESSAGE");
				GameObject go = GameObject.Find(words[1]);
				// The frame still runs when no object has that name.
				if (go) Host.QueueMouse(go, words[2]); else Console.WriteLine("no object " + words[1]);
				Host.Frame();
				return true;
			case "screen":
				int width, height;
				if (words.Length < 3 || !int.TryParse(words[1], out width) || !int.TryParse(words[2], out height))
					return Wrong("screen takes a width and a height: screen W H");
				Screen.width = width;
				Screen.height = height;
				Host.Frame();
				return true;
			case "load":
				// The name is checked in lower case against Scenes.Names, matching how
				// Scenes.Build compares, so an unknown name prints the list instead of throwing.
				if (!Scenes.Names.Contains(rest.ToLowerInvariant())) return Wrong("no scene named \"" + rest + "\"; the scenes are " + string.Join(", ", Scenes.Names));
				Application.LoadLevel(rest);
				Host.Frame();
				return true;
		}
		Console.WriteLine("unknown command: " + line);
		return false;
	}

	/// <summary>Says what is wrong with a command that runs no frame.</summary>
	static bool Wrong(string what)
	{
		Console.WriteLine(what);
		return true;
	}

	/// <summary>Holds the keys and buttons; the arrow keys also set the Vertical and Horizontal axes.</summary>
	public static void Hold(string[] keys)
	{
		Host.Hold(keys);
		// Each axis is one key minus its opposite: up with left gives Vertical 1 and Horizontal
		// -1, while up with down gives 0.
		Host.SetAxis("Vertical", (keys.Contains("up") ? 1 : 0) - (keys.Contains("down") ? 1 : 0));
		Host.SetAxis("Horizontal", (keys.Contains("right") ? 1 : 0) - (keys.Contains("left") ? 1 : 0));
	}

	static void Report()
	{
		if (Application.loadedLevelName != scene)
		{
			scene = Application.loadedLevelName;
			Console.WriteLine("== scene " + scene);
			// Gizmo icons are printed once, on entering a scene whose name starts with "level",
			// which covers both level and level-trike.
			if (scene.StartsWith("level"))
			{
				Host.DrawGizmos();
				foreach (string icon in Host.Icons) Console.WriteLine("gizmo " + icon);
			}
		}
		List<string> now = GUI.Entries.Select(e => e.ToString()).ToList();
		// Except compares as sets, so an entry shown twice is printed once, and a change only in
		// how often an entry repeats goes unreported.
		foreach (string e in now.Except(gui)) Console.WriteLine("gui + " + e);
		foreach (string e in gui.Except(now)) Console.WriteLine("gui - " + e);
		gui = now;
		Dictionary<string, string> state = new Dictionary<string, string>();
		foreach (GameObject go in Host.Objects)
		{
			string key = go.name;
			// The key is the object's path from its root, such as "HUD/gui_speed/gui_speedo", so
			// same-named children of different parents stay apart.
			for (Transform p = go.transform.parent; p != null; p = p.parent) key = p.gameObject.name + "/" + key;
			bool on = go.active;
			// "hidden" covers both an inactive object and a disabled component.
			if (go.guiText) state[key + " text"] = on && go.guiText.enabled ? "\"" + go.guiText.text + "\"" : "hidden";
			if (go.guiTexture)
			{
				state[key + " picture"] = on && go.guiTexture.enabled ? (go.guiTexture.texture ? go.guiTexture.texture.name : "shown") : "hidden";
				state[key + " place"] = "x " + Two(go.transform.position.x) + " alpha " + Two(go.guiTexture.color.a);
			}
			// Trail objects are left out of the renderer lines.
			if (go.renderer && !(go.renderer is TrailRenderer))
			{
				state[key + " renderer"] = on && go.renderer.enabled ? "shown" : "hidden";
				state[key + " alpha"] = Two(go.renderer.material.color.a);
			}
			if (go.audio)
			{
				state[key + " sound"] = go.audio.isPlaying ? "playing " + go.audio.clip.name : "stopped";
				state[key + " volume"] = Two(go.audio.volume);
			}
			// Only one-shot emitters are reported, as bursts with their live particle count.
			if (go.particleEmitter && go.particleEmitter.oneShot) state[key + " burst"] = go.particleEmitter.particleCount + " particles";
		}
		state["listener volume"] = AudioListener.volume.ToString(CultureInfo.InvariantCulture);
		foreach (KeyValuePair<string, string> kv in state)
		{
			string old;
			// A key is printed only when it is new or its value changed since the last Report.
			if (!shown.TryGetValue(kv.Key, out old) || old != kv.Value) Console.WriteLine(kv.Key + ": " + kv.Value);
		}
		// Of the keys that vanish, only bursts are reported, as "gone"; other vanished keys are
		// dropped without a line.
		foreach (string key in shown.Keys.Where(k => k.EndsWith(" burst") && !state.ContainsKey(k))) Console.WriteLine(key + ": gone");
		shown = state;
		for (; opened < Host.Opened.Count; opened++) Console.WriteLine("open url " + Host.Opened[opened]);
		for (; logs < Host.Log.Count; logs++) Console.WriteLine("log " + Host.Log[logs]);
		for (; errors < Host.Errors.Count; errors++) Console.WriteLine("error " + Host.Errors[errors]);
		Console.WriteLine(Status());
	}

	/// <summary>
	/// Two decimals in invariant culture: 0.5 gives "0.50" and -1.234 gives "-1.23".
	/// </summary>
	static string Two(float v) { return v.ToString("0.00", CultureInfo.InvariantCulture); }

	/// <summary>The car's position, speed and ground state, the camera's position, field of view and blur, the props, and the score counters.</summary>
	public static string Status()
	{
		string s = "t=" + Two(Time.time);
		// The level holds either the car or the trike, and whichever is found is reported.
		GameObject car = GameObject.Find("Car") ?? GameObject.Find("Trike");
		if (car)
		{
			// Car's offGround is read directly. CarTrike's offGround is a non-public instance
			// field, so it is read by reflection.
			bool ground = car.GetComponent<Car>() ? !car.GetComponent<Car>().offGround : !(bool)typeof(CarTrike).GetField("offGround", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(car.GetComponent<CarTrike>());
			s += " " + car.name.ToLower() + " " + car.transform.position + " speed " + car.rigidbody.velocity.magnitude.ToString("0.0", CultureInfo.InvariantCulture)
				+ (ground ? " on ground" : " in air") + " speedo " + ((int)GameManager.speedoRPM);
		}
		GameObject cam = GameObject.Find("camera_Main");
		// This assumes camera_Main carries a MotionBlur component, as the level builds it.
		if (cam) s += " camera " + cam.transform.position + " fov " + cam.camera.fieldOfView.ToString("0.0", CultureInfo.InvariantCulture) + " blur " + Two(cam.GetComponent<MotionBlur>().blurAmount);
		GameObject zorg = GameObject.Find("Zorg"), pinball = GameObject.Find("Pinball"), key = GameObject.Find("key"), spinner = GameObject.Find("bonus_spinner");
		if (zorg) s += " zorg y " + Two(zorg.transform.position.y) + (WheelZorg.wheeloff ? " wheeloff" : " wheels down");
		if (pinball) s += " pinball " + pinball.transform.position;
		if (key) s += " key " + key.transform.eulerAngles;
		if (spinner) s += " spinner " + spinner.transform.eulerAngles;
		return s + " | rot " + GameManager.rotScore + " bon " + GameManager.bonScore + " bubble " + GameManager.bubbleScore
			+ " hang " + GameManager.hangTime + "/" + GameManager.hangTimeA + "/" + GameManager.hangTimeI + " spin " + GameManager.superSpin
			+ " wheelie " + GameManager.Wheelie + " speedScore " + GameManager.speedScore;
	}
}
