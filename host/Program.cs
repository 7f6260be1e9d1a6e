// The start: builds the first scene (or the one named) and plays it from commands read on standard input.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		GameHost.Boot(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!GameHost.Command(line))
			{
				break;
			}
		}
		if (Engine.quit)
		{
			Console.WriteLine("[quit]");
		}
	}
}
