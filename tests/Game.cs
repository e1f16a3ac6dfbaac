// Shared set-up: starts the example's scenes as the host does, in a fresh save folder unless told to keep it,
// with the promo server's address pointed at a closed local port unless a test gives its own.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All of this is static, so tests run one at a time, as the attribute above sets.
/// </summary>
static class Game
{
	public static StringWriter Log;

	public static MainManager Main
	{
		get { return MainManager.Instance; }
	}

	public static void Start(bool keepSaves = false, int proxyPort = 0, params (string key, int value)[] saved)
	{
		Engine.Reset();
		UM_InAppPurchaseManager.answerPaid = false;
		Advertisement.showResult = ShowResult.Finished;
		// Port 0 means a free port no one listens on, so promo requests fail fast.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + (proxyPort == 0 ? FreePort() : proxyPort));
		if (!keepSaves)
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		foreach ((string key, int value) in saved)
			ES2.Save(value, key);
		// Each start begins a new log before the host writes to it.
		Console.SetOut(Log = new StringWriter());
		Host.Start();
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Host.Do(command);
	}

	public static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	public static string Sprite(string name)
	{
		return GameObject.Find(name).GetComponent<UISprite>().spriteName;
	}

	public static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static int Saved(string key)
	{
		return ES2.Exists(key) ? ES2.Load<int>(key) : -1;
	}

	public static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint) listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}
}
