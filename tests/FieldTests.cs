using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The title, the new and continued run, and the field: fights, level up, field objects, quests and
// the treasure box; then HeroGlobal's bands and the title's click lock.
public class FieldTests
{
	const string T = "HeroTitleUIMainManager.", UI = "HeroGameUIManager.";
	static HeroPlayeInfo Hero => HeroGlobal.Instance.myHeroInfo_g;
	static HeroUnitManager Units => Game.Get<HeroUnitManager>();
	static bool Started => Game.Get<HeroGameMainManager>().bStart_;
	static bool Active(string name) => Player.Find(name) != null;
	static int Hearts => Enumerable.Range(0, 16).Count(i => Active(UI + "hpBar_" + i));
	static int Kills => Enumerable.Range(1, 8).Sum(i => Game.Int("EnemyKillCnt" + i));
	static bool OnField(string name) => Game.Get<ObjectControl>(name).transform.localPosition.x < HeroUnitManager.OBJECT_PARK_X;

	// Enemies standing on the field (dying ones excluded).
	static EnemyUnitControl[] Enemies => Units.enemyParent_.Cast<Transform>()
		.Select(t => t.GetComponent<EnemyUnitControl>()).Where(e => e.bActivated_).ToArray();

	static bool WaitFor(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += Player.StepSeconds) Player.Step();
		return done();
	}

	static void Title(params (string, object)[] save)
	{
		Game.Start("SceneHeroTitle", save);
		Game.Wait(0.6f);
	}

	// A saved run (past its first launch) loaded in the game scene and started from its equip screen.
	static void Load(params (string, object)[] save) =>
		Game.Start("SceneHeroGame", save.Concat(new (string, object)[] { ("FirstGame", 1), ("CompleteGame", 1) }).ToArray());

	static void Play(params (string, object)[] save)
	{
		Load(save);
		Game.Click("ItemEquipUIManager.gameStartButton_");
		Assert.True(Started);
	}

	// Taps the first enemy on the field, then waits out the fight and the exp ball (or until `until`).
	static HeroNPCInfo Fight(Func<bool> until = null)
	{
		Func<EnemyUnitControl> first = () => Player.Find("EnemyUnitControl")?.GetComponent<EnemyUnitControl>();
		Assert.True(WaitFor(() => first()?.bActivated_ == true, 15f), "no enemy came");
		var npc = first().npcInfo_;
		Game.Click("EnemyUnitControl");
		WaitFor(until ?? (() => false), 1.8f);
		return npc;
	}

	[Fact]
	public void TitleButtonsNewGameContinueAndBack()
	{
		// A fresh install: New Game goes straight to the game scene.
		Title();
		Assert.Equal("title_bt", Game.Show(T + "newGameButtonImage_"));
		Assert.Equal("title_bt2", Game.Show(T + "continueButtonImage_"));
		Game.Click(T + "newGameButton_");
		Game.Wait(1.1f);
		Assert.Equal("SceneHeroGame", Player.CurrentScene);
		Assert.Equal(1, Game.Int("FirstStart"));

		// A run that did not reach CompleteGame 1: Continue does nothing.
		Title(("FirstStart", 1));
		Assert.Equal("title_bt", Game.Show(T + "newGameButtonImage_"));
		Game.Click(T + "continueButton_");
		Game.Wait(1.1f);
		Assert.Equal("SceneHeroTitle", Player.CurrentScene);

		// A completed game: the sprites swap, Continue loads the game, New Game asks first.
		// The saved 6 hearts (1 + Heart Pendant 2 + HP soul skill 3) all come back.
		Title(("FirstStart", 1), ("CompleteGame", 1), ("BattlePower", 300), ("HP", 6), ("LevelStatusUpHP", 3), ("Item1", 1), ("EquipItem1", 1));
		Assert.Equal("title_bt2", Game.Show(T + "newGameButtonImage_"));
		Assert.Equal("title_bt", Game.Show(T + "continueButtonImage_"));
		Game.Click(T + "continueButton_");
		Game.Wait(1.1f);
		Assert.Equal("SceneHeroGame", Player.CurrentScene);
		Assert.Equal("hidden", Game.Show("OpeningUIManager.opnningTween_"));
		Assert.Equal(6, Hero.hp_);
		Assert.Equal(6, Game.Int("HP"));
		Assert.Equal(6, Hearts);

		Title(("FirstStart", 1), ("CompleteGame", 1));
		Game.Click(T + "newGameButton_");
		Game.Wait(1.1f);
		Assert.Equal("SceneHeroTitle", Player.CurrentScene);
		Assert.Equal("shown", Game.Show("PopupControl.popupTween_"));
		Assert.Equal("New Game", Game.Show("PopupControl.titleText_"));
		Game.Click("PopupControl.confirmButton_");
		Assert.Equal(0, Game.Int("CompleteGame"));
		Game.Wait(1.1f);
		Assert.Equal("SceneHeroGame", Player.CurrentScene);
		Assert.Equal("shown", Game.Show("OpeningUIManager.opnningTween_"));

		// Back asks to quit, in the saved language; confirming quits.
		Title(("Lanuage", 3));
		Player.Back();
		Assert.Equal("Quitter le jeu|Voulez-vous quitter le jeu ?|OK|Annuler", string.Join("|", new[] { "titleText_", "msgText_", "confirmButtonText_", "cancelButtonText_" }.Select(l => Game.Show("PopupControl." + l))));
		Game.Click("PopupControl.confirmButton_");
		Assert.True(Player.Quit);
	}

	[Fact]
	public void NewRunSkipsOpeningToItemBagAndEquipStart()
	{
		Game.Start("SceneHeroGame", ("BattlePower", 500), ("MyGold", 70));
		Assert.Equal(200, Game.Int("MySoul"));
		Assert.Equal(1, Game.Int("PotionCnt"));
		Assert.Equal(0, Game.Int("BattlePower"));
		Assert.Equal("0 Gold", Game.Show(UI + "goldText_"));
		Assert.Equal("Lv.1", Game.Show(UI + "levelText_"));
		Assert.Equal("shown", Game.Show("OpeningUIManager.opnningTween_"));

		Game.Wait(1.1f);
		Game.Click("OpeningUIManager.skipButton_");
		Game.Wait(0.5f);
		Assert.Equal("shown", Game.Show("OpeningUIManager.itemBagGetIconTween_"));
		Game.Click("ItemBagControl.startButton_");
		Assert.Equal("hidden", Game.Show("OpeningUIManager.opnningTween_"));
		Assert.Equal("shown", Game.Show("ItemEquipUIManager.itemEquipUITween_"));
		Assert.Equal("Start", Game.Show("ItemEquipUIManager.gameStartButtonText_"));
		Assert.False(Started);
		Game.Click("ItemEquipUIManager.gameStartButton_");
		Assert.True(Started);
		Assert.Equal("hidden", Game.Show("ItemEquipUIManager.itemEquipUITween_"));

		// Only the first launch seeds soul and a potion.
		Game.Start("SceneHeroGame", ("FirstGame", 1), ("MySoul", 50));
		Assert.Equal(50, Game.Int("MySoul"));
		Assert.Equal(0, Game.Int("PotionCnt"));
	}

	[Fact]
	public void ContinuedRunRestoresHpLevelAndMoney()
	{
		Load(("HP", 2), ("BattlePower", 120), ("MyGold", 1500), ("MySoul", 300), ("MyScore", 77),
			 ("Item1", 1), ("EquipItem1", 1), ("HeadImageName", "2"), ("BodyImageName", "3"));
		Assert.Equal("hidden", Game.Show("OpeningUIManager.opnningTween_"));
		Assert.Equal("Lv.3", Game.Show(UI + "levelText_"));
		Assert.Equal("1,500 Gold", Game.Show(UI + "goldText_"));
		Assert.Equal("300 Soul", Game.Show(UI + "soulCntText_"));
		Assert.Equal("77", Game.Show(UI + "scoreText_"));
		Assert.Equal(2, Hero.hp_);
		Assert.Equal(2, Hearts);
		Assert.True(Active(UI + "hpSlotBar_2"));
		Game.Click("ItemEquipUIManager.gameStartButton_");
		Assert.Equal(3, Hero.level_);
		Assert.Equal("2_Head_Stand1", Game.Show("PlayerUnitControl.unitSprites_0"));
		Assert.Equal("3_Body_Stand1", Game.Show("PlayerUnitControl.unitSprites_1"));
	}

	[Fact]
	public void FieldFightWinPaysLossCostsHeartLastHeartEndsGame()
	{
		// Heart Pendant (max HP 3), Lucky Coin and the top luck level: every won fight drops gold.
		Play(("HP", 2), ("Item1", 1), ("EquipItem1", 1), ("Item6", 1), ("EquipItem2", 6), ("LevelStatusUpLucky", 10));
		bool won = false, lost = false;
		for (int i = 0; i < 40 && Hero.hp_ > 0; i++)
		{
			int hp = Hero.hp_, kills = Kills, exp = Game.Int("BattlePower"), gold = Game.Int("MyGold"), score = Game.Int("MyScore");
			var npc = Fight();
			if (Kills > kills)
			{
				won = true;
				Assert.Equal(kills + 1, Kills);
				Assert.True(Game.Int("BattlePower") >= exp + npc.getExp_);
				Assert.True(Game.Int("MyGold") > gold);
				Assert.Equal(score + npc.getScore_, Game.Int("MyScore"));
				Assert.Equal(Game.Int("MyGold").ToString("N0") + " Gold", Game.Show(UI + "goldText_"));
				Assert.Equal(Game.Int("MyScore").ToString("N0"), Game.Show(UI + "scoreText_"));
				Assert.Equal(hp, Hero.hp_);
			}
			else
			{
				lost = true;
				Assert.Equal(hp - 1, Hero.hp_);
				Assert.Equal(hp - 1, Game.Int("HP"));
				Assert.Equal(hp - 1, Hearts);
				Assert.Equal(exp, Game.Int("BattlePower"));
			}
		}
		Assert.True(won && lost);
		Assert.Equal(0, Hero.hp_);
		Game.Wait(1f);
		Assert.Equal("shown", Game.Show("GameOverUIManager.gameOverUITween_"));
		Assert.Equal(0, Game.Int("CompleteGame"));
		Assert.False(Started);
	}

	[Fact]
	public void FieldFightReachesAnEnemyTappedMidStep()
	{
		// The Holy Sword: no field fight lost. After a first fight the hero stands off the centre.
		Play(("HP", 3), ("Item8", 1), ("EquipItem1", 8));
		Fight();
		var hero = Game.Get<PlayerUnitControl>().transform;
		Func<EnemyUnitControl> first = () => Player.Find("EnemyUnitControl")?.GetComponent<EnemyUnitControl>();
		// A walking enemy stands between whole units, where a + (b - a) can miss b by a rounding step.
		Func<float, float, bool> misses = (a, b) => a + (b - a) != b;
		Assert.True(WaitFor(() => first()?.bActivated_ == true && (misses(hero.localPosition.x, first().transform.localPosition.x)
			|| misses(hero.localPosition.y, first().transform.localPosition.y)), 60f));
		int kills = Kills;
		Game.Click("EnemyUnitControl");
		Assert.True(WaitFor(() => Kills > kills, 3f), "the hero never reached the enemy");
	}

	[Fact]
	public void LevelUpRaisesLabelRefillsHpUnlocksAdventure()
	{
		// Heart Pendant (max HP 3) and the Holy Sword (no field fight lost); 5 exp short of level 2.
		Play(("HP", 1), ("BattlePower", 25), ("Item1", 1), ("EquipItem1", 1), ("Item8", 1), ("EquipItem2", 8));
		Assert.Equal("Lv.1", Game.Show(UI + "levelText_"));
		Assert.False(Active(UI + "adventureNewSprite_"));
		Game.Click(UI + "adventureButton_");
		Assert.Equal("hidden", Game.Show("AdventureUIManager.adventureSelectUITween_"));

		Fight();
		Assert.Equal("Lv.2", Game.Show(UI + "levelText_"));
		Assert.Equal(2, Hero.level_);
		Assert.Equal(3, Hero.hp_);
		Assert.Equal(3, Game.Int("HP"));
		Assert.Equal(3, Hearts);
		Assert.True(Active(UI + "adventureNewSprite_"));
		Game.Click(UI + "adventureButton_");
		Assert.Equal("shown", Game.Show("AdventureUIManager.adventureSelectUITween_"));
	}

	[Fact]
	public void FeverObjectHeartAndThunder()
	{
		// Heart Pendant (max HP 3), Holy Sword, Thunder Orb +9, and room for 12 enemies.
		Play(("HP", 1), ("Item1", 1), ("EquipItem1", 1), ("Item8", 1), ("EquipItem2", 8), ("Item15", 10), ("EquipItem3", 15),
			("LevelStatusUpNpc", 9));

		// Five touches on the fever fairy start fever time, which runs out after 12 s.
		Assert.True(WaitFor(() => OnField("ObjectControl1"), 120f), "no fever fairy came");
		for (int i = 0; i < HeroUnitManager.MAX_FEVER_TOUCH; i++)
		{
			Assert.False(Units.bFeverTime_);
			Game.Click("ObjectControl1");
			Game.Wait(0.3f);
		}
		Assert.False(OnField("ObjectControl1"));
		Game.Wait(0.3f);
		Assert.True(Units.bFeverTime_);
		Assert.Equal("shown", Game.Show(UI + "feverTimeGageTween_"));
		Assert.True(WaitFor(() => !Units.bFeverTime_, 12.5f));
		Assert.Equal("hidden", Game.Show(UI + "feverTimeGageTween_"));

		// A heart shows now and then while HP is short; touching it heals one.
		Assert.True(WaitFor(() => Active("HeartAppearEffectControl"), 200f), "no heart came");
		Game.Click("HeartAppearEffectControl");
		Assert.Equal(2, Hero.hp_);
		Assert.Equal(2, Game.Int("HP"));
		Assert.Equal(2, Hearts);
		Assert.False(Active("HeartAppearEffectControl"));

		// Thunder after a won fight kills the whole (full) field.
		Func<bool> thunder = () => Game.Show(UI + "thunderEffect1Tween_") == "shown";
		for (int i = 0; i < 200 && !thunder(); i++)
		{
			Assert.True(WaitFor(() => Enemies.Length == 12, 15f));
			int kills = Kills;
			Fight(thunder);
			if (thunder())
			{
				Assert.Empty(Enemies);
				Assert.Equal(kills + 12, Kills);
			}
		}
		Assert.True(thunder(), "no thunder");
	}

	[Fact]
	public void QuestStartsCompletesPaysAndTimesOut()
	{
		Play(("Item8", 1), ("EquipItem1", 8), ("MySoul", 100));
		Assert.True(WaitFor(() => OnField("QuestObject"), 60f), "no quest came");
		Game.Click("QuestObject");
		Assert.False(OnField("QuestObject"));
		Game.Wait(1.2f);
		Assert.Equal("shown", Game.Show(UI + "questTextTween_"));
		Assert.Equal("01:00 Slime Hunt 0/3", Game.Show(UI + "questText_"));

		// Three slimes (only slimes count) complete it and pay its soul.
		var ui = Game.Get<HeroGameUIManager>();
		for (int i = 0; i < 30 && ui.bQuestLimitTimer_; i++) Fight();
		Assert.False(ui.bQuestLimitTimer_);
		Assert.Equal(3, ui.questProgressCnt_);
		Assert.EndsWith("Slime Hunt 3/3", Game.Show(UI + "questText_"));
		Assert.Equal(130, Game.Int("MySoul"));
		Assert.Equal("130 Soul", Game.Show(UI + "soulCntText_"));
		Assert.Equal("+30", Game.Show(UI + "questRewardResultText_"));
		Assert.Equal("hidden", Game.Show(UI + "questTextTween_"));

		// The next quest left alone runs out without a reward.
		int gold = Game.Int("MyGold");
		Assert.True(WaitFor(() => OnField("QuestObject"), 60f), "no second quest came");
		Game.Click("QuestObject");
		Game.Wait(1.2f);
		Assert.True(ui.bQuestLimitTimer_);
		Assert.True(WaitFor(() => !ui.bQuestLimitTimer_, 65f));
		Game.Wait(0.6f);
		Assert.Equal("hidden", Game.Show(UI + "questTextTween_"));
		Assert.Equal(130, Game.Int("MySoul"));
		Assert.Equal(gold, Game.Int("MyGold"));
	}

	[Fact]
	public void TreasureBoxAdGivesPotionOrSoul()
	{
		Play(("PotionCnt", 3), ("MySoul", 100));
		Assert.True(WaitFor(() => Active("TreasureBoxControl.boxCloseSprite_"), 900f), "no treasure box came");
		Game.Click("TreasureBoxControl.touchObj_");
		Assert.Equal("Treasure Chest", Game.Show("PopupControl.titleText_"));
		Game.Click("PopupControl.confirmButton_");
		Game.Wait(0.6f);
		bool potion = Game.Int("PotionCnt") == 4;
		Assert.Equal(potion ? 100 : 200, Game.Int("MySoul"));
		Assert.Equal(potion ? 4 : 3, Game.Int("PotionCnt"));
		if (!potion) Assert.Equal("200 Soul", Game.Show(UI + "soulCntText_"));
		Game.Wait(1.6f);
		Assert.False(Active("TreasureBoxControl.boxOpenSprite_"));
	}

	[Theory]
	[InlineData(-5, 1)]
	[InlineData(0, 1)]
	[InlineData(29, 1)]
	[InlineData(30, 2)]
	[InlineData(109, 2)]
	[InlineData(110, 3)]
	[InlineData(3282509, 98)]
	[InlineData(3282510, 99)]
	[InlineData(int.MaxValue, 99)]
	public void CurrentLevelFollowsTotalExpBands(int totalExp, int level)
	{
		Game.Start("SceneHeroGame");
		Assert.Equal(level, HeroGlobal.Instance.GetCurrentLevel(totalExp));
	}

	[Theory]
	[InlineData(0, new[] { 1, 2 })]
	[InlineData(3, new[] { 1, 2 })]
	[InlineData(4, new[] { 1, 2, 3 })]
	[InlineData(9, new[] { 2, 3, 4 })]
	[InlineData(10, new[] { 3, 4, 5 })]
	[InlineData(15, new[] { 4, 5, 6 })]
	[InlineData(16, new[] { 5, 6, 7 })]
	[InlineData(21, new[] { 6, 7, 8 })]
	[InlineData(24, new[] { 6, 7, 8 })]
	[InlineData(25, new[] { 7, 8 })]
	[InlineData(99, new[] { 7, 8 })]
	public void CreateNpcIdByLevelBand(int level, int[] ids)
	{
		Game.Start("SceneHeroGame");
		var drawn = Enumerable.Range(0, 1000).Select(_ => HeroGlobal.Instance.GetCreateNpcId(level)).ToList();
		Assert.Equal(ids, drawn.Distinct().OrderBy(i => i));
		// The band's first id is the 80% one below level 4, the 20% one from 4 to 24.
		double first = drawn.Count(i => i == ids[0]) / 1000.0;
		if (level <= 3) Assert.InRange(first, 0.75, 0.85);
		else if (level <= 24) Assert.InRange(first, 0.15, 0.25);
	}

	[Theory]
	[InlineData(1, new[] { 1 })]
	[InlineData(3, new[] { 1 })]
	[InlineData(4, new[] { 2, 9 })]
	[InlineData(7, new[] { 3, 10 })]
	[InlineData(12, new[] { 4, 11 })]
	[InlineData(13, new[] { 5, 12 })]
	[InlineData(18, new[] { 6, 13 })]
	[InlineData(19, new[] { 7, 14 })]
	[InlineData(24, new[] { 7, 14 })]
	[InlineData(25, new[] { 8 })]
	[InlineData(60, new[] { 8 })]
	public void QuestIdByLevelBand(int level, int[] ids)
	{
		Game.Start("SceneHeroGame");
		var drawn = Enumerable.Range(0, 1000).Select(_ => HeroGlobal.Instance.GetQuestId(level)).ToList();
		Assert.Equal(ids, drawn.Distinct().OrderBy(i => i));
		if (ids.Length == 2) Assert.InRange(drawn.Count(i => i == ids[1]) / 1000.0, 0.35, 0.45);
	}

	[Fact]
	public void TitleLocksInputWhileOpeningAndAfterAChoice()
	{
		// Before the fade-in ends a tap does nothing; after New Game a second tap and back do nothing.
		Game.Start("SceneHeroTitle");
		Game.Click(T + "newGameButton_");
		Assert.Equal(0, Game.Int("FirstStart"));
		Game.Wait(0.5f);
		Game.Click(T + "newGameButton_");
		Game.Click(T + "newGameButton_");
		Player.Back();
		Assert.Equal("hidden", Game.Show("PopupControl.popupTween_"));
		Game.Wait(1f);
		Assert.Equal("SceneHeroGame", Player.CurrentScene);

		Game.Start("SceneHeroTitle", ("FirstStart", 1), ("CompleteGame", 1));
		Game.Wait(0.5f);

		// Once Continue is chosen, a quick second tap on New Game neither asks nor starts over,
		// and back does not ask to quit.
		Game.Click(T + "continueButton_");
		Game.Click(T + "newGameButton_");
		Player.Back();
		Assert.Equal("hidden", Game.Show("PopupControl.popupTween_"));
		Game.Wait(1f);
		Assert.Equal("SceneHeroGame", Player.CurrentScene);
		Assert.Equal(1, Game.Int("CompleteGame"));
		Assert.Equal("hidden", Game.Show("OpeningUIManager.opnningTween_"));
	}
}
