// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout): a recorder. Each draw
// call adds an entry to the frame's list for the host to read, and the host can queue a click
// or a slider value for the next frame. Groups, layout and scroll views draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// GUI.BeginFrame starts an empty list and puts the queued click and slide into effect, every
	/// draw call passes through GUI.Add, and GUI.EndFrame publishes the list as Entries and sets
	/// ClickHit to whether the click found its entry. A click fires once, on the Nth call whose
	/// text or style name matches its target; Unity instead presses whatever lies under the
	/// pointer.
	/// </summary>
	public class GUIStyle
	{
		public string name = "";
		/// <summary>
		/// Unity looks a string style up by name in the current skin; this stub only wraps the name
		/// in a new style.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public class GUILayoutOption { }

	/// <summary>One draw call: its kind, text or texture name, style name and value.</summary>
	public class GUIEntry
	{
		public string kind, text, style, value;
		public bool disabled;
		public float alpha;
		/// <summary>The horizontal and vertical scale of GUI.matrix when it was drawn.</summary>
		public float scaleX, scaleY;
		public override string ToString()
		{
			return kind + " \"" + text.Replace("\n", "\\n") + "\"" + (style != "" ? " [" + style + "]" : "") + (value != null ? " = " + value : "")
				+ (disabled ? " (disabled)" : "") + (alpha < 1 ? " alpha " + alpha.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) : "")
				+ (scaleX != 1 || scaleY != 1 ? string.Format(System.Globalization.CultureInfo.InvariantCulture, " scale {0:0.##}x{1:0.##}", scaleX, scaleY) : "");
		}
	}

	public static class GUI
	{
		class Click { public string target; public int n, seen; public bool hit; }

		public static GUISkin skin;
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static bool enabled = true;
		/// <summary>The entries of the last frame drawn.</summary>
		public static List<GUIEntry> Entries = new List<GUIEntry>();
		static List<GUIEntry> drawing = new List<GUIEntry>();
		static Click click, queuedClick;
		static int slideIndex = -1, slideSeen, queuedSlideIndex = -1;
		static float slideValue, queuedSlideValue;
		/// <summary>Whether the last queued click found its entry.</summary>
		public static bool ClickHit;

		internal static void Reset()
		{
			Entries = new List<GUIEntry>(); drawing = new List<GUIEntry>();
			click = queuedClick = null; queuedSlideIndex = slideIndex = -1; ClickHit = false;
			BeginCall();
		}

		/// <summary>Next frame, the Nth entry whose text or style equals target is clicked.</summary>
		public static void QueueClick(string target, int n = 1) { queuedClick = new Click { target = target, n = n }; }
		/// <summary>Next frame, the Nth horizontal slider (from 1) returns this value, clamped to its range.</summary>
		public static void QueueSlide(int n, float value) { queuedSlideIndex = n; queuedSlideValue = value; }

		internal static void BeginFrame()
		{
			drawing = new List<GUIEntry>();
			click = queuedClick; queuedClick = null;
			slideIndex = queuedSlideIndex; slideValue = queuedSlideValue; queuedSlideIndex = -1; slideSeen = 0;
		}

		internal static void EndFrame()
		{
			Entries = drawing;
			if (click != null) ClickHit = click.hit;
		}

		internal static void BeginCall() { color = Color.white; matrix = Matrix4x4.identity; enabled = true; }

		internal static GUIEntry Add(string kind, string text, GUIStyle style, object value = null)
		{
			GUIEntry e = new GUIEntry { kind = kind, text = text ?? "", style = style == null ? "" : style.name, value = value == null ? null : value.ToString(), disabled = !enabled, alpha = color.a, scaleX = matrix.m00, scaleY = matrix.m11 };
			drawing.Add(e);
			return e;
		}

		internal static bool Clicked(string text, GUIStyle style)
		{
			if (click == null || click.hit) return false;
			if (text != click.target && (style == null || style.name != click.target)) return false;
			if (++click.seen < click.n) return false;
			click.hit = true;
			return true;
		}

		internal static float Slide(float value, float min, float max)
		{
			if (++slideSeen == slideIndex) value = Mathf.Clamp(slideValue, min, max);
			return value;
		}

		public static void Label(Rect r, string text) { Add("Label", text, null); }
		public static void Box(Rect r, string text, GUIStyle style) { Add("Box", text, style); }
		public static bool Button(Rect r, string text, GUIStyle style)
		{
			Add("Button", text, style);
			return Clicked(text, style) && enabled;
		}
		public static void BeginGroup(Rect r) { }
		public static void EndGroup() { }
	}

	public static class GUILayout
	{
		/// <summary>
		/// The width is ignored and the option carries nothing, unlike Unity, where it fixes the
		/// element's width.
		/// </summary>
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxHeight(float h) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Add("Label", text, null); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Add("Label", text, style); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Add("Image", image ? image.name : "", null); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, null, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Add("Button", text, style);
			return GUI.Clicked(text, style) && GUI.enabled;
		}

		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
		{
			if (GUI.Clicked(text, style) && GUI.enabled) value = !value;
			GUI.Add("Toggle", text, style, value);
			return value;
		}

		public static float HorizontalSlider(float value, float min, float max, params GUILayoutOption[] options)
		{
			value = GUI.Slide(value, min, max);
			GUI.Add("Slider", "", null, value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
			return value;
		}

		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
		{
			for (int i = 0; i < texts.Length; i++)
				if (GUI.Clicked(texts[i], null) && GUI.enabled) selected = i;
			GUI.Add("Toolbar", string.Join("|", texts), null, selected);
			return selected;
		}

		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static Vector2 BeginScrollView(Vector2 position, params GUILayoutOption[] options) { return position; }
		public static void EndScrollView() { }
	}
}
