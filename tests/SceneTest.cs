using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine, a new profile and a host with every feature on; the time
/// server from stubs/ answers on 127.0.0.1. What the game and the host print is kept in output.
/// </summary>
public abstract class SceneTest
{
	static readonly int timePort = StartTimeServer();
	protected static string TimeUrl => "http://127.0.0.1:" + timePort + "/";
	protected static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	protected static PlayerForever Profile => GameManager.Instance._player.playerForever;
	protected readonly StringWriter output = new StringWriter();

	protected SceneTest()
	{
		foreach (GameObject g in Engine.objects.ToList())
			UnityEngine.Object.Destroy(g);
		Engine.Frame(0);
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		GameManager.Instance._player = new Player();
		cn.pridelio.Wrapper.switchedOff.Clear();
		Console.SetOut(output);
	}

	protected static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	static int StartTimeServer()
	{
		int port = FreePort();
		TimeServer.Start(port);
		return port;
	}

	/// <summary>Runs frames until the condition holds, for three seconds at most.</summary>
	protected static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++)
		{
			Engine.Frame(0.01f);
			Thread.Sleep(10);
		}
	}

	/// <summary>Runs frames for that much game time.</summary>
	protected static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.05f)
			Engine.Frame(0.05f);
	}
}
