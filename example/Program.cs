// The start: loads the m-prefixed menu (or the scene named on the command line) and plays typed lines.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Reset();
		Game.Register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "mMenu");
		Host.Run(0.5f);
		if (!Console.IsInputRedirected)
			Console.WriteLine("Type: click NAME | call Type.Method [arg] | type NAME TEXT | key NAME | axis NAME VALUE | wait SECONDS | show | load SCENE | room NAME MAP | join NAME | quit");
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
