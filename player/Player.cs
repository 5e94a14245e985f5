// The start: does the engine's part of running the game. It builds scene 0 and runs frames on the
// commands typed on standard input, one a line; the end of input closes the app.
//   OBJECT[#N] METHOD [ARGUMENT]   a tap: SendMessage to the (N-th) active object of that name
//   key Escape                     the back key
//   wait SECONDS                   lets game time run
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
	public static void Main()
	{
		Start();
		for (string line; !Engine.over && (line = Console.ReadLine()) != null;)
			Run(line);
		Engine.Shutdown();
	}

	public static void Start()
	{
		Engine.scenes = new Action[] { Scenes.Logo, Scenes.Title, Scenes.Game };
		Engine.Load(0);
	}

	// Each command runs at least one frame.
	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words[0] == "key")
			Input.Press(Enum.Parse<KeyCode>(words[1]));
		else if (words.Length == 2 && words[0] == "wait")
			for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 1; frames--)
				Engine.Frame();
		else if (words.Length >= 2)
		{
			string[] target = words[0].Split('#');
			int n = target.Length > 1 ? int.Parse(target[1]) : 0;
			GameObject receiver = Engine.All().Where(g => g.activeInHierarchy && g.name == target[0]).ElementAtOrDefault(n);
			if (receiver == null)
				Console.WriteLine("no active " + words[0]);
			else
				receiver.SendMessage(words[1], words.Length > 2 ? words[2] : null);
		}
		else
			Console.WriteLine("commands: OBJECT[#N] METHOD [ARGUMENT], key Escape, wait SECONDS");
		Engine.Frame();
	}
}
