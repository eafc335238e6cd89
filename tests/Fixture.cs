// What every test starts from: the game as just installed and opened, with its own server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// The game keeps static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Fresh {
	static WebApplication server;
	public static string save, url;

	// Statics as at launch, an empty save folder, the server stand-in on a free loopback port
	// (or none), Menu loaded and one frame run.
	public static void Start(bool withServer = true) {
		StopServer();
		save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		url = "http://127.0.0.1:" + FreePort() + "/";
		if (withServer) server = GameServer.Start(url.TrimEnd('/'), DataFile());
		Restart();
	}

	// The game closed and opened again: statics as at launch, the same save folder and server.
	public static void Restart() {
		Settle();
		if (launch == null) {
			launch = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(Team).Assembly.GetTypes())
				if (!t.ContainsGenericParameters)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsLiteral && !f.IsInitOnly) launch[f] = Copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> f in launch) f.Key.SetValue(null, Copy(f.Value));
		Host.Start(url, save);
	}

	// The static values as the game was launched; collections are copied so that each run has its own.
	static Dictionary<FieldInfo, object> launch;
	static object Copy(object v) {
		return v is ICloneable && !(v is string) ? ((ICloneable)v).Clone() : v;
	}

	public static void StopServer() {
		// A POST that the last frames started (a goal, the ad) is answered before the server goes:
		// one cut off while connecting throws a SocketException past the game's catch, on its thread.
		if (server != null) System.Threading.Thread.Sleep(100);
		server?.StopAsync().Wait();
		server = null;
	}

	// The sample data: each server reads it afresh and changes it in memory only.
	public static string DataFile() {
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "README.md"))) dir = Path.GetDirectoryName(dir);
		return Path.Combine(dir, "stubs", "GameServer", "data.json");
	}

	public static int FreePort() {
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// What the game and the stand-ins log to standard output from now on (until the next Log).
	public static StringWriter Log() {
		SharedLog log = new SharedLog();
		Console.SetOut(log);
		log.writer = Console.Out;
		return log;
	}

	// Console.Out wraps the log in a writer that locks itself on each write; reading under the
	// same lock keeps a thread that logs meanwhile (a POST, a download) from tearing the text.
	class SharedLog : StringWriter {
		public TextWriter writer;
		public override string ToString() { lock (writer) return base.ToString(); }
	}

	// How many times the log holds the text.
	public static int Count(StringWriter log, string text) {
		return log.ToString().Split(text).Length - 1;
	}

	// Waits up to 5 s for what another thread (a POST, the server) does.
	public static void Until(Func<bool> done) {
		for (int i = 0; i < 100 && !done(); i++) System.Threading.Thread.Sleep(50);
	}

	// Runs frames until the flag downloads (threads that read the statics) have landed.
	public static void Settle() {
		for (int i = 0; i < 300 && ResourcesManager.pendingRequestCount() > 0; i++) {
			System.Threading.Thread.Sleep(10);
			Host.Frame();
		}
	}

	// Runs typed commands as the example reads them.
	public static void Do(params string[] commands) {
		foreach (string c in commands) Host.Do(c);
	}

	public static T Find<T>(string name) where T : Component {
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}
}
