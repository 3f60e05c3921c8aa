using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the player, as a user starts it: level 0 loaded, commands typed, what the game logs captured.
public sealed class Session : IDisposable
{
	readonly StringWriter log = new StringWriter();
	public Player Player;

	public Session()
	{
		EngineHost.Reset();
		EngineHost.prefsPath = Path.Combine(Path.GetTempPath(), "fns-" + Guid.NewGuid() + ".json");
		Console.SetOut(log);
		Player = new Player(log);
		Player.Start();
	}

	public string Log { get { return log.ToString(); } }

	public int Count(string logged)
	{
		return Log.Split(logged).Length - 1;
	}

	public PlayerPreferences Prefs { get { return GameObject.FindWithTag("PlayerPreferences").GetComponent<PlayerPreferences>(); } }

	public Game Game { get { return GameObject.FindWithTag("GameController").GetComponent<Game>(); } }

	public Menu Menu { get { return GameObject.FindWithTag("MenuController").GetComponent<Menu>(); } }

	public void Run(params string[] commands)
	{
		foreach (string command in commands)
			Player.Run(command);
	}

	public string Screen()
	{
		int start = log.GetStringBuilder().Length;
		Player.Run("screen");
		return log.ToString().Substring(start);
	}

	// From the menu, a new game, until the night has started in the tunnels room.
	public void StartNight()
	{
		Run("wait 1", "click OnClickStartNewGame", "wait 9");
	}

	// A restart of the application: the engine starts over and reads what was saved.
	public void Restart()
	{
		string path = EngineHost.prefsPath;
		EngineHost.Reset();
		EngineHost.prefsPath = path;
		Player = new Player(log);
		Player.Start();
	}

	// Single frames until the level is loaded: its objects are awake, not yet started, so a test can set scene values.
	public void UntilLevel(int level)
	{
		while (EngineHost.loadedLevel != level)
			Player.Run("wait 0.01");
	}

	public bool Exists(string name)
	{
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			if (obj.name == name)
				return true;
		}
		return false;
	}

	// Tunes the night so that one wall is the whole dig, the bomb goes off after the given seconds, and starts it.
	public void StartShortNight(int bombTimer)
	{
		NightSettings[] nights = Prefs.NightsSettings;
		for (int i = 0; i < nights.Length; i++)
		{
			nights[i].totalBlocks = 5;
			nights[i].blockLives = 1;
			nights[i].blockCrackEffect = 1;
			nights[i].bombTimer = bombTimer;
		}
		StartNight();
	}

	public void DigWall()
	{
		for (int i = 0; i < 6; i++)
			Run("hold Block" + i, "wait 1.5");
		Run("up", "wait 1");
	}

	// The whole escape: dig, set the bomb, wait in the tunnels room for the blast, walk out through the blown tunnel.
	public void Escape()
	{
		Run("click OnClickButtonDigRoom", "wait 2");
		DigWall();
		Run("click OnClickButtonTunnelsRoom", "wait 2");
		for (int i = 0; i < 60 && !Game.IsEnd; i++)
			Run("wait 1");
		Run("click OnClickButtonDigRoom", "wait 8");
	}

	// A night of the level's own data, played as the README tells: a wall dug at a time, then each torch refilled and
	// the monster scared off, the vent run every other round, until the bomb has gone off; then out through the blown tunnel.
	public void WinNight()
	{
		for (int round = 0; !Game.IsEnd; round++)
		{
			if (!Game.bombController.IsSet)
			{
				Run("click OnClickButtonDigRoom", "wait 2");
				foreach (int block in new[] { 0, 1, 2, 3, 5 })
					Run("hold Block" + block, "wait 3.2");
				Run("up", "click OnClickButtonTunnelsRoom", "wait 3");
			}
			for (int tunnel = 1; tunnel <= 4; tunnel++)
				Run("tap " + tunnel, "wait 1", "press buttonAddFuel", "wait 1.5", "release", "click buttonScare", "wait 1.1", "click OnClickButtonTunnelsRoom", "wait 1");
			if (round % 2 == 1)
				Run("click OnClickButtonVentRoom", "wait 2", "hold ventStartButton", "wait 3", "up", "click OnClickButtonTunnelsRoom", "wait 2");
		}
		Run("click OnClickButtonDigRoom", "wait 8");
	}

	public void Dispose()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		File.Delete(EngineHost.prefsPath);
	}
}
