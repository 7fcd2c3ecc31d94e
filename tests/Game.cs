using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, from main_menu with no saved settings, and feeds it lines.
public abstract class Game
{
	protected const string TwoPlayers = "tap 640 480\ntype Alexandrina\ntap 640 630\ntap 1141 493\ntype Bob\ntap 640 630\ntap 1141 293\ntap 640 630\nwait 0.1";
	protected const string Solo = "tap 640 610\nwait 0.1";
	protected const string Done = "tap 1140 110";
	readonly StringWriter output = new StringWriter();

	protected Game(bool editor = false)
	{
		File.Delete(Engine.prefsFile);
		(Engine.width, Engine.height) = (1280, 800);
		Console.SetOut(output);
		Start(editor);
	}

	// Starts the game (again, with the settings saved so far) and returns what the start printed.
	protected string Start(bool editor = false)
	{
		int from = output.ToString().Length;
		Host.Start(editor);
		return output.ToString().Substring(from);
	}

	// Runs the lines and returns what they printed.
	protected string Run(string lines)
	{
		int from = output.ToString().Length;
		foreach (var line in lines.Split('\n'))
			Host.Run(line);
		return output.ToString().Substring(from);
	}

	protected static string Screen => string.Join("\n", Engine.screen);

	protected static Vector3 At(string name) => GameObject.Find(name).transform.position;
}
