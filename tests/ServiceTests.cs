using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Ranking and sharing, options and language, free soul, game over, resume, the NGUI examples,
// and the table reload and sign-in branches they rest on.
public class ServiceTests
{
	// The day before the time server's today, as CurrentDay saves it.
	static readonly string Yesterday = DateTime.Now.AddDays(-1).ToString("dd");

	// A saved run, continued past the equip screen.
	static void Play(params (string, object)[] prefs)
	{
		Game.Start("SceneHeroGame", new (string, object)[] { ("FirstGame", 1), ("CompleteGame", 1), ("HP", 3) }.Concat(prefs).ToArray());
		Game.Wait(1.5f);
		Game.Click("ItemEquipUIManager.gameStartButton_");
		Game.Wait(0.5f);
	}

	static bool Active(string name) => Player.Find(name) != null;

	static string Output(Action act)
	{
		var old = Console.Out;
		var text = new StringWriter();
		Console.SetOut(text);
		try { act(); }
		finally { Console.SetOut(old); }
		return text.ToString();
	}

	static int Int(byte[] b, int at) => System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(at));

	static void SignOut() => SA_Singleton<GooglePlayConnection>.instance.disconnect();

	static void OpenRanking()
	{
		Game.Click("HeroGameUIManager.achievementButton_");
		Game.Wait(0.4f);
	}

	static void Share()
	{
		Game.Click("HeroGameUIManager.screenShotButton_");
		Game.Wait(0.6f);
		Game.Click("ScreenShotUIManager.twitterButton_");
		Game.Wait(0.6f);
	}

	// Touches enemies until the hero on its last heart loses a fight and the game-over screen shows.
	static void GameOver(int soul)
	{
		Play(("HP", 1), ("MySoul", soul));
		// The hidden screen takes no touch: no ad, no refill.
		Assert.False(Player.Click("GameOverUIManager.freeContinueButton_"));
		for (int i = 0; i < 200 && Game.Show("GameOverUIManager.gameOverUITween_") != "shown"; i++)
		{
			Player.Click("EnemyUnitControl");
			Game.Wait(0.5f);
		}
		Assert.Equal("shown", Game.Show("GameOverUIManager.gameOverUITween_"));
		Assert.Equal(0, Game.Int("HP"));
		Game.Wait(0.4f);
	}

	static void Continued(int maxHp)
	{
		Assert.False(Active("GameOverUIManager.gameOverUITween_"));
		Assert.Equal(maxHp, Game.Int("HP"));
		Assert.True(Game.Get<HeroGameMainManager>().bStart_);
	}

	[Fact]
	public void RankingSubmitsScoreWhenSignedInAndShareGrantsDailySoul()
	{
		SignOut();
		try
		{
			Play(("MyScore", 777), ("MySoul", 150));
			string today = DateTime.Now.ToString("dd");
			Assert.Equal(today, PlayerPrefs.GetString("CurrentDay"));
			OpenRanking();
			Game.Click("RankUIManager.loginButton_");
			Game.Wait(0.4f);
			Game.Click("RankUIManager.backButton_");
			Game.Wait(0.4f);
			Assert.Contains("GooglePlay: submit 777 to leaderboard_score", Output(OpenRanking));
			Game.Click("RankUIManager.backButton_");
			Game.Wait(0.4f);

			// The post attaches the screen capture, a PNG of the screen's size in the app's data folder.
			string shot = Path.Combine(Path.GetDirectoryName(Settings.PrefsPath), "ScreenShot.png");
			File.Delete(shot);
			Assert.Contains("[" + shot + "]", Output(Share));
			byte[] png = File.ReadAllBytes(shot);
			Assert.Equal(("\u0089PNG", 720, 1280), (System.Text.Encoding.Latin1.GetString(png, 0, 4), Int(png, 16), Int(png, 20)));
			Assert.Equal(200, Game.Int("MySoul"));
			Assert.Equal(int.Parse(today), Game.Int("ScreenShotTwitterDay"));
			Assert.Equal("200 Soul", Game.Show("HeroGameUIManager.soulCntText_"));
			Share();
			// A resume on the same day pays nothing.
			Player.Pause(true);
			Player.Pause(false);
			Game.Wait(0.1f);
			Share();
			Assert.Equal(200, Game.Int("MySoul"));
		}
		finally { SignOut(); }
	}

	[Fact]
	public void OptionFlagsPersistAndLanguageRelabelsScreens()
	{
		Play();
		Game.Click("HeroGameUIManager.optionButton_");
		Assert.Equal("sound_on", Game.Show("OptionControl.soundSprite_"));
		Assert.Equal("music_on", Game.Show("OptionControl.musicSprite_"));
		Assert.True(Game.Get<AudioSource>("HeroGameMainManager").isPlaying);
		Game.Click("OptionControl.soundButton_");
		Game.Wait(0.4f);
		Game.Click("OptionControl.musicButton_");
		Game.Wait(0.4f);
		Assert.Equal("sound_off", Game.Show("OptionControl.soundSprite_"));
		Assert.Equal("music_off", Game.Show("OptionControl.musicSprite_"));
		Assert.False(Game.Get<AudioSource>("HeroGameMainManager").isPlaying);

		Game.Click("OptionControl.languageButton_");
		Game.Wait(0.4f);
		Game.Click("LanguageSelectUIManager.nationButton_3");
		Assert.Equal(4, Game.Int("Lanuage"));
		Assert.Equal("Optionen", Game.Show("OptionControl.titleText_"));
		Assert.Equal("Schließen", Game.Show("OptionControl.closeButtonText_"));
		Assert.Equal("Gratis-Seelen", Game.Show("HeroGameUIManager.getFreeSoulButtonText_"));

		// The next launch reads the saved flags and language.
		Player.Reset();
		Player.LoadScene("SceneHeroGame");
		Game.Wait(1.5f);
		Game.Click("ItemEquipUIManager.gameStartButton_");
		Game.Wait(0.5f);
		Assert.Equal(0f, PlayerPrefs.GetFloat("Sound"));
		Assert.False(Game.Get<AudioSource>("HeroGameMainManager").isPlaying);
		Game.Click("HeroGameUIManager.optionButton_");
		Assert.Equal("sound_off", Game.Show("OptionControl.soundSprite_"));
		Assert.Equal("music_off", Game.Show("OptionControl.musicSprite_"));
		Assert.Equal("Optionen", Game.Show("OptionControl.titleText_"));
	}

	[Fact]
	public void FreeSoulAddsTapjoyBalanceAndSpendsIt()
	{
		Play(("MySoul", 100));
		Assert.Equal(100, Game.Int("MySoul"));
		TapjoyUnity.Tapjoy.TestBalance = 30;
		Game.Click("HeroGameUIManager.getFreeSoulButton_");
		Assert.Equal("Free Soul", Game.Show("PopupControl.titleText_"));
		Assert.Equal(130, Game.Int("MySoul"));
		Assert.Equal("130 Soul", Game.Show("HeroGameUIManager.soulCntText_"));
		// The balance was spent: the next look at it adds nothing.
		Game.Wait(0.4f);
		Game.Click("HeroGameUIManager.getFreeSoulButton_");
		Assert.Equal(130, Game.Int("MySoul"));
	}

	[Fact]
	public void GameOverContinuesForAdOrSoulOrGoesToTitle()
	{
		GameOver(150);
		int maxHp = Game.Get<StatusManager>().GetAddMaxHp();
		Assert.True(Active("GameOverUIManager.freeContinueButton_"));
		// A skipped ad does not continue.
		UnityEngine.Advertisements.Advertisement.TestResult = UnityEngine.Advertisements.ShowResult.Skipped;
		Game.Click("GameOverUIManager.freeContinueButton_");
		Assert.Equal("shown", Game.Show("GameOverUIManager.gameOverUITween_"));
		Game.Wait(0.4f);
		UnityEngine.Advertisements.Advertisement.TestResult = UnityEngine.Advertisements.ShowResult.Finished;
		Game.Click("GameOverUIManager.freeContinueButton_");
		Continued(maxHp);
		Assert.Equal(150, Game.Int("MySoul"));

		GameOver(150);
		Game.Click("GameOverUIManager.soulContinueButton_");
		Assert.Equal("100 Soul: continue with full HP?", Game.Show("PopupControl.msgText_"));
		Game.Click("PopupControl.confirmButton_");
		Continued(maxHp);
		Assert.Equal(50, Game.Int("MySoul"));
		Assert.Equal("50 Soul", Game.Show("HeroGameUIManager.soulCntText_"));

		GameOver(50);
		Game.Click("GameOverUIManager.soulContinueButton_");
		Assert.Equal("Not Enough Soul", Game.Show("PopupControl.titleText_"));
		Game.Click("PopupControl.cancelButton_");
		Assert.Equal("shown", Game.Show("GameOverUIManager.gameOverUITween_"));
		Assert.Equal(50, Game.Int("MySoul"));
		Game.Wait(0.4f);
		Game.Click("GameOverUIManager.newGameButton_");
		Game.Wait(1f);
		Assert.Equal("SceneHeroTitle", Player.CurrentScene);
		Assert.Equal(0, Game.Int("CompleteGame"));
	}

	[Fact]
	public void ResumeShowsNewsIconOnlyWhenServerDayChanged()
	{
		// The game asks the time server as it starts.
		Play(("CurrentDay", Yesterday));
		Assert.True(Active("HeroGameUIManager.snsNewIcon_"));
		Assert.Equal(DateTime.Now.ToString("dd"), PlayerPrefs.GetString("CurrentDay"));
		// Reading the news hides it; a resume on the same day leaves it hidden.
		Game.Click("HeroGameUIManager.screenShotButton_");
		Assert.False(Active("HeroGameUIManager.snsNewIcon_"));
		Player.Pause(true);
		Player.Pause(false);
		Game.Wait(0.1f);
		Assert.False(Active("HeroGameUIManager.snsNewIcon_"));
		// With the server out of reach the saved day stands, and play time still restarts.
		Settings.Server = "http://127.0.0.1:9";
		Game.Get<HeroGameMainManager>().playTime_ = 50;
		Player.Pause(true);
		Player.Pause(false);
		Game.Wait(0.1f);
		Assert.Equal((0, DateTime.Now.ToString("dd")), (Game.Get<HeroGameMainManager>().playTime_, PlayerPrefs.GetString("CurrentDay")));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void NguiExamplesEquipSlotsAttachAndSpriteTypes()
	{
		Game.Start("SceneNguiExamples");
		string equipped = Game.Show("Character");
		Assert.Matches("^Weapon: .*Sword.*, Shield: .*Shield.*, Body: .*Armor", equipped);
		Assert.Null(Game.Get<EquipItems>("Character"));
		Assert.Equal("RightHand", Player.Find("SwordModel(Clone)").transform.parent.name);
		Assert.Contains("Sword", Game.Show("WeaponSlot"));

		Game.Click("RandomItemButton");
		Assert.NotEqual(equipped, Game.Show("Character"));

		// Pick the axe out of storage, wear it, and put the sword it replaces into storage.
		Game.Click("StorageSlot");
		Assert.Equal("empty", Game.Show("StorageSlot"));
		Game.Click("WeaponSlot");
		Assert.Equal("Sturdy Axe (level 1)", Game.Show("WeaponSlot"));
		Assert.Equal("RightHand", Player.Find("AxeModel(Clone)").transform.parent.name);
		Assert.False(Active("SwordModel(Clone)"));
		Game.Click("StorageSlot");
		Assert.Contains("Sword", Game.Show("StorageSlot"));

		Assert.Equal("hp_bar (Filled)", Game.Show("FilledSprite"));
		Assert.Equal("window (Sliced)", Game.Show("SlicedSprite"));
		Assert.Equal("pattern (Tiled)", Game.Show("TiledSprite"));

		// Forward (+z) turned to the target up and to the right: 90 degrees about y, tilted 45 up.
		Game.Wait(0.1f);
		Assert.Equal("rotation (315.0, 90.0, 0.0)", Game.Show("LookAtControl"));
	}

	// Each language the language screen offers loads all its tables, replacing the last language's rows.
	[Fact]
	public void ReloadingLanguageReplacesEveryTable()
	{
		Play();
		var g = HeroGlobal.Instance;
		Func<int[]> sizes = () => new[] { g.localizeTextTable_g.Count, g.heroLevelTable_g.Count, g.heroResourceTable_g.Count, g.heroNPCTable_g.Count,
			g.adventureTable_g.Count, g.maxNpcTable_g.Count, g.questTable_g.Count, g.achievementTable_g.Count, g.objectTable_g.Count, g.itemTable_g.Count, g.statusList_g.Count };
		int[] english = sizes();
		var closeTexts = Enumerable.Range(1, 12).Select(lang =>
		{
			PlayerPrefs.SetInt("Lanuage", lang);
			Game.Get<HeroGameMainManager>().ReloadTable();
			Assert.Equal(english, sizes());
			return g.GetLocalText(HeroGlobal.TEXT_CLOSE) + "|" + g.heroNPCTable_g[1].name_;
		}).ToList();
		Assert.Equal(12, closeTexts.Distinct().Count());
		Assert.Equal("Close|Slime", closeTexts[1]);
		Assert.Equal("Schließen", closeTexts[3].Split('|')[0]);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void RankingBranchesOnSignIn()
	{
		SignOut();
		try
		{
			Play(("MyScore", 500));
			string output = Output(OpenRanking);
			Assert.DoesNotContain("submit", output);
			Assert.Equal("Sign in", Game.Show("RankUIManager.loginButtonText_"));
			Game.Click("RankUIManager.scoreRankButton_");
			Assert.Equal("Sign in to see the rankings.", Game.Show("PopupControl.msgText_"));
			Game.Click("PopupControl.confirmButton_");
			Game.Wait(0.4f);

			Game.Click("RankUIManager.loginButton_");
			Assert.Equal(1, Game.Int("GooglePlayLogin"));
			Assert.Equal("Sign out", Game.Show("RankUIManager.loginButtonText_"));
			Game.Wait(0.4f);
			// The board shown is the one the scores go to.
			Assert.Contains("leaderboard leaderboard_score: ", Output(() => Game.Click("RankUIManager.scoreRankButton_")));
			Assert.Equal("hidden", Game.Show("PopupControl.popupTween_"));
			Game.Wait(0.4f);

			Game.Click("RankUIManager.loginButton_");
			Assert.Equal(0, Game.Int("GooglePlayLogin"));
			Assert.Equal("Sign in", Game.Show("RankUIManager.loginButtonText_"));
		}
		finally { SignOut(); }
	}
}
