using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// One run of the game as the example starts it: a fresh player folder, the server stand-in on a free port, the title.
public sealed class GameRun : IDisposable {
	/// <summary>
	/// Each run gets its own folder, so player data and the server file never carry over from
	/// another run.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	GameServer server;

	public GameRun() {
		Directory.CreateDirectory(dir);
		// Port 0 lets the system pick a free port. The listener is stopped at once so the server
		// can bind that port, and every Restart reuses it.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Environment.SERVER_PORT = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Restart();
		// this phone's player has been through the first-run tutorial (TutorialTests start over as a new player)
		foreach (TutorialState s in System.Enum.GetValues(typeof(TutorialState))) PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(s), 1);
	}

	// the app started again on the same phone: the same PlayerPrefs and server state
	public void Restart() {
		// The old server must let go of the port before the new one starts on it. On the first
		// call there is none yet.
		server?.Stop();
		Engine.Reset();
		SceneBase.UUID = null;
		Tutorial.tutorialFlg = null;
		Tutorial.viewingFlg = false;
		Util.setHitEnable(true);
		Util.setEnableColiderName(string.Empty);
		// This must be set before the server and the title start, so both use the run's folder.
		Application.persistentDataPath = dir;
		// Always the same file in the run's folder, so a restart keeps the server's state.
		server = new GameServer(Path.Combine(dir, "server.json"));
		server.Start(Environment.SERVER_PORT);
		Scenes.Install();
		Application.LoadLevel("title");
	}

	// a request sent through the game's DBAccessor, once its answer is in
	public static DBResult Send(string c, string f, params (string key, object value)[] fields) {
		// Every request carries the current uniqueID. Fields given with the same key replace
		// earlier ones.
		var post = new Hashtable { { "uniqueID", SceneBase.UUID } };
		foreach (var field in fields) post[field.key] = field.value;
		DBResult answer = null;
		Player.Wait(2);
		SceneBase.dbAccessor.loadStart(f, c, post, res => answer = res);
		// The test fails if no answer comes within the default 600 frames.
		Xunit.Assert.True(WaitUntil(() => answer != null));
		return answer;
	}

	// the player made as the profile makes it
	public static void CreatePlayer(string name = "たま") {
		Send("Index", "userCreate", ("name", name), ("birthday", "1996-05-01"));
	}

	// the app started again and the start button tapped: a returning player's home
	public void StartAgain() {
		Restart();
		Player.Wait(60);
		Player.Tap("ButtonStart");
		Xunit.Assert.True(WaitUntil(() => Application.loadedLevelName == "home" && Player.Find("canLabel") != null));
		Player.Wait(2);
	}

	/// <summary>
	/// Waits up to `maxFrames` frames, one at a time. `done` is checked once more after the loop,
	/// so a condition met on the last frame still counts. With 0 frames it is checked only once.
	/// </summary>
	public static bool WaitUntil(Func<bool> done, int maxFrames = 600) {
		for (int i = 0; i < maxFrames && !done(); i++) Player.Wait(1);
		return done();
	}

	public static string Label(string name) {
		var go = Player.Find(name);
		// Null when no such object exists. An object found without a UILabel would throw.
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	public void Dispose() {
		server.Stop();
		Engine.Reset();
		// Deletes the whole folder, with the server file and the saved photos' cache in it.
		Directory.Delete(dir, true);
	}
}
