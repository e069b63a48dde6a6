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

	// the finger steers the plane's guns onto the turret boss's outer turrets, then onto its sphere, until its last
	// health part goes and the camera, that waits at the boss, flies on
	public void BeatTheTurretBoss()
	{
		RunUntil(() => camera_movement.s_speed == 0, 2600);
		Run("down 160 430", "move 110 430");
		RunUntil(() => Find("pyramid_turret_0").GetComponent<destroyable>().IsDestroyed(), 600);
		Run("move 210 430");
		RunUntil(() => Find("pyramid_turret_3").GetComponent<destroyable>().IsDestroyed(), 600);
		Run("move 160 430");
		RunUntil(() => camera_movement.s_speed > 0, 600);
		Run("up");
	}

	// then onto the airship's guns on the left, those on the right, and its engines, until its last engine goes and
	// the mission is won
	public void BeatTheAirship()
	{
		boss_vzducholod ship = Find("airship").GetComponent<boss_vzducholod>();
		RunUntil(() => ship.gameObject.active, 900);
		Run("down 160 330", "move 100 330");
		RunUntil(() => ship.rocket_left.GetComponent<destroyable>().IsDestroyed(), 600);
		Run("move 220 330");
		RunUntil(() => ship.engine_right.GetComponent<destroyable>().IsDestroyed(), 600);
		Run("move 115 330");
		RunUntil(() => ship.engine_left.GetComponent<destroyable>().IsDestroyed(), 600);
		Run("up");
		RunUntil(() => player_controller.s_paused, 400);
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
