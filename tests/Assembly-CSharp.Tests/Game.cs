using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on a fresh engine and an empty PlayerPrefs file, and runs host commands.
public sealed class Game : IDisposable
{
	readonly string m_prefs = Path.GetTempFileName();

	public Game(int level)
	{
		Engine.Reset();
		Input.Reset();
		File.Delete(m_prefs);
		Levels.Start(level, m_prefs, 1);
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

	public List<GUIDrawCall> Drawn(string kind)
	{
		return GUI.s_draw_list.FindAll(call => call.kind == kind);
	}

	public void Dispose()
	{
		File.Delete(m_prefs);
	}
}
