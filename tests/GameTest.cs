// Shared start of every test: a fresh copy of the game (as a new process would have), a fresh save folder,
// the host booted at a scene, the output captured.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	static bool inside = false;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		if (inside)
		{
			Directory.CreateDirectory(data);
			Environment.SetEnvironmentVariable("GAME_DATA", data);
			Console.SetOut(output);
		}
	}

	// Every test begins with `if (Isolated()) return;`: the calling test runs again in its own load context,
	// where the game's and the host's static fields start fresh, as in a new process.
	protected bool Isolated(params object[] args)
	{
		if (inside)
		{
			return false;
		}
		MethodBase test = new StackFrame(1).GetMethod();
		Fresh context = new Fresh();
		using (context.EnterContextualReflection())
		{
			Assembly copy = context.LoadFromAssemblyPath(typeof(GameTest).Assembly.Location);
			copy.GetType("GameTest").GetField("inside", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
			MethodBase run = copy.ManifestModule.ResolveMethod(test.MetadataToken);
			IDisposable instance = (IDisposable)Activator.CreateInstance(run.DeclaringType);
			try
			{
				run.Invoke(instance, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
				instance.Dispose();
			}
		}
		return true;
	}

	class Fresh : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			// The formatter keeps the types it resolved, so each copy of the game gets its own.
			bool own = name.Name == "Game" || name.Name == "Host" || name.Name == "Tests" || name.Name == "System.Runtime.Serialization.Formatters";
			return own ? LoadFromAssemblyPath(path) : null;
		}
	}

	protected void Boot(string scene = null)
	{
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
		if (inside)
		{
			Console.SetOut(console);
			try { Directory.Delete(data, true); } catch (IOException) { }
			// the engine reports a script's exception and goes on, as Unity does: no test may cause one
			Assert.DoesNotContain("Exception: ", Output);
		}
	}
}
