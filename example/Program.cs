// The start: runs the game's server stand-in on this machine, loads the title and reads the player's
// typed commands (tap, type, swipe, wait, show, quit) from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program {
	public static void Main() {
		Application.persistentDataPath = System.Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
		Directory.CreateDirectory(Application.persistentDataPath);
		var server = new GameServer(Path.Combine(Application.persistentDataPath, "server.json"));
		server.Start(Environment.SERVER_PORT);
		Scenes.Install();
		Application.LoadLevel("title");
		Player.Wait(1);
		string line;
		while ((line = Console.ReadLine()) != null && Player.Command(line)) { }
		if (Application.isPlaying) Application.Quit();	// the app closed: PlayerPrefs are written
		server.Stop();
	}
}
