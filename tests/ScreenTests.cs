/*
 * Checks the game scene's menus end to end. Each test seeds a continued run through prefs, taps
 * buttons by object name and asserts on saved keys and on the labels that `show` prints. Play
 * builds the run and Begin starts the field. Tap adds a 0.6 s wait, so every touch clears the
 * screens' click lock before the next one. Castle and ClearCastle set up and fight the last stage
 * for the clear-time and drop tests. Random outcomes repeat because Game.Start fixes the seed at
 * 1, and tests whose rolls can go either way assert on both branches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Adventure, item build-up and equip, shop, billing, guide book and achievements.
public class ScreenTests
{
	// A continued run at level 2 with one heart and the first adventure open, in the equip screen.
	static void Play(params (string key, object value)[] prefs)
	{
		// Defaults come first and the test's prefs are appended. Game.Start writes them in order,
		// so a repeated key ends with the test's value; for example ("MaxAdventure", 6) replaces
		// the default 1.
		var all = new List<(string, object)> { ("CompleteGame", 1), ("FirstGame", 1), ("FirstPlay", 1), ("BattlePower", 100), ("HP", 1), ("MaxAdventure", 1) };
		all.AddRange(prefs);
		Game.Start("SceneHeroGame", all.ToArray());
		Game.Wait(1f);
	}

	static void Begin() => Tap("ItemEquipUIManager.gameStartButton_");

	// A touch, then long enough for the screen's button lock to clear.
	static void Tap(string name)
	{
		Game.Click(name);
		Game.Wait(0.6f);
	}

	static string S(string name) => Game.Show(name);

	// What `show` prints for a row widget inside one screen, where rows of several lists share names.
	static string Under(string owner, string name) =>
		Player.Show(owner).Split('\n').Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault();

	/// <summary>
	/// A title counts only when its key is exactly 1. An unset key reads as 0.
	/// </summary>
	static bool Cleared(int title) => Game.Int("AchievementClear" + title) == 1;

	// Forest Edge (always won, always drops the Sage's Ring) from the first row, then the result's OK.
	static void WinForestEdge()
	{
		Tap("HeroGameUIManager.adventureButton_");
		// "00" is the first row's touch target, and "05" in ClearCastle is the sixth row's.
		Game.Click("00");
		Game.Wait(10f);
		Tap("AdventureResultUIManager.confirmButton_");
	}

	[Fact]
	public void Adventure_FirstClearRaisesMaxAdventureAndShowsResult_ReplayCostsFee()
	{
		Play(("MyGold", 500));
		Begin();
		Tap("HeroGameUIManager.adventureButton_");
		Assert.Equal("Forest Edge", S("AdventureListItemControl0.adventureNameText_"));
		// At MaxAdventure 1 the first row has no fee and the second row is blank. After the first
		// clear the same row shows "20", and entering again takes 500 - 20 = 480 gold.
		Assert.Equal("", S("AdventureListItemControl0.enterPriceText_"));
		Assert.Equal("", S("AdventureListItemControl1.adventureNameText_"));
		Game.Click("00");
		Assert.Equal(500, Game.Int("MyGold"));
		Game.Wait(10f);
		// The first clear raises MaxAdventure from 1 to 2 and adds the Sage's Ring as Item2 at
		// level 1.
		Assert.Equal(2, Game.Int("MaxAdventure"));
		Assert.Equal("shown", S("AdventureResultUIManager.resultTween_"));
		Assert.Equal("[Sage's Ring]", S("AdventureResultUIManager.itemNameText_"));
		Assert.Equal(1, Game.Int("Item2"));
		Assert.Equal("Novice", S("HeroGameUIManager.heroClassText_"));
		Assert.Equal("Bat Cave", S("HeroGameUIManager.adventureButtonText_"));

		Tap("AdventureResultUIManager.confirmButton_");
		Tap("HeroGameUIManager.adventureButton_");
		Assert.Equal("20", S("AdventureListItemControl0.enterPriceText_"));
		Game.Click("00");
		Assert.Equal("480 Gold", S("HeroGameUIManager.goldText_"));
	}

	// A level-99 hero at full power (the castle's win roll always wins) with all twelve adventures open, in the field.
	static void Castle(params (string, object)[] prefs)
	{
		// 3282510 total exp is the lowest value FieldTests maps to level 99. Head and body image
		// "1" give the "1_Head_Stand1" and "1_Body_Stand1" sprites checked in the guide book.
		Play(new (string, object)[] { ("MaxAdventure", 12), ("BattlePower", 3282510), ("LevelStatusUpPow", 10), ("HP", 10), ("HeadImageName", "1"), ("BodyImageName", "1") }.Concat(prefs).ToArray());
		Begin();
	}

	// The Demon King's Castle, the sixth row once the list is scrolled (it stays scrolled), fought to its result.
	static void ClearCastle()
	{
		Tap("HeroGameUIManager.adventureButton_");
		// The list keeps its scroll position between openings, so it is scrolled only while the
		// sixth row is not yet the castle.
		if (S("AdventureListItemControl5.adventureNameText_") != "Demon King's Castle") Player.Execute("scroll AdventureScrollManager.listPanel_ 6");
		Game.Click("05");
		// Polls for up to 40 s, one second at a time, until GameClear turns nonzero, then allows 3
		// s more for the result panel.
		for (int t = 0; t < 40 && Game.Int("GameClear") == 0; t++) Game.Wait(1f);
		Game.Wait(3f);
		Assert.Equal("shown", S("AdventureResultUIManager.resultTween_"));
	}

	[Fact]
	public void Castle_ClearRecordsItsPlayTimeForTheGuideBook_ASlowerClearKeepsTheRecord()
	{
		Castle();
		ClearCastle();
		int best = Game.Int("BestClearTime");
		// The clear time is whole seconds of play, shown as "0 : 00 : ss". For example, 7 prints
		// "0 : 00 : 07".
		Assert.InRange(best, 1, 59);
		Tap("AdventureResultUIManager.confirmButton_");
		Tap("EndingUIManager.closeButton_");
		Tap("HeroGameUIManager.guideBookButton_");
		Assert.Equal($"0 : 00 : {best:00}", S("AchievementUIManager.clearTimeText_"));
		Assert.Equal("1_Head_Stand1", S("AchievementUIManager.clearTimeHeadSprite_"));
		Assert.Equal("1_Body_Stand1", S("AchievementUIManager.clearTimeBodySprite_"));
		Tap("AchievementUIManager.closeButton_");

		// The 30 s wait makes the second clear slower, and BestClearTime still holds the first
		// value afterwards.
		Game.Wait(30f);
		ClearCastle();
		Assert.Equal(best, Game.Int("BestClearTime"));
	}

	[Fact]
	public void Castle_DropsItsOwnItem_OnceOwnedGivesAStackableFromAnotherStage()
	{
		ItemInfo item = null;
		Func<ItemInfo> clear = () =>
		{
			ClearCastle();
			// The dropped item is found by matching its bracketed name on the result panel against
			// itemTable_g. Single fails the test if no item, or more than one, matches.
			return HeroGlobal.Instance.itemTable_g.Values.Single(i => "[" + i.name_ + "]" == S("AdventureResultUIManager.itemNameText_"));
		};
		// Not owned: the Dragon Heart when its roll succeeds, else a stackable item from another stage.
		for (int i = 0; i < 8 && item?.id_ != 13; i++)
		{
			Castle(("GenerationCnt", 5));
			Game.Wait(0.5f * i);
			item = clear();
			// Any drop other than the Dragon Heart must be a build-up item from a stage other than
			// 12.
			Assert.True(item.id_ == 13 || item.bBuildUp_ && item.getAdventureId_ != 12);
		}
		Assert.Equal(13, item.id_);

		// With Item13 already owned, the castle's own item is not dropped again.
		Castle(("GenerationCnt", 5), ("Item13", 1));
		item = clear();
		Assert.True(item.bBuildUp_ && item.getAdventureId_ != 12);
	}

	[Fact]
	public void Adventure_LostBattle_ShowsGameOver()
	{
		// Old Graveyard: 18 hits to win at about 72% each; one lost exchange takes the one heart.
		Play(("MaxAdventure", 6));
		Begin();
		Tap("HeroGameUIManager.adventureButton_");
		// At MaxAdventure 6 the sixth row is Old Graveyard without scrolling.
		Assert.Equal("Old Graveyard", S("AdventureListItemControl5.adventureNameText_"));
		Game.Click("05");
		Game.Wait(10f);
		Assert.Equal(0, Game.Int("HP"));
		Assert.Equal(0, Game.Int("CompleteGame"));
		Assert.Equal("Game Over", S("PopupControl.titleText_"));
		Assert.Equal("shown", S("PopupControl.popupTween_"));
		// Falling at this stage also clears title 17.
		Assert.True(Cleared(17));
		Tap("PopupControl.confirmButton_");
		Assert.Equal("shown", S("GameOverUIManager.gameOverUITween_"));
		Assert.False(Game.Get<HeroGameMainManager>().bStart_);
	}

	[Fact]
	public void ItemBuildUp_FreeAttemptRaisesLevelOrCountsFailure_SoulUpgradeAlwaysRaises()
	{
		Play(("MaxAdventure", 2), ("MyGold", 500), ("MySoul", 1000), ("Item2", 1));
		Begin();
		WinForestEdge();
		Assert.Equal("shown", S("ItemBuildUpUIManager.itemBuildUpTween_"));
		Assert.Equal("300 S", S("ItemBuildUpUIManager.soulBuildUpPriceText_"));
		// A second tap while the attempt runs rolls nothing more.
		Game.Click("ItemBuildUpUIManager.freeBuildUpButton_");
		Game.Click("ItemBuildUpUIManager.freeBuildUpButton_");
		Game.Wait(3f);
		// The free attempt is a roll. On success Item2 goes from 1 to 2 and BuildUpFailCnt stays
		// 0. On failure the level stays 1 and the count becomes 1.
		bool won = Game.Int("Item2") == 2;
		Assert.Equal(won ? 0 : 1, Game.Int("BuildUpFailCnt"));
		Assert.Equal(won ? "Success" : "Fail", S("ItemBuildUpUIManager.buildUpResultText_"));
		Assert.Equal(won ? "Upgrade succeeded!" : "Upgrade failed.", S("ItemBuildUpResultPopupControl.resultText_"));
		Tap("ItemBuildUpResultPopupControl.confirmButton_");
		Assert.Equal("hidden", S("ItemBuildUpUIManager.itemBuildUpTween_"));

		// The soul price depends on the current level: 300 at level 1 (the "300 S" label above)
		// and 900 at level 2.
		int level = Game.Int("Item2"), price = won ? 900 : 300;
		WinForestEdge();
		Tap("ItemBuildUpUIManager.soulBuildUpButton_");
		Tap("PopupControl.confirmButton_");
		Game.Wait(3f);
		Assert.Equal(level + 1, Game.Int("Item2"));
		Assert.Equal(1000 - price, Game.Int("MySoul"));
		// After the soul upgrade Item2 is level + 1 while the label reads "+level". For example,
		// level 1 becomes 2 and the label shows "+1".
		Assert.Equal("+" + level, S("ItemBuildUpUIManager.itemBuildUpText_"));
		Assert.Equal("Upgrade succeeded!", S("ItemBuildUpResultPopupControl.resultText_"));
	}

	[Fact]
	public void ItemEquip_EquipUnlockThirdSlotTakeOff_RefusedWithoutSoul()
	{
		Play(("Item2", 1), ("Item3", 1), ("MySoul", 150));
		Assert.Equal("Heart Pendant", S("ItemEquipUIManager.itemNameText_"));
		Tap("ItemEquipUIManager.equipButton_");
		Assert.Equal(1, Game.Int("EquipItem1"));
		Assert.Equal("item01", S("ItemEquipUIManager.equipItemSprite_0"));
		// Equipping the Heart Pendant adds a third heart slot, hpSlotBar_2.
		Assert.Equal("heart_bg", S("HeroGameUIManager.hpSlotBar_2"));
		Tap("ItemEquipUIManager.haveItemSlot1");
		Tap("ItemEquipUIManager.equipButton_");
		Assert.Equal(2, Game.Int("EquipItem2"));
		Tap("ItemEquipUIManager.haveItemSlot2");
		Tap("ItemEquipUIManager.equipButton_");
		// While slot 3 is locked, equipping a third item leaves EquipItem3 at 0.
		Assert.Equal(0, Game.Int("EquipItem3"));

		Tap("ItemEquipUIManager.equipItemSlot3Button_");
		Assert.Equal("Unlock Slot", S("PopupControl.titleText_"));
		Tap("PopupControl.confirmButton_");
		// Unlocking the slot costs 100 soul: 150 becomes 50.
		Assert.Equal((50, 1), (Game.Int("MySoul"), Game.Int("OpenEquipSlot")));
		Assert.Equal("50 Soul", S("ItemEquipUIManager.haveSoulText_"));
		Tap("ItemEquipUIManager.equipButton_");
		Assert.Equal(3, Game.Int("EquipItem3"));
		Assert.Equal("item03", S("HeroGameUIManager.itemIconSlots_2"));

		Tap("ItemEquipUIManager.equipItemSlot1Button_");
		Assert.Equal("Unequip", S("PopupControl.titleText_"));
		Tap("PopupControl.confirmButton_");
		// Unequipping costs 50 soul (50 becomes 0). Afterwards `show` prints no line for
		// hpSlotBar_1, so S returns null.
		Assert.Equal((0, 0), (Game.Int("EquipItem1"), Game.Int("MySoul")));
		Assert.Null(S("HeroGameUIManager.hpSlotBar_1"));
		Tap("ItemEquipUIManager.equipItemSlot2Button_");
		// With 0 soul, tapping slot 2 opens no popup and leaves it equipped.
		Assert.Equal("hidden", S("PopupControl.popupTween_"));
		Assert.Equal(2, Game.Int("EquipItem2"));
	}

	[Fact]
	public void Shop_PotionBuyCapUseAndSoulShort_EachUpgradeSpendsGoldAndRaisesLevel()
	{
		Play(("MySoul", 90), ("PotionCnt", 8), ("MyGold", 200), ("EquipItem1", 1));
		Begin();
		Tap("HeroGameUIManager.buildUpButton_");
		Assert.Equal("8/9", S("ShopUIManager.potionCntText_"));
		Tap("ShopUIManager.potionBuyButton_");
		Tap("PopupControl.confirmButton_");
		// A potion costs 50 soul: 90 becomes 40 and 8 becomes 9. At the cap of 9 the buy button
		// opens nothing. Using one gives 8 potions and 2 HP. At 40 soul, below the 50 price,
		// buying opens nothing again.
		Assert.Equal((40, 9), (Game.Int("MySoul"), Game.Int("PotionCnt")));
		Assert.Equal("9/9", S("ShopUIManager.potionCntText_"));
		Tap("ShopUIManager.potionBuyButton_");
		Assert.Equal("hidden", S("PopupControl.popupTween_"));
		Tap("ShopUIManager.potionUseButton_");
		Assert.Equal((8, 2), (Game.Int("PotionCnt"), Game.Int("HP")));
		Assert.Equal("heart", S("HeroGameUIManager.hpBar_1"));
		Tap("ShopUIManager.potionBuyButton_");
		Assert.Equal("hidden", S("PopupControl.popupTween_"));
		Assert.Equal((40, 8), (Game.Int("MySoul"), Game.Int("PotionCnt")));

		// Each row gives the track, its level key, the gold left after its first upgrade and the
		// next price shown. The four costs are 30, 30, 20 and 50, taking 200 gold down to 70.
		foreach (var (track, key, gold, next) in new[] { ("Wear", "LevelStatusUpHP", 170, "120"), ("Power", "LevelStatusUpPow", 140, "100"),
			("Lucky", "LevelStatusUpLucky", 120, "80"), ("Npc", "LevelStatusUpNpc", 70, "150") })
		{
			Tap("ShopUIManager.upgrade" + track + "Button_");
			Assert.Equal((gold, 1), (Game.Int("MyGold"), Game.Int(key)));
			Assert.Equal(next, S("ShopUIManager." + track.ToLower() + "PriceText_"));
			Assert.Equal("arrow_ye", S("ShopUIManager.progress" + track + "Sprite_0"));
		}
		Assert.Equal("70 Gold", S("HeroGameUIManager.goldText_"));
		Assert.Equal(2, Game.Int("MaxNpc"));
		// The Npc upgrade lifts MaxNpc to 2. Max HP adds 2 from the Wear level and 2 from the
		// equipped Heart Pendant, giving 4.
		Assert.Equal(4, Game.Get<StatusManager>().GetAddMaxHp());
	}

	[Fact]
	public void Billing_UnpaidShowsFailureAndAddsNothing_PaidAddsThePacksSoul()
	{
		Play(("MySoul", 100));
		Begin();
		Tap("HeroGameUIManager.cashButton_");
		Assert.Equal("shown", S("BillingUIManager.billingTween_"));
		Tap("BillingUIManager.cashButton1_");
		// Game.Start set TestAnswerPaid to false, so the purchase fails, soul stays 100 and the
		// confirm also closes the billing screen.
		Assert.Equal("Purchase Failed", S("PopupControl.titleText_"));
		Assert.Equal(100, Game.Int("MySoul"));
		Tap("PopupControl.confirmButton_");
		Assert.Equal("hidden", S("BillingUIManager.billingTween_"));

		AndroidInAppPurchaseManager.TestAnswerPaid = true;
		Tap("HeroGameUIManager.cashButton_");
		Tap("BillingUIManager.cashButton2_");
		// Pack 2 adds 2000 soul (100 becomes 2100), and a completed purchase clears title 40.
		Assert.Equal(2100, Game.Int("MySoul"));
		Assert.Equal("Purchase Complete", S("PopupControl.titleText_"));
		Tap("PopupControl.confirmButton_");
		Assert.Equal("2,100 Soul", S("HeroGameUIManager.soulCntText_"));
		Assert.True(Cleared(40));
	}

	[Fact]
	public void GuideBook_TitleSelection_AndEachBookListsItsRows()
	{
		Play(("AchievementClear2", 1), ("Item2", 1), ("EquipBook2", 1), ("EnemyKillCnt1", 5), ("MonsterKnown1", 1), ("MonsterKillCnt1", 3));
		Begin();
		Tap("HeroGameUIManager.guideBookButton_");
		Tap("AchievementUIManager.achievementTitleButton_");
		Assert.Equal("Reborn Hero I", S("AchievementListItemControl0.mainText_"));
		Assert.Equal("Gold 2%", S("AchievementListItemControl1.subText_"));
		Tap("AchievementListItemControl0.selectButton_");
		// Only AchievementClear2 is set. Choosing row 0 leaves the label "-", and row 1 sets
		// AchievementTitle to 2.
		Assert.Equal("-", S("AchievementTitleUIManager.selectedAchievementTitleText_"));
		Tap("AchievementListItemControl1.selectButton_");
		Assert.Equal(2, Game.Int("AchievementTitle"));
		Assert.Equal("Reborn Hero II", S("AchievementTitleUIManager.selectedAchievementTitleText_"));
		Assert.Equal("Reborn Hero II", S("HeroGameUIManager.generationHeroText_"));
		Tap("AchievementTitleUIManager.backButton_");

		Tap("AchievementUIManager.itemBookButton_");
		Assert.Equal("[Sage's Ring]", Under("ItemBookScrollManager", "ItemBookListItemControl1.itemNameText_"));
		Assert.Equal("[Warrior's Gloves]", Under("ItemBookScrollManager", "ItemBookListItemControl2.itemNameText_"));
		var items = Game.Get<ItemBookScrollManager>().itemObj_;
		// An owned item shows a white icon and an unowned one a black icon. The same holds in the
		// equip book, where EquipBook2 whitens row 1.
		Assert.Equal(Color.white, items[1].GetComponent<ItemBookListItemControl>().itemIconImage_.color);
		Assert.Equal(Color.black, items[2].GetComponent<ItemBookListItemControl>().itemIconImage_.color);
		Tap("ItemBookUIManager.backButton_");

		Tap("AchievementUIManager.equipBookButton_");
		Assert.Equal("[Leather Armor]", Under("EquipBookUIManager", "ItemBookListItemControl1.itemNameText_"));
		var looks = Game.Get<EquipBookUIManager>().itemObj_;
		Assert.Equal(Color.black, looks[0].GetComponent<ItemBookListItemControl>().itemIconImage_.color);
		Assert.Equal(Color.white, looks[1].GetComponent<ItemBookListItemControl>().itemIconImage_.color);
		Tap("EquipBookUIManager.backButton_");

		Tap("AchievementUIManager.enemyBookButton_");
		Assert.Equal("[Slime]", Under("EnemyBookUIManager", "EnemyBookListItemControl0.enemyNameText_"));
		// EnemyKillCnt1 feeds the enemy book's "5 Kills", and MonsterKillCnt1 feeds the monster
		// book's "3 kills".
		Assert.Equal("5 Kills", Under("EnemyBookUIManager", "EnemyBookListItemControl0.enemyCntText_"));
		Assert.Equal("0 Kills", Under("EnemyBookUIManager", "EnemyBookListItemControl1.enemyCntText_"));
		Tap("EnemyBookUIManager.backButton_");

		Tap("AchievementUIManager.monsterBookButton_");
		Assert.Equal("[Wild Boar]", Under("MonsterBookScrollManager", "EnemyBookListItemControl0.enemyNameText_"));
		Assert.Equal("3 kills", Under("MonsterBookScrollManager", "EnemyBookListItemControl0.enemyCntText_"));
		Assert.Equal("[Cave Bat]", Under("MonsterBookScrollManager", "EnemyBookListItemControl1.enemyNameText_"));
	}

	[Fact]
	public void Achievement_EventGrantsTitleOnce_ShowsNotice_AddsBonus()
	{
		// Holding a million gold (Millionaire: EXP +1%) is checked whenever the money labels change.
		Play(("MyGold", 1000000), ("MySoul", 200));
		Begin();
		var status = Game.Get<StatusManager>();
		Assert.Equal(0f, status.achievementAddExp_);
		Tap("HeroGameUIManager.buildUpButton_");
		Tap("ShopUIManager.potionBuyButton_");
		Tap("PopupControl.confirmButton_");
		// Buying a potion refreshes the money labels, which clears title 37 and lifts
		// achievementAddExp_ from 0 to 1.
		Assert.True(Cleared(37));
		Assert.Equal("shown", S("HeroGameUIMainManager.achievementPopupTween_"));
		Assert.Equal("Millionaire title earned!", S("HeroGameUIMainManager.achievementMsg_"));
		Assert.Equal("Millionaire", S("HeroGameUIManager.generationHeroText_"));
		Assert.Equal(1f, status.achievementAddExp_);
		Game.Wait(2.5f);
		Assert.Equal("hidden", S("HeroGameUIMainManager.achievementPopupTween_"));

		// The second purchase (150 becomes 100 soul) shows no notice and leaves the bonus at 1, so
		// the title is granted once.
		Tap("ShopUIManager.potionBuyButton_");
		Tap("PopupControl.confirmButton_");
		Assert.Equal(100, Game.Int("MySoul"));
		Assert.Equal("hidden", S("HeroGameUIMainManager.achievementPopupTween_"));
		Assert.Equal(1f, status.achievementAddExp_);
	}

	[Fact]
	public void NewRun_OpensFirstAdventureAndCountsAGeneration()
	{
		// A new game after a finished one: the adventures start over and the tenth generation earns its title.
		Game.Start("SceneHeroGame", ("FirstGame", 1), ("FirstPlay", 1), ("MaxAdventure", 5), ("GenerationCnt", 9));
		Game.Wait(1f);
		Assert.Equal(1, Game.Int("MaxAdventure"));
		Assert.Equal("Forest Edge", S("HeroGameUIManager.adventureButtonText_"));
		Assert.Equal("Villager", S("HeroGameUIManager.heroClassText_"));
		Assert.Equal(10, Game.Int("GenerationCnt"));
		Assert.True(Cleared(2));
	}

	[Fact]
	public void AchievementManager_TitlesComeAtTheirThresholds()
	{
		Play(("BuildUpFailCnt", 4), ("FieldUnitClearCnt", 98), ("ContinueAdventureSuccessCnt", 4));
		var a = Game.Get<AchievementManager>();
		// BuildUpFailCnt 4 plus one SetType15 call clears title 48 but not 49.
		a.SetType15();
		Assert.True(Cleared(48));
		Assert.False(Cleared(49));
		// Starting from FieldUnitClearCnt 98, the first call does not clear title 30 and the
		// second does.
		a.SetType7();
		Assert.False(Cleared(30));
		a.SetType7();
		Assert.True(Cleared(30));
		a.SetType13(29);
		Assert.False(Cleared(41));
		a.SetType13(30);
		Assert.True(Cleared(41) && !Cleared(42));
		// Starting from ContinueAdventureSuccessCnt 4, these two calls clear title 45 only.
		a.SetType14(2);
		a.SetType14(3);
		Assert.True(Cleared(45) && !Cleared(44) && !Cleared(46));
		// Clearing or falling at a boss stage (4, 9) has no title; the others have one each.
		a.SetType3(4);
		a.SetType4(9);
		a.SetType3(5);
		a.SetType4(12);
		// After the four stage calls, only titles 14 and 27 are cleared among titles 8 to 27.
		Assert.Equal(new[] { 14, 27 }, Enumerable.Range(8, 20).Where(Cleared).ToArray());
		a.SetType2();
		Assert.True(Cleared(6) && !Cleared(7));
	}

	[Fact]
	public void StatusAndItemBonuses_FollowEquipmentUpgradesAndTitles()
	{
		Play(("EquipItem1", 14), ("Item14", 3), ("EquipItem2", 6), ("Item6", 2), ("EquipItem3", 10), ("Item10", 1), ("OpenEquipSlot", 1),
			("LevelStatusUpPow", 2), ("LevelStatusUpLucky", 1), ("LevelStatusUpHP", 1), ("AchievementClear2", 1), ("AchievementClear7", 1), ("MySoul", 100));
		var status = Game.Get<StatusManager>();
		var units = Game.Get<HeroUnitManager>();
		Assert.Equal(2, status.GetAddMaxHp());
		// Hero's Crest +2 (5 + 2 x 1), power level 2 (4), hero level 2 (0.3): per mille.
		Assert.Equal(70 + 40 + 3, status.GetAdventureWinRate());
		// Lucky Coin +1 (10 + 3), luck level 1 (3).
		Assert.Equal(130 + 30, status.GetGoldDropRateUp());
		Assert.Equal((2f, 2f), (status.achievementAddExp_, status.achievementAddGold_));
		// The item equipped in slot 3 lifts fever time to 17. Unequipping it, for 50 soul, returns
		// it to the default.
		Assert.Equal(17f, units.feverPlayTime_);

		Tap("ItemEquipUIManager.equipItemSlot3Button_");
		Tap("PopupControl.confirmButton_");
		Assert.Equal(0, Game.Int("EquipItem3"));
		Assert.Equal(HeroUnitManager.DEFALT_FEVER_PLAY_TIME, units.feverPlayTime_);
		// Crest level 4 makes its share 5 + 3 = 8%, or 80 per mille. Unequipping the crest leaves
		// only 40 + 3.
		status.itemManager_.SetBuildUpItem(14, 4);
		Assert.Equal(80 + 40 + 3, status.GetAdventureWinRate());
		Tap("ItemEquipUIManager.equipItemSlot1Button_");
		Tap("PopupControl.confirmButton_");
		Assert.Equal(40 + 3, status.GetAdventureWinRate());
	}

	[Fact]
	public void ClickLocks_DoubleTapActsOnce()
	{
		Play(("MyGold", 200), ("MySoul", 600));
		Begin();
		Tap("HeroGameUIManager.buildUpButton_");
		Game.Click("ShopUIManager.upgradePowerButton_");
		Game.Click("ShopUIManager.upgradePowerButton_");
		Game.Wait(0.6f);
		// Two quick taps on the power upgrade take 30 gold once: 200 becomes 170 and the level
		// becomes 1.
		Assert.Equal((170, 1), (Game.Int("MyGold"), Game.Int("LevelStatusUpPow")));
		Tap("ShopUIManager.potionBuyButton_");
		Game.Click("PopupControl.confirmButton_");
		// After the first confirm the button is no longer active, so a second click finds nothing.
		// One potion is bought, and 600 soul becomes 550.
		Assert.False(Player.Click("PopupControl.confirmButton_"));
		Game.Wait(0.6f);
		Assert.Equal((550, 1), (Game.Int("MySoul"), Game.Int("PotionCnt")));
		Tap("ShopUIManager.closeButton_");

		AndroidInAppPurchaseManager.TestAnswerPaid = true;
		Tap("HeroGameUIManager.cashButton_");
		Game.Click("BillingUIManager.cashButton1_");
		Game.Click("BillingUIManager.cashButton1_");
		Game.Wait(0.6f);
		// The double tap on pack 1 adds 500 soul once: 550 becomes 1050.
		Assert.Equal(1050, Game.Int("MySoul"));
	}
}
