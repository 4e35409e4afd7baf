using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
/// <summary>
/// Holds the player, made on first use.
/// </summary>
public class GameManager
{
	static GameManager instance;
	public static GameManager Instance
	{
		get { return instance ?? (instance = new GameManager()); }
	}
	public Player _player = new Player();
}

/// <summary>
/// The player: reads the saved profile when made, writes it on saveProfile.
/// </summary>
public class Player
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
	public PlayerForever playerForever;

	public Player()
	{
		playerForever = File.Exists(ProfilePath) ? JsonSerializer.Deserialize<PlayerForever>(File.ReadAllText(ProfilePath), options) : new PlayerForever();
	}

	string ProfilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "profile.json"); }
	}

	public void saveProfile()
	{
		File.WriteAllText(ProfilePath, JsonSerializer.Serialize(playerForever, options));
	}
}

/// <summary>
/// The saved profile.
/// </summary>
public class PlayerForever
{
	// Server time of the last daily claim, in seconds; 0 when nothing was claimed.
	public int _localSaveTime;
	public int _sevenDayNum;
	public bool _dailyDaysBreak;
	public List<string> _clothArray = new List<string>();
	public int _gold;
	public int _diamond;
	// Unlocked picture and ending IDs, and unlocked story event IDs.
	public List<string> _CGArray = new List<string>();
	public List<string> _StoryArray = new List<string>();
}
