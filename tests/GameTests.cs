// One test for each thing the game does, through the example's scenes, then the rules that each rests on.
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Game;

/// <summary>
/// Tests share static state (Game.Log, Advertisement.showResult,
/// UM_InAppPurchaseManager.answerPaid, HttpClient.DefaultProxy), so the assembly disables parallel
/// runs. A second Start inside one test acts as a restart. Each Start swaps in a new StringWriter,
/// so log checks only see output from the latest start.
/// </summary>
public class GameTests
{
	[Fact]
	public void LoadingShowsTheLanguageThenLoadsTheGame()
	{
		Start();	// the host's start says how the levels are built; then load Loading again, a frame at a time
		// Resetting the engine clears what Host.Start built. After one frame only the language
		// sprite of Loading is up; after a second frame the game scene has replaced it.
		Engine.Reset();
		Application.LoadLevel("Loading");
		Engine.Frame();
		Assert.Equal("loading_English", Sprite("loading"));
		Engine.Frame();
		Assert.True(Shown("GameController"));
		Assert.False(Shown("loading"));
	}

	[Fact]
	public void GameStartReadsSavedDataBack()
	{
		// Values are saved before Host.Start, so the game reads them at start-up. CAR_ARRAY1 = 1
		// owns car index 1, and index 0 reads as owned with no key, giving {1,1,0,0,0,0}.
		// SELECTED_CAR 1 shows sprite "car2", which is the index plus one.
		Start(false, 0, ("HIGHSCORE", 300), ("SELECTED_CAR", 1), ("TOTAL_COIN", 700), ("CAR_ARRAY1", 1));
		Assert.Equal(300, Main.iHighScore);
		Assert.Equal(700, Main.iTotalCoin);
		Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, Main.CarArray);
		Assert.Equal("car2", Sprite("penguin"));
		Assert.Equal("selected", Main.UseArray[1].GetComponent<UISprite>().spriteName);
		// Log holds the console output of Host.Start, which proves connection, ad and promo set-up
		// ran during start.
		foreach (string line in new[] { "Connected", "Unity Ads: initialised", "LoadAWAS", "Ads: banner 1" })
			Assert.Contains(line, Log.ToString());
		foreach (string hidden in new[] { "Store", "Items", "Settings", "Endpopup", "AWAS", "pause", "Label - Score", "money" })
			Assert.False(Shown(hidden), hidden);
		// With no MUSIC or SOUND key saved, music plays at 0.5 and sound is at 1.
		Assert.Equal((1, 0.5f, true, 1f), (Main.iSelectedCar, Main.m_MusicSource.volume, Main.m_MusicSource.isPlaying, Main.m_SoundSource.volume));
		Do("open Settings");
		Assert.Equal(("toggle_on", "toggle_on"), (Sprite("toggle_on"), Sprite("toggle_on2")));
	}

	[Theory]
	[InlineData("ja-JP", "購入", "menu_Japanese", "share_en", "ジグザクカー")]
	[InlineData("tr-TR", "SATIN AL", "menu_Turkish", "share_tr", "ZikZak Arabalar")]
	[InlineData("en-US", "BUY", "", "share_en", "I got")]
	public void LocalisationFollowsTheSystemLanguage(string culture, string buy, string title, string share, string shareText)
	{
		// The UI culture is process-wide, so the finally block restores it. That keeps later tests
		// on the culture they started with.
		CultureInfo before = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		try
		{
			Start();
			Assert.Equal(buy, Main.strBuy);
			// Under en-US the title sprite stays empty. Japanese and Turkish each get their own
			// menu sprite.
			Assert.Equal(title, Sprite("title"));
			Assert.StartsWith(shareText, Main.strShare);
			Do("open 03_play");
			Assert.Equal(share, Sprite("03_play"));
		}
		finally
		{
			CultureInfo.CurrentUICulture = before;
		}
	}

	[Fact]
	public void StartRunHidesTheMenuAndUnpauses()
	{
		Start();
		Do("click btn_start");
		Assert.False(Shown("btn_start"));
		Assert.True(Shown("pause") && Shown("Label - Score") && Shown("money"));
		Assert.Contains("ZIRGameController: Unpause", Log.ToString());
	}

	[Fact]
	public void ScoreShowsTenTimesAndCoinsAdded()
	{
		Start(false, 0, ("TOTAL_COIN", 100));
		// The score label shows ten times the score, but coins get the raw score: with 100 saved,
		// score 12 gives "SCORE: 120" and 100 + 12 = 112 coins.
		Do("click btn_start", "score 12");
		Assert.Equal("SCORE: 120", Label("Label - Score"));
		Assert.Equal("112", Label("Label - Coin"));
	}

	[Theory]
	[InlineData(100, "score 12", true, 120, null)]
	[InlineData(120, "score 12", true, 120, null)]
	[InlineData(500, "score 12", false, 500, "BEST SCORE: 500")]
	[InlineData(-1, "score 0", false, -1, null)]
	public void GameOverShowsHighOrBestScore(int best, string score, bool high, int saved, string bestText)
	{
		// A negative best seeds nothing, so Saved("HIGHSCORE") starts at -1.
		Start(false, 0, best < 0 ? new (string, int)[0] : new[] { ("HIGHSCORE", best) });
		Do("click btn_start", score, "gameover");
		Assert.False(Main.m_MusicSource.isPlaying);
		Assert.Equal("" + Main.iScore, Label("Label - End Score"));
		// A run of 120 against a best of 100 or 120 counts as high, so a tie wins. Against 500 the
		// best label shows instead and 500 stays saved. A score of 0 with nothing saved writes no
		// HIGHSCORE.
		Assert.Equal((high, high), (Shown("Label - Highscore"), Shown("fx_effect")));
		Assert.Equal(saved, Saved("HIGHSCORE"));
		Assert.Equal(bestText, Shown("Label - Best Score") ? Label("Label - Best Score") : null);
	}

	[Fact]
	public void InterstitialEverySecondGameOverNeverWhenPremium()
	{
		Start();
		Do("gameover");
		Assert.DoesNotContain("Ads: interstitial", Log.ToString());
		Do("gameover");
		Assert.Contains("Ads: interstitial", Log.ToString());
		// The interstitial shows on the second game over only. With PREMIUM saved, even two game
		// overs in the fresh log show none.
		Start(false, 0, ("PREMIUM", 1));
		Do("gameover", "gameover");
		Assert.DoesNotContain("Ads: interstitial", Log.ToString());
	}

	[Fact]
	public void StoreOpensWithTheTotalAndCloses()
	{
		Start(false, 0, ("TOTAL_COIN", 250));
		Do("click btn_store");
		Assert.True(Shown("Store"));
		Assert.False(Shown("btn_start"));
		Assert.Equal("250", Label("Label - Coin3"));
		Do("click store_close");
		Assert.False(Shown("Store"));
		Assert.True(Shown("btn_start"));
	}

	[Fact]
	public void BuyCoinsAddsOnlyWhenPaid()
	{
		Start(false, 0, ("TOTAL_COIN", 250));
		// With answerPaid false the purchase adds nothing and saves nothing. Once answerPaid is
		// true, Coin2 adds 1000: 250 becomes 1250.
		Do("click btn_store", "buy Coin2");
		Assert.Equal(250, Main.iTotalCoin);
		Assert.Equal(250, Saved("TOTAL_COIN"));
		UM_InAppPurchaseManager.answerPaid = true;
		Do("buy Coin2");
		Assert.Equal(1250, Saved("TOTAL_COIN"));
		Assert.Equal("1250", Label("Label - Coin3"));
	}

	[Fact]
	public void RemoveAdsReloadsWithoutAds()
	{
		Start();
		UM_InAppPurchaseManager.answerPaid = true;
		Do("buy RemoveAds");
		Assert.Contains("Ads: banner 1 destroyed", Log.ToString());
		Assert.Equal(1, Saved("PREMIUM"));
		// Split gives one more piece than there are matches, so 2 means "Start Done" was logged
		// twice, once at start and once at the reload after buying. The reload creates no second
		// banner.
		Assert.Equal(2, Log.ToString().Split("Start Done").Length - 1);
		Assert.DoesNotContain("Ads: banner 2", Log.ToString());
		Do("open Settings");
		Assert.False(Shown("btn_remove") || Shown("btn_restore"));
	}

	[Fact]
	public void CarShopBuysAndSelectsALockedCar()
	{
		Start(false, 0, ("TOTAL_COIN", 600));
		// With 600 coins, btn_use2 buys car index 1, leaving 100. It saves the car as owned and
		// selected, closes Items and tells the controller to set up the player.
		Do("open Items", "click btn_use2");
		Assert.Equal(100, Saved("TOTAL_COIN"));
		Assert.Equal(1, Saved("CAR_ARRAY1"));
		Assert.Equal(1, Saved("SELECTED_CAR"));
		Assert.Equal("car2", Sprite("penguin"));
		Assert.False(Shown("Items"));
		Assert.True(Shown("btn_start"));
		Assert.Contains("ZIRGameController: SetupPlayer", Log.ToString());
		Do("open Items");
		// On reopening, owned buttons sit at y -13 and the locked car's buy button at -35. The
		// selected car shows "selected" and the other owned car "select".
		Assert.Equal(("select_English", -13f), (Sprite("btn_use1"), GameObject.Find("btn_use1").transform.localPosition.y));
		Assert.Equal(("selected", -13f), (Sprite("btn_use2"), GameObject.Find("btn_use2").transform.localPosition.y));
		Assert.Equal(("buy_English", -35f), (Sprite("btn_use3"), GameObject.Find("btn_use3").transform.localPosition.y));
		Assert.Equal(-179f, GameObject.Find("btn_use4").transform.localPosition.y);
	}

	[Fact]
	public void CarShopWithTooFewCoinsOpensTheStore()
	{
		Start(false, 0, ("TOTAL_COIN", 600));
		// With 600 coins btn_use3 buys nothing: Items closes, Store opens, and coins, selection
		// and CAR_ARRAY2 stay unchanged.
		Do("open Items", "click btn_use3");
		Assert.False(Shown("Items"));
		Assert.True(Shown("Store"));
		Assert.Equal("600", Label("Label - Coin3"));
		Assert.Equal((600, 0, -1), (Main.iTotalCoin, Main.iSelectedCar, Saved("CAR_ARRAY2")));
	}

	[Fact]
	public void CarShopSelectsAnOwnedCarWithoutPaying()
	{
		Start(false, 0, ("CAR_ARRAY3", 1), ("TOTAL_COIN", 10));
		// An owned car is selected without a charge, so the 10 coins remain.
		Do("open Items", "click btn_use4");
		Assert.Equal((3, 10), (Saved("SELECTED_CAR"), Main.iTotalCoin));
		Assert.Equal("car4", Sprite("penguin"));
	}

	[Fact]
	public void RewardedVideoAddsFiftyCoins()
	{
		Start();
		// A skipped video pays nothing and keeps the button. A finished one saves 50 coins,
		// starting from no saved total, and hides the button.
		Advertisement.showResult = ShowResult.Skipped;
		Do("open Settings", "click btn_video");
		Assert.Equal(-1, Saved("TOTAL_COIN"));
		Assert.True(Shown("btn_video"));
		Advertisement.showResult = ShowResult.Finished;
		Do("click btn_video");
		Assert.Equal(50, Saved("TOTAL_COIN"));
		Assert.False(Shown("btn_video"));
		Assert.Equal("50", Label("Label - Coin2"));
	}

	[Fact]
	public void ShareSendsTheScoreWithAScreenshot()
	{
		Start();
		// The shared text carries the displayed score (12 × 10 = 120). The banner is destroyed
		// before sharing.
		Do("score 12", "open 03_play", "click 03_play");
		Assert.Contains("Ads: banner 1 destroyed", Log.ToString());
		Assert.Contains("Share: ZigZag Cars: Forest: I got 120 points in ZigZag Cars: Forest! https://itunes.apple.com/app/idYOUR_APP_ID (720x1280 screenshot)", Log.ToString());
	}

	[Fact]
	public void SettingsCloseBringsTheMenuBack()
	{
		Start();
		Do("click btn_start", "open Settings", "click settings_close");
		Assert.False(Shown("Settings"));
		Assert.True(Shown("btn_start") && Shown("title"));
	}

	[Fact]
	public void TogglesFlipSaveAndComeBackOnTheNextStart()
	{
		Start();
		Do("open Settings", "click toggle_on", "click toggle_on2");
		Assert.Equal((0, 0), (Saved("MUSIC"), Saved("SOUND")));
		Assert.Equal((0f, 0f), (Main.m_MusicSource.volume, Main.m_SoundSource.volume));
		Assert.Equal("toggle_off", Sprite("toggle_on"));
		// keepSaves keeps the same save folder, so the toggles saved as 0 come back as off with
		// both volumes at 0.
		Start(true);
		Assert.False(Main.bMusic || Main.bSound);
		Assert.Equal((0f, 0f), (Main.m_MusicSource.volume, Main.m_SoundSource.volume));
		Do("open Settings", "click toggle_on");
		// Turning music back on saves 1 and restores volume 0.5 with playback.
		Assert.Equal((1, 0.5f, true), (Saved("MUSIC"), Main.m_MusicSource.volume, Main.m_MusicSource.isPlaying));
		Assert.Equal(("toggle_on", "toggle_off"), (Sprite("toggle_on"), Sprite("toggle_on2")));
	}

	[Fact]
	public void CrossPromotionShowsAnotherGameEachStart()
	{
		int port = FreePort();
		string root = Path.GetFullPath(Path.Combine(System.AppContext.BaseDirectory, "../../../.."));
		using Process server = Process.Start("python3", new[] { Path.Combine(root, "stubs/promo-server/serve.py"), "" + port });
		try
		{
			// This waits up to 50 × 100 ms for the server to accept connections before the game
			// starts.
			for (int i = 0; i < 50 && !Listening(port); i++)
				Thread.Sleep(100);
			Start(false, port);
			// Three frames let the promo download finish and the popup appear. The first pick
			// saves LAST_IDX 0.
			Do("frames 3");
			Assert.Equal(0, Saved("LAST_IDX"));
			Assert.True(Shown("AWAS") && Shown("banner") && Shown("btn_playnow"));
			Assert.False(Shown("btn_start"));
			Assert.True(GameObject.Find("btn_playnow").GetComponent<TweenScale>().enabled);
			Assert.NotEmpty(Main.m_Banner.sprite.texture.bytes);
			// neither the last one shown nor this game (1): after 0 comes 2, after 2 comes 0; repeated, as the pick is random
			for (int i = 0; i < 6; i++)
			{
				int last = Saved("LAST_IDX");
				Start(true, port);
				Do("frames 3");
				// 2 - last gives 0 → 2 and 2 → 0.
				Assert.Equal(2 - last, Saved("LAST_IDX"));
				Assert.True(Shown("AWAS"));
			}
			// With PREMIUM saved, no promo popup appears even though the server is up.
			ES2.Save(1, "PREMIUM");
			Start(true, port);
			Do("frames 3");
			Assert.False(Shown("AWAS"));
		}
		finally
		{
			// Killing the server in finally keeps the process from outliving a failed assertion.
			server.Kill();
		}
		// Without a port, Start points the proxy at a closed free port. The promo never loads, the
		// menu shows, and LAST_IDX stays unsaved.
		Start();
		Do("frames 3");
		Assert.True(Shown("btn_start"));
		Assert.Equal(-1, Saved("LAST_IDX"));
	}

	/// <summary>
	/// This returns true when a TCP connect succeeds. A refused connect throws SocketException and
	/// gives false.
	/// </summary>
	static bool Listening(int port)
	{
		try
		{
			using (new TcpClient("127.0.0.1", port))
				return true;
		}
		catch (SocketException)
		{
			return false;
		}
	}
}
