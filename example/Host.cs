// Console host: plays Unity's part for the scripts. It builds the Loading and Game scenes (the engine scenes are
// not written: the tables below stand for them), starts with Loading, runs frames until the game has started,
// then reads one command a line from standard input and runs one frame after each.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Host
{
	// name|parent|components, one object a line; a parent comes before its children
	const string LoadingScene = "loading||UISprite LoadingScript";
	/// <summary>
	/// Rows are split on newlines and trimmed, so the blank first row and the indentation vanish;
	/// each component name must match a type's simple name.
	/// </summary>
	const string GameScene = @"
black||
title||UISprite
penguin||UISprite
Infopopup||
Label - Info Text|Infopopup|UILabel
info 1|Infopopup|UISprite
btn_start||UISprite StartClick
btn_more||UISprite
btn_settings||
btn_store||UISprite StoreClick
btn_items||UISprite
Label - Score||UILabel
money||
Label - Coin|money|UILabel
pause||
PauseMenu||
btn_play|PauseMenu|
btn_replay|PauseMenu|
01_home|PauseMenu|
03_play|PauseMenu|UISprite ShareClick
Endpopup||
Label - Score Text|Endpopup|UILabel
Label - End Score|Endpopup|UILabel
Label - Best Score|Endpopup|UILabel
Label - Highscore|Endpopup|UILabel
fx_effect|Endpopup|
Store||
store_title|Store|UISprite
Label - Coin3|Store|UILabel
btn_buy1|Store|UISprite
btn_buy2|Store|UISprite
btn_buy3|Store|UISprite
btn_buy4|Store|UISprite
store_close|Store|StoreCloseClick
Items||
btn_use1|Items|UISprite UseClick
btn_use2|Items|UISprite UseClick
btn_use3|Items|UISprite UseClick
btn_use4|Items|UISprite UseClick
btn_use5|Items|UISprite UseClick
btn_use6|Items|UISprite UseClick
Settings||
settings_bg|Settings|UISprite
btn_video|Settings|UISprite VideoClick
Label - Coin2|Settings|UILabel
btn_remove|Settings|UISprite
btn_restore|Settings|
restore_cover|Settings|UISprite
toggle_on|Settings|UISprite ToggleButton
toggle_on2|Settings|UISprite ToggleButton
settings_close|Settings|SettingsCloseClick
AWAS||
awas_bg|AWAS|UISprite
banner|AWAS|SpriteRenderer
btn_playnow|AWAS|UISprite TweenScale
MusicSource||AudioSource
GameController||AudioSource ZIRGameController GameScript";

	/// <summary>
	/// Index of the latest table only: Build replaces it, so once Game is built the Loading objects
	/// are not in it.
	/// </summary>
	static Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>();

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			Do(line);
	}

	public static void Start()
	{
		// Levels must be registered first, because Engine.Frame builds a queued level by looking
		// its name up here.
		Engine.Levels["Loading"] = () => Build(LoadingScene);
		Engine.Levels["Game"] = BuildGame;
		Application.LoadLevel("Loading");
		// LoadLevel only queues; frames run until MainManager._instance has its m_GameController,
		// giving up silently after ten.
		for (int i = 0; i < 10 && !(MainManager._instance && MainManager._instance.m_GameController); i++)
			Engine.Frame();
	}

	static void BuildGame()
	{
		Build(GameScene);
		// Runs inside Engine.Frame after every Awake of this level but before any Start, so the
		// tags, the disabled tween and the clips are ready when the scripts start.
		for (int i = 1; i <= 6; i++)
			scene["btn_use" + i].tag = "Use" + i;
		scene["btn_playnow"].GetComponent<TweenScale>().enabled = false;
		GameScript game = scene["GameController"].GetComponent<GameScript>();
		game.EndSound = new AudioClip { name = "end" };
		game.WinSound = new AudioClip { name = "win" };
	}

	static void Build(string table)
	{
		// A component name that matches no type makes First throw.
		Type[] types = typeof(GameObject).Assembly.GetTypes().Concat(typeof(GameScript).Assembly.GetTypes()).ToArray();
		scene = new Dictionary<string, GameObject>();
		foreach (string row in table.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			string[] cells = row.Split('|');
			GameObject o = scene[cells[0]] = new GameObject(cells[0]);
			if (cells[1] != string.Empty)
				o.transform.parent = scene[cells[1]].transform;
			// Each component's Awake runs as it is added, in the listed order.
			foreach (string component in cells[2].Split(' ', StringSplitOptions.RemoveEmptyEntries))
				o.AddComponent(types.First(t => t.Name == component));
		}
	}

	public static void Do(string line)
	{
		// Only the first space splits, so "click Label - Coin" targets "Label - Coin".
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "click":
				// Find sees only objects active in the hierarchy, so a button in a hidden panel
				// needs open first.
				GameObject tapped = GameObject.Find(arg);
				if (tapped)
					tapped.SendMessage("OnClick");
				else
					Console.WriteLine("no active object named " + arg);
				break;
			case "open":
				// Sets only the object's own flag; an unknown name throws, and a child of an
				// inactive parent stays hidden.
				scene[arg].SetActive(true);
				break;
			case "buy":
				scene["GameController"].GetComponent<GameScript>().BuyCoin(arg);
				break;
			case "score":
				// A non-number throws, uncaught, and ends the program.
				MainManager.Instance.SetScore(int.Parse(arg));
				break;
			case "gameover":
				MainManager.Instance.GameOver();
				break;
			case "frames":
				// Starts at 1 because one more frame follows the switch: "frames 3" runs two here
				// plus one, and "frames 0" still runs one.
				for (int i = 1; i < int.Parse(arg); i++)
					Engine.Frame();
				break;
			case "state":
				foreach (GameObject o in scene.Values.Where(o => o.activeInHierarchy))
				{
					UILabel label = o.GetComponent<UILabel>();
					UISprite sprite = o.GetComponent<UISprite>();
					// Label text is shown in preference to a sprite name.
					Console.WriteLine(o.name + (label ? " \"" + label.text + "\"" : sprite ? " [" + sprite.spriteName + "]" : string.Empty));
				}
				break;
			default:
				Console.WriteLine("commands: click NAME, open NAME, buy PRODUCT, score N, gameover, frames N, state");
				// Returning skips the frame, so the help text never advances the game.
				return;
		}
		Engine.Frame();
	}
}
