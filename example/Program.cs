using System;
using UnityEngine;

// The start: does the engine's part (registers the scenes, loads Boot, steps frames) and prints what the user would see.
public static class Program
{
	public static void Main()
	{
		EngineHost.RegisterScene("Boot", () => { });
		EngineHost.LoadScene("Boot");
		EngineHost.Step(30);
		Console.WriteLine("Frames run: " + Time.frameCount);
	}
}
