// The start: does Unity's part for the game's scripts. Loads a level, runs frames and takes typed commands, one a
// line, from standard input (see README.md); each command prints what it did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Drives the game without a window: Main parses options and starts the level, then passes each
/// stdin line to Run, which sets input state, runs one or more Engine.Frame calls and prints a
/// report.
/// </summary>
public static class Program
{
	/// <summary>
	/// Last mouse position in GUI coordinates (y from the top), kept so "click", "press" and "up"
	/// release the button at the point where it went down.
	/// </summary>
	static float s_mouse_x, s_mouse_y;

	static int Main(string[] args)
	{
		int level = 0;
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".airattack_prefs");
		int seed = 1;
		// Options come in name/value pairs; a trailing name without a value is skipped by the i +
		// 1 bound, and an unknown name ends the program with exit code 1 before any level loads.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--level": level = int.Parse(args[i + 1]); break;
				case "--prefs": prefs = args[i + 1]; break;
				case "--seed": seed = int.Parse(args[i + 1]); break;
				case "--screen":
					// Expects WIDTHxHEIGHT, e.g. "800x600" sets s_width to 800 and s_height to
					// 600; both are written before Levels.Start is called.
					string[] size = args[i + 1].Split('x');
					Screen.s_width = int.Parse(size[0]);
					Screen.s_height = int.Parse(size[1]);
					break;
				default:
					Console.WriteLine("unknown option " + args[i]);
					return 1;
			}
		}
		Levels.Start(level, prefs, seed);
		Console.WriteLine("level " + Application.loadedLevel + " loaded, screen " + Screen.width + "x" + Screen.height);
		string line;
		// Stops at end of input, on "quit" (Run returns false), or once Application.s_quit is set;
		// blank lines and lines starting with # are skipped as comments.
		while (!Application.s_quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			// A bad command, such as a missing or unparsable number, prints an error, and the loop
			// goes on with the next line.
			try
			{
				if (!Run(line))
					break;
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}

	static void Frames(int count)
	{
		// s_quit is checked before each frame, so a quit raised partway ends the batch early, and
		// "frames 10" may then run fewer than 10.
		for (int i = 0; i < count && !Application.s_quit; i++)
			Engine.Frame();
	}

	static void Mouse(float x, float y, bool held)
	{
		s_mouse_x = x;
		s_mouse_y = y;
		// Input takes y from the bottom, so on a 600-high screen a GUI y of 100 becomes 500; each
		// call runs one frame so the scripts see the new state.
		Input.SetMouse(x, Screen.height - y, held);
		Frames(1);
	}

	static KeyCode Key(string name)
	{
		// Matching ignores case, so "space" and "Space" give the same key; an unknown name throws,
		// and Main prints it as an error.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static string F(float v)
	{
		// Prints up to two decimals with a dot in any locale: 3.14159 prints as 3.14, and 2.0 as
		// 2.
		return v.ToString("0.##", CultureInfo.InvariantCulture);
	}

	// one command; false to stop
	public static bool Run(string line)
	{
		// Only the command word is split off; rest keeps the remaining text whole for "press" and
		// "type", while nums holds its space-separated parts for the numeric commands.
		string[] words = line.Split(new char[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		string[] nums = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "frames":
				Frames(int.Parse(rest));
				Console.WriteLine("ran " + rest + " frames: frame " + Time.frameCount + ", level " + Application.loadedLevel);
				break;
			case "click":
				// A click takes two frames: one with the button down at the point, then one with
				// it up at the same point.
				Mouse(float.Parse(nums[0], CultureInfo.InvariantCulture), float.Parse(nums[1], CultureInfo.InvariantCulture), true);
				Mouse(s_mouse_x, s_mouse_y, false);
				Console.WriteLine("clicked " + F(s_mouse_x) + "," + F(s_mouse_y));
				break;
			case "press":
				GUIDrawCall target = null;
				// Scans the whole draw list, so when several elements share the text, the last one
				// in the list wins; the text is compared after trimming.
				foreach (GUIDrawCall call in GUI.s_draw_list)
					if (call.text != null && call.text.Trim() == rest)
						target = call;
				if (target == null)
				{
					Console.WriteLine("no GUI element with the text \"" + rest + "\"");
					break;
				}
				// Presses at the element's centre, e.g. a rect at 10,20 with size 100x40 gives
				// 60,40; a disabled element is still pressed and only flagged in the report.
				Mouse(target.rect.x + target.rect.width * 0.5f, target.rect.y + target.rect.height * 0.5f, true);
				Mouse(s_mouse_x, s_mouse_y, false);
				Console.WriteLine("pressed \"" + rest + "\" at " + F(s_mouse_x) + "," + F(s_mouse_y) + (target.enabled ? "" : " (disabled)"));
				break;
			case "down":
			case "move":
				Mouse(float.Parse(nums[0], CultureInfo.InvariantCulture), float.Parse(nums[1], CultureInfo.InvariantCulture), true);
				Console.WriteLine("mouse " + words[0] + " at " + F(s_mouse_x) + "," + F(s_mouse_y));
				break;
			case "up":
				Mouse(s_mouse_x, s_mouse_y, false);
				Console.WriteLine("mouse up at " + F(s_mouse_x) + "," + F(s_mouse_y));
				break;
			case "key":
				// The key is down for one frame and up for the next, so scripts that poll key
				// state see exactly one frame with it held.
				Input.SetKey(Key(rest), true);
				Frames(1);
				Input.SetKey(Key(rest), false);
				Frames(1);
				Console.WriteLine("key " + Key(rest) + " pressed and released");
				break;
			case "hold":
			case "release":
				// The key stays down across later commands until a matching "release".
				Input.SetKey(Key(rest), words[0] == "hold");
				Frames(1);
				Console.WriteLine("key " + Key(rest) + (words[0] == "hold" ? " held" : " released"));
				break;
			case "type":
				Input.AddText(rest);
				Frames(1);
				Console.WriteLine("typed \"" + rest + "\"");
				break;
			case "tilt":
				Input.SetAcceleration(new Vector3(float.Parse(nums[0], CultureInfo.InvariantCulture), float.Parse(nums[1], CultureInfo.InvariantCulture), float.Parse(nums[2], CultureInfo.InvariantCulture)));
				Frames(1);
				Console.WriteLine("acceleration " + Input.acceleration);
				break;
			case "gui":
				PrintGui();
				break;
			case "scene":
				// Starts only from root objects, because PrintObject walks the children itself.
				foreach (GameObject go in Engine.AllObjects())
					if (go.transform.parent == null)
						PrintObject(go.transform, 0);
				break;
			case "inspect":
				Inspect(rest);
				break;
			case "prefs":
				foreach (KeyValuePair<string, object> pair in PlayerPrefs.All())
					Console.WriteLine(pair.Key.Replace("\n", "\\n") + " = " + (pair.Value is float ? F((float)pair.Value) : pair.Value));
				break;
			case "level":
				Console.WriteLine("level " + Application.loadedLevel);
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
		}
		return true;
	}

	static string RectText(Rect r)
	{
		return F(r.x) + "," + F(r.y) + " " + F(r.width) + "x" + F(r.height);
	}

	static void PrintGui()
	{
		foreach (GUIDrawCall call in GUI.s_draw_list)
		{
			// Boxes with no texture and only blank text are left out, as they carry nothing to
			// read or press.
			if (call.kind == "Box" && string.IsNullOrEmpty(call.texture) && (call.text ?? "").Trim().Length == 0)
				continue;
			StringBuilder sb = new StringBuilder(call.kind);
			if (!string.IsNullOrEmpty(call.text) && call.text.Trim().Length > 0)
				sb.Append(" \"" + call.text.Replace("\n", "\\n") + "\"");
			if (!string.IsNullOrEmpty(call.texture))
				sb.Append(" [" + call.texture + "]");
			sb.Append(" " + RectText(call.rect));
			if (call.kind == "HorizontalSlider")
				sb.Append(" value " + F(call.value));
			if (call.on)
				sb.Append(" (on)");
			if (!call.enabled)
				sb.Append(" (disabled)");
			Console.WriteLine(sb.ToString());
		}
		// After the draw list, the enabled GUIText and GUITexture components of active objects
		// that have text or a texture are listed, with screen rects turned into the same top-down
		// form as the draw calls.
		foreach (GameObject go in Engine.AllObjects())
			if (go.active)
				foreach (GUIElement e in go.GetComponents(typeof(GUIElement)))
					{
						GUIText text = e as GUIText;
						GUITexture tex = e as GUITexture;
						if (e.enabled && ((text && !string.IsNullOrEmpty(text.text)) || (tex && tex.texture)))
							Console.WriteLine(e.GetType().Name + " " + go.name + (text ? " \"" + text.text + "\"" : "") + (tex && tex.texture ? " [" + tex.texture.name + "]" : "") + " " + RectText(GuiRect(e.GetScreenRect())));
					}
	}

	// a screen rect (y from the bottom) as GUI rects are given (y from the top)
	static Rect GuiRect(Rect r)
	{
		// For example, on a 600-high screen a rect at y 0 with height 50 becomes y 550.
		return new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height);
	}

	static void PrintObject(Transform t, int depth)
	{
		// An inactive object hides its whole subtree, children included.
		if (!t.gameObject.active)
			return;
		List<string> names = new List<string>();
		// Transform is left out of the list because its position is printed separately; a disabled
		// Behaviour is marked " (off)".
		foreach (Component c in t.gameObject.GetComponents(typeof(Component)))
			if (!(c is Transform))
				names.Add(c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " (off)" : ""));
		Vector3 p = t.position;
		Console.WriteLine(new string(' ', depth * 2) + t.name + " (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ") " + string.Join(", ", names));
		foreach (Transform child in t)
			PrintObject(child, depth + 1);
	}

	static void Inspect(string name)
	{
		// When Find returns nothing, a scan of all objects is tried instead; if several objects
		// share the name, the scan keeps the last match.
		GameObject go = GameObject.Find(name);
		if (!go)
			foreach (GameObject o in Engine.AllObjects())
				if (o.name == name)
					go = o;
		if (!go)
		{
			Console.WriteLine("no object named " + name);
			return;
		}
		Console.WriteLine(go.name + (go.active ? "" : " (inactive)") + " at " + go.transform.position + " layer " + go.layer + " tag " + go.tag);
		foreach (Component c in go.GetComponents(typeof(Component)))
		{
			if (c is Transform)
				continue;
			Console.WriteLine("  " + c.GetType().Name);
			// Lists public fields, static ones included, except those declared on MonoBehaviour
			// itself and constants.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
				if (f.DeclaringType != typeof(MonoBehaviour) && !f.IsLiteral)
					Console.WriteLine("    " + (f.IsStatic ? "static " : "") + f.Name + " = " + Show(f.GetValue(c)));
			// Properties are listed only for engine component types and only where declared on the
			// type itself; matrix properties are left out, and a getter that throws is skipped
			// without output.
			if (c.GetType().Assembly == typeof(Component).Assembly)
				foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (p.CanRead && p.GetIndexParameters().Length == 0 && p.PropertyType != typeof(Matrix4x4))
						try
						{
							Console.WriteLine("    " + p.Name + " = " + Show(p.GetValue(c, null)));
						}
						catch (Exception)
						{
						}
			if (c is Renderer)
				foreach (Material m in ((Renderer)c).sharedMaterials)
					Console.WriteLine("    material " + Show(m) + MaterialValues(m));
			if (c is MeshFilter && ((MeshFilter)c).sharedMesh != null)
				Console.WriteLine("    vertices = " + Show(((MeshFilter)c).sharedMesh.vertices));
		}
	}

	// the material properties the game's scripts animate, those that are set
	static string MaterialValues(Material m)
	{
		string text = "";
		if (m == null)
			return text;
		// Only these three texture slots are shown, each only when the material has it.
		foreach (string name in new string[] { "_MainTex", "_LightMap", "_Reflect" })
			if (m.HasProperty(name))
				text += " " + name + ".offset = (" + F(m.GetTextureOffset(name).x) + ", " + F(m.GetTextureOffset(name).y) + ")";
		text += " _Color = " + m.color;
		if (m.HasProperty("_MainTex.rotation"))
			text += " _MainTex.rotation = " + F(m.GetFloat("_MainTex.rotation"));
		return text;
	}

	static string Show(object value)
	{
		// An engine object that converts to false prints as null, the same as a real null
		// reference.
		if (value == null || (value is UnityEngine.Object && !(UnityEngine.Object)value))
			return "null";
		if (value is UnityEngine.Object)
			return ((UnityEngine.Object)value).name;
		if (value is float)
			return F((float)value);
		// Arrays are shown item by item through the same method, so nested arrays and arrays of
		// objects print as, e.g., [a, b].
		if (value is Array)
		{
			List<string> items = new List<string>();
			foreach (object o in (Array)value)
				items.Add(Show(o));
			return "[" + string.Join(", ", items) + "]";
		}
		return value.ToString();
	}
}
