using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, as a new run would: a fresh engine, the game's statics as they start, and a
// PlayerPrefs file that lasts until Dispose (Restart is a new run on the same file). Runs host commands.
public sealed class Game : IDisposable
{
	static Dictionary<FieldInfo, object> s_first_statics;
	readonly string m_prefs = Path.GetTempFileName();

	public Game(int level) : this(level, null)
	{
	}

	// setup runs before the level loads, as a test's own settings of the game's flags
	public Game(int level, Action setup)
	{
		File.Delete(m_prefs);
		Restart(level, setup);
	}

	public void Restart(int level)
	{
		Restart(level, null);
	}

	public void Restart(int level, Action setup)
	{
		Engine.Reset();
		Input.Reset();
		Application.s_platform = RuntimePlatform.WindowsPlayer;
		Screen.s_width = 320;
		Screen.s_height = 480;
		Application.s_quit = false;
		AudioListener.volume = 1f;
		RestoreStatics();
		if (setup != null)
			setup();
		Levels.Start(level, m_prefs, 1);
	}

	// the game's static fields as a new process has them
	static void RestoreStatics()
	{
		if (s_first_statics == null)
		{
			s_first_statics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(globals).Assembly.GetTypes())
				if (!type.IsGenericTypeDefinition)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly)
							s_first_statics[f] = Copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> pair in s_first_statics)
			pair.Key.SetValue(null, Copy(pair.Value));
	}

	static object Copy(object value)
	{
		if (value is Array)
			return ((Array)value).Clone();
		if (value == null || value is string || value is UnityEngine.Object || value.GetType().IsValueType)
			return value;
		return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
	}

	// runs host commands and returns what they printed
	public string Run(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string command in commands)
				Program.Run(command);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// runs frames, ten at a time, until the condition holds, at most max_frames
	public void RunUntil(Func<bool> condition, int max_frames)
	{
		for (int i = 0; i < max_frames / 10 && !condition(); i++)
			Run("frames 10");
		Assert.True(condition());
	}

	// an object of the scene by name, active or not
	public static GameObject Find(string name)
	{
		return Engine.AllObjects().First(go => go.name == name);
	}

	public List<GUIDrawCall> Drawn(string kind)
	{
		return GUI.s_draw_list.FindAll(call => call.kind == kind);
	}

	public GUIDrawCall Button(string text)
	{
		return GUI.s_draw_list.FindLast(call => call.kind == "Button" && call.text == text);
	}

	public bool Shows(string text)
	{
		return GUI.s_draw_list.Exists(call => call.text == text);
	}

	public void Dispose()
	{
		File.Delete(m_prefs);
	}
}
