// Shared start of every test: a fresh save folder, the host booted at a scene, the output captured.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Console.SetOut(output);
	}

	// A new process starts with the static fields' first values: run every type initializer of the game again.
	protected void Boot(string scene = null)
	{
		foreach (Type t in typeof(GameManager).Assembly.GetTypes())
		{
			if (t.TypeInitializer != null && !t.ContainsGenericParameters)
			{
				t.TypeInitializer.Invoke(null, null);
			}
		}
		GameHost.Boot(scene);
	}

	protected void Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			GameHost.Command(c);
		}
	}

	protected string Output
	{
		get { return output.ToString(); }
	}

	protected string Look()
	{
		return GameHost.Look();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		AndroidInAppPurchaseManager.AnswerPaidForTest(false);
		IOSInAppPurchaseManager.AnswerPaidForTest(false);
		try { Directory.Delete(data, true); } catch (IOException) { }
	}
}
