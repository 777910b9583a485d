using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// One run of the game as the example starts it: a fresh player folder, the server stand-in on a free port, the title.
public sealed class GameRun : IDisposable {
	readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	GameServer server;

	public GameRun() {
		Directory.CreateDirectory(dir);
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Environment.SERVER_PORT = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Restart();
	}

	// the app started again on the same phone: the same PlayerPrefs and server state
	public void Restart() {
		server?.Stop();
		Engine.Reset();
		SceneBase.UUID = null;
		Application.persistentDataPath = dir;
		server = new GameServer(Path.Combine(dir, "server.json"));
		server.Start(Environment.SERVER_PORT);
		Scenes.Install();
		Application.LoadLevel("title");
	}

	public static bool WaitUntil(Func<bool> done, int maxFrames = 600) {
		for (int i = 0; i < maxFrames && !done(); i++) Player.Wait(1);
		return done();
	}

	public static string Label(string name) {
		var go = Player.Find(name);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	public void Dispose() {
		server.Stop();
		Engine.Reset();
		Directory.Delete(dir, true);
	}
}
