// The start: loads the start scene (or the scene named on the command line) and plays typed lines.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Reset();
		// The player the game runs as: the desktop player, or PLATFORM=Android (touch controls, no keyboard).
		string platform = Environment.GetEnvironmentVariable("PLATFORM");
		if (!string.IsNullOrEmpty(platform))
			Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform);
		Game.Register();
		if (args.Length > 0)
			Application.LoadLevel(args[0]);
		else
			Application.LoadLevel(0);
		Host.Run(args.Length > 0 ? 0.5f : 2);
		if (!Console.IsInputRedirected)
			Console.WriteLine("Type: click NAME | call Type.Method [arg] | type NAME TEXT | alert BUTTON | key NAME | press NAME | touch ID X Y PHASE | drag NAME X Y | axis NAME VALUE | wait SECONDS | show | load SCENE | room NAME MAP | join NAME | quit");
		Session session = new Session(Console.Out);
		session.Show();
		string line;
		while (!Application.isQuit && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (!session.Do(line)) break;
		}
	}
}
