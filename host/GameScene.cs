/*
 * Builds the hero game scene in code. Build first calls Common for the fade and the shared popup,
 * then adds one object per manager or control through Scene.Add and fills the fields those
 * components read. Small helpers make screens with panels, parked effects, sprite rows, dialog
 * boxes, scroll lists and monster prefabs. Parts made with Scene.Child are named owner.field and
 * go under whatever Player.PanelOf returns for the owner, unless another parent is given. Tables
 * and Common are also called by the title scene.
 */
using UnityEngine;

// SceneHeroGame: one object per component the game scene's code reaches; the fill wires the rest.
static class GameScene
{
	// The fade and the popup both scenes hold.
	public static void Common()
	{
		var fade = Scene.Add<FadeControl>();
		fade.alpha_ = Scene.Child<TweenAlpha>(fade, "alpha_");
		fade.alpha_.tweenGroup = 1;
		fade.alpha_.from = 0f;
		fade.alpha_.duration = 0.5f;
		// A second TweenAlpha on alpha_'s object runs to 0 over the same 0.5 seconds, the opposite
		// direction to alpha_, which starts from 0.
		var fadeIn = fade.alpha_.gameObject.AddComponent<TweenAlpha>();
		fadeIn.to = 0f;
		fadeIn.duration = 0.5f;
		// fadeTween_ plays the tweens on alpha_'s object and, when they finish, calls OnFadeInEnd
		// on the fade object.
		fade.fadeTween_ = Scene.Child<UIPlayTween>(fade, "fadeTween_");
		fade.fadeTween_.tweenTarget = fade.alpha_.gameObject;
		fade.fadeTween_.eventReceiver = fade.gameObject;
		fade.fadeTween_.callWhenFinished = "OnFadeInEnd";
		// The shared popup screen, whose tween is found by the field name popupTween_.
		Panel<PopupControl>("popupTween_");
	}

	public static void Build()
	{
		Common();

		var main = Scene.Add<HeroGameMainManager>();
		// The clip arrays are only sized here, for the ranges named beside them, so every clip
		// starts null.
		main.audio_ = main.gameObject.AddComponent<AudioSource>();
		main.tableLoader_ = Tables(main);
		main.heroBgms_ = new AudioClip[5];     // BGM_MAIN .. BGM_BOSS
		main.heroSounds_ = new AudioClip[18];  // SOUND_ADVENTURE_END .. SOUND_WING

		var units = Scene.Add<HeroUnitManager>();
		// The enemy prefab is made once, and HeroUnitManager gets only its GameObject.
		units.enemyPrefab_ = Scene.Prefab<EnemyUnitControl>("EnemyUnitControl").gameObject;
		Scene.Add<StatusManager>();
		Scene.Add<ItemManager>();
		Scene.Add<AchievementManager>();
		Scene.Add<SocialManager>();
		var res = Scene.Add<ResourceManager>();
		res.battleTextEffectPrefab_ = Scene.Prefab<BattleTextEffectControl>("BattleTextEffect").gameObject;
		res.gainGoldEffectPrefab_ = Scene.Prefab<BattleTextEffectControl>("GainGoldEffect").gameObject;
		res.gainHeartEffectPrefab_ = Scene.Prefab<BattleTextEffectControl>("GainHeartEffect").gameObject;
		res.expGainEffectPrefab_ = Scene.Prefab<EffectExpGainBallControl>("ExpGainEffect").gameObject;
		// The fever ball lands on FeverGage instead of the ball's default target. The fever time
		// gauge sprite below is placed at the same point.
		var feverBall = Scene.Prefab<EffectExpGainBallControl>("FeverGainEffect");
		feverBall.targetPosition_ = FeverGage;
		res.feverGainEffectPrefab_ = feverBall.gameObject;

		Scene.Add<HeroGameUIMainManager>();
		var ui = Scene.Add<HeroGameUIManager>();
		ui.hpBar_ = Sprites(ui, "hpBar_", 16, "heart");
		// hpSlotBar_ holds GameObjects, so the sprite row is mapped to each sprite's object. The
		// shop keeps its row as sprites.
		ui.hpSlotBar_ = System.Array.ConvertAll(Sprites(ui, "hpSlotBar_", 16, "heart_bg"), h => h.gameObject);
		ui.itemIconSlots_ = new UISprite[3];
		ui.itemBuildUpText_ = new UILabel[3];
		ui.blinkLowTween_ = Scene.Child<UIPlayTween>(ui, "blinkLowTween_");
		// blinkLowAlpha_ goes under blinkLowTween_'s object, and the tween then targets it.
		ui.blinkLowAlpha_ = Scene.Child<TweenAlpha>(ui, "blinkLowAlpha_", ui.blinkLowTween_);
		ui.blinkLowAlpha_.from = 0f;
		ui.blinkLowTween_.tweenTarget = ui.blinkLowAlpha_.gameObject;
		ui.feverTimeGageTween_ = Scene.Child<UIPlayTween>(ui, "feverTimeGageTween_");
		ui.feverTimeGage_ = Scene.Child<UISprite>(ui, "feverTimeGage_", ui.feverTimeGageTween_);
		ui.feverTimeGage_.transform.localPosition = FeverGage;
		ui.feverTouchEffect_ = Effect(ui, "feverTouchEffect_");
		ui.upgradeReadyEffect_ = Effect(ui, "upgradeReadyEffect_");
		Scene.Add<FeverStartEffectControl>();
		Scene.Add<HeartAppearEffectControl>();
		Scene.Add<TreasureBoxControl>();
		// Parked at x = 2000, the same off-screen point as the effects.
		Scene.Add<LevelUpEffectControl>().transform.localPosition = Park;
		Scene.Add<QuestScrollMoveControl>();
		var quest = Scene.Add<ObjectControl>("QuestObject");
		ui.questObj_ = quest;
		// objectControls_[i] shows field object id i + 1; the quest's place holds the quest object.
		units.objectControls_ = new ObjectControl[ObjectKinds];
		for (int i = 0; i < ObjectKinds; i++)
		{
			// With ObjectKinds = 4, i runs 0..3 for ids 1..4. At the id equal to
			// E_OBJECTTYPE.QUEST the quest object is reused, so that one object sits both in
			// questObj_ and in the array.
			var o = i + 1 == (int)E_OBJECTTYPE.QUEST ? quest : Scene.Add<ObjectControl>("ObjectControl" + (i + 1));
			o.transform.localPosition = Park;
			o.spriteNames_ = new string[MaxObjectFrames];
			units.objectControls_[i] = o;
		}

		var hero = Scene.Add<PlayerUnitControl>();
		hero.unitSprites_ = new UISprite[2];
		hero.headSpriteNames_ = new string[PlayerUnitControl.MAX_FRAME_CNT];
		hero.bodySpriteNames_ = new string[PlayerUnitControl.MAX_FRAME_CNT];
		hero.moveStartEffect_ = Effect(hero, "moveStartEffect_");
		hero.enemyTouchEffect_ = Effect(hero, "enemyTouchEffect_");
		var levelUp = Scene.Add<LevelUpUIManager>();
		// Both level-up sprites are created inactive.
		levelUp.bgSprite_ = Scene.Child<UISprite>(levelUp, "bgSprite_", null, false);
		levelUp.newUnitSprites_ = new[] { Scene.Child<UISprite>(levelUp, "newUnitSprites_0", null, false), Scene.Child<UISprite>(levelUp, "newUnitSprites_1", null, false) };

		Panel<OptionControl>("optionTween_");
		// The language screen also names its tween field popupTween_. Its part is named
		// LanguageSelectUIManager.popupTween_, so it stays apart from PopupControl's.
		Panel<LanguageSelectUIManager>("popupTween_").nationButton_ = new GameObject[12];

		var opening = Scene.Add<OpeningUIManager>();
		// Both objects go straight under the opening screen's object rather than under its panel.
		opening.unitObj_ = Scene.Object("OpeningUIManager.unitObj_", opening);
		opening.fairyObj_ = Scene.Object("OpeningUIManager.fairyObj_", opening);
		opening.unitSprites_ = new[] { Scene.Child<UISprite>(opening, "unitSprites_0", opening.unitObj_.transform), Scene.Child<UISprite>(opening, "unitSprites_1", opening.unitObj_.transform) };
		// Five hero boxes and seven fairy boxes, each under its speaker's object and created
		// inactive.
		opening.heroDialogBox_ = Boxes(opening, "heroDialogBox_", "heroMentText_", 5, opening.unitObj_.transform, out opening.heroMentText_);
		opening.fairyDialogBox_ = Boxes(opening, "fairyDialogBox_", "fairyMentText_", 7, opening.fairyObj_.transform, out opening.fairyMentText_);
		opening.step2Tween_ = new UIPlayTween[5];
		opening.step2Text_ = new UILabel[4];
		// There are five step tweens but only four texts, so the last tween has no text. Each text
		// sits under its own tween's object.
		for (int i = 0; i < 5; i++)
		{
			opening.step2Tween_[i] = Scene.Child<UIPlayTween>(opening, "step2Tween_" + i);
			if (i < 4) opening.step2Text_[i] = Scene.Child<UILabel>(opening, "step2Text_" + i, opening.step2Tween_[i]);
		}
		// The item bag is created inactive under the opening screen's object, with its own type
		// name.
		opening.itemBagControl_ = Scene.Add<ItemBagControl>(null, opening, false);

		var equip = Panel<ItemEquipUIManager>("itemEquipUITween_");
		equip.equipItemSprite_ = new UISprite[3];
		equip.equipItemBuildUpText_ = new UILabel[3];
		equip.haveItemBuildUpText_ = new UILabel[18];
		equip.haveItemListSprite_ = new UISprite[15];
		// Slot i is set to item id i + 1, so slots 0..14 cover ids 1..15. Each slot's listener
		// gets the equip screen's click handler added.
		for (int i = 0; i < 15; i++)
		{
			var slot = Scene.Child<ItemSlotInfoControl>(equip, "haveItemSlot" + i);
			slot.itemId_ = i + 1;
			UIEventListener.Get(slot.gameObject).onClick += equip.OnItemSlotClick;
			equip.haveItemListSprite_[i] = Scene.Child<UISprite>(equip, "haveItemListSprite_" + i, slot);
		}

		var shop = Panel<ShopUIManager>("shopUITween_");
		shop.unitSprites_ = new UISprite[2];
		shop.hpBar_ = Sprites(shop, "hpBar_", 16, "heart");
		shop.hpSlotBar_ = Sprites(shop, "hpSlotBar_", 16, "heart_bg");
		shop.equipItemSprite_ = new UISprite[3];
		shop.itemBuildUpText_ = new UILabel[3];
		shop.progressWearSprite_ = new UISprite[ShopUIManager.MAX_STATUS];
		shop.progressPowerSprite_ = new UISprite[ShopUIManager.MAX_STATUS];
		shop.progressLuckySprite_ = new UISprite[ShopUIManager.MAX_STATUS];
		shop.progressNpcSprite_ = new UISprite[ShopUIManager.MAX_STATUS];
		shop.headSpriteNames_ = new string[4];
		shop.bodySpriteNames_ = new string[4];

		var billing = Panel<BillingUIManager>("billingTween_");
		billing.cashPriceText_ = new UILabel[5];
		billing.cashSoulText_ = new UILabel[5];

		// The list owner is the scroll manager, placed under the adventure screen's panel. List
		// then puts six rows under its wrap content and sets the manager's list fields.
		List<AdventureListItemControl>(Scene.Add<AdventureScrollManager>(null, Player.PanelOf(Panel<AdventureUIManager>("adventureSelectUITween_"))), 6);
		var cutIn = Scene.Add<AdventureCutInUIManager>();
		cutIn.playerUnit_ = Scene.Object("AdventureCutInUIManager.playerUnit_", cutIn);
		cutIn.unitSprites_ = new[] { Scene.Child<UISprite>(cutIn, "unitSprites_0", cutIn.playerUnit_.transform), Scene.Child<UISprite>(cutIn, "unitSprites_1", cutIn.playerUnit_.transform) };
		cutIn.hpBar_ = Sprites(cutIn, "hpBar_", 16, "heart");
		cutIn.hpSlotBar_ = System.Array.ConvertAll(Sprites(cutIn, "hpSlotBar_", 16, "heart_bg"), h => h.gameObject);
		cutIn.headSpriteNames_ = new string[AdventureCutInUIManager.MAX_FRAME_CNT];
		cutIn.bodySpriteNames_ = new string[AdventureCutInUIManager.MAX_FRAME_CNT];
		// Monster i stands at x = -50 - 80i, y = 50, so 0 gives -50, 1 gives -130 and 2 gives
		// -210. The count comes from the array the cut-in manager already holds.
		for (int i = 0; i < cutIn.monsterPosition_.Length; i++) cutIn.monsterPosition_[i] = new Vector3(-50f - 80f * i, 50f, 0f);
		cutIn.hitEffect_ = Effect(cutIn, "hitEffect_");
		cutIn.monsterObj_ = new GameObject[MonsterKinds];
		// Indexes 0..11 each get their own prefab from Monster.
		for (int i = 0; i < MonsterKinds; i++) cutIn.monsterObj_[i] = Monster(i);
		Panel<AdventureResultUIManager>("resultTween_");
		Panel<ItemBuildUpUIManager>("itemBuildUpTween_").arrowSprite_ = new UISprite[5];
		Panel<ItemBuildUpResultPopupControl>("popupTween_");
		Panel<GameOverUIManager>("gameOverUITween_");
		Panel<EndingUIManager>("endingTween_");

		Panel<AchievementUIManager>("achievementTween_");
		// The achievement title, item book and monster book lists belong to separate scroll
		// managers placed under each screen's panel.
		List<AchievementListItemControl>(Scene.Add<AchievementTitleScrollManager>(null, Player.PanelOf(Panel<AchievementTitleUIManager>("achievementTitleTween_"))), 8);
		List<ItemBookListItemControl>(Scene.Add<ItemBookScrollManager>(null, Player.PanelOf(Panel<ItemBookUIManager>("itemBookTween_"))), 6);
		List<EnemyBookListItemControl>(Scene.Add<MonsterBookScrollManager>(null, Player.PanelOf(Panel<MonsterBookUIManager>("monsterBookTween_"))), 5);
		// The equip and enemy books hold their list fields themselves, so the screens are the list
		// owners.
		List<ItemBookListItemControl>(Panel<EquipBookUIManager>("equipBookTween_"), 6);
		List<EnemyBookListItemControl>(Panel<EnemyBookUIManager>("enemyBookTween_"), 5);
		// Rank and screenshot both name their tween field uiTween_. The owner-name prefix keeps
		// their panels apart.
		Panel<RankUIManager>("uiTween_");
		Panel<ScreenShotUIManager>("uiTween_");
	}

	/// <summary>
	/// Local x of 2000, used to keep effects and unused objects out of view until they are placed.
	/// </summary>
	static readonly Vector3 Park = new Vector3(2000f, 0f, 0f);
	static readonly Vector3 FeverGage = new Vector3(-80f, 410f, 0f);
	const int MaxObjectFrames = 4;   // the object table's largest FrameCnt
	const int ObjectKinds = 4;        // object ids 1..4
	const int MonsterKinds = 12;      // adventure monster indexes 0..11

	// The table loader and the eleven tables it reads, on the owner's object.
	public static GameTableLoader Tables(Component owner)
	{
		// Every table component is added to the owner's object before the loader, so all of them
		// share one object.
		foreach (var t in new[] { typeof(LocalizeTextTable), typeof(HeroLevelTable), typeof(HeroResourceTable), typeof(NPCTable), typeof(AdventureTable),
			typeof(MaxNpcTable), typeof(QuestTable), typeof(AchievementTable), typeof(ObjectTable), typeof(ItemTable), typeof(StatusTable) })
			owner.gameObject.AddComponent(t);
		return owner.gameObject.AddComponent<GameTableLoader>();
	}

	// A screen whose tween's object is its panel: its parts go under it, so they take no touch while it is hidden.
	static T Panel<T>(string tween) where T : Component
	{
		var screen = Scene.Add<T>();
		var panel = Scene.Child<UIPlayTween>(screen, tween);
		// The tween goes into the public field named by the tween argument. If T has no such
		// field, GetField returns null and SetValue throws.
		typeof(T).GetField(tween).SetValue(screen, panel);
		// After this call Player.PanelOf returns this tween's object for the screen, and
		// Scene.Child uses it as the parent for the screen's parts.
		Player.Panel(screen, panel.gameObject);
		return screen;
	}

	// A frame-animation effect of its own, parked off screen until played.
	static SpriteEffectControl Effect(Component owner, string field)
	{
		var e = Scene.Child<SpriteEffectControl>(owner, field);
		e.transform.localPosition = Park;
		return e;
	}

	// A row of sprites showing one image, such as the hearts.
	static UISprite[] Sprites(Component owner, string field, int n, string sprite)
	{
		var row = new UISprite[n];
		for (int i = 0; i < n; i++)
		{
			row[i] = Scene.Child<UISprite>(owner, field + i);
			row[i].spriteName = sprite;
			// Sprites sit 30 units apart on x, so sprite 0 is at 0 and sprite 15 is at 450.
			row[i].transform.localPosition = new Vector3(30f * i, 0f, 0f);
		}
		return row;
	}

	// Dialog boxes, hidden until spoken, each with its text.
	static GameObject[] Boxes(Component owner, string box, string text, int n, Component parent, out UILabel[] texts)
	{
		var boxes = new GameObject[n];
		texts = new UILabel[n];
		for (int i = 0; i < n; i++)
		{
			// Each box is created inactive under the given parent and named owner.box plus its
			// index. Its text is created under the box.
			boxes[i] = Scene.Object(owner.name + "." + box + i, parent, false);
			texts[i] = Scene.Child<UILabel>(owner, text + i, boxes[i].transform);
		}
		return boxes;
	}

	// A scroll list: the view, its wrap content and the rows below it, set on the owner's fields.
	static void List<T>(Component owner, int rows) where T : Component
	{
		var view = Scene.Child<UIScrollView>(owner, "listPanel_");
		var wrap = Scene.Child<UIWrapContent>(owner, "listWrapContent_", view);
		var items = new GameObject[rows];
		// Rows are named by their type plus index, such as AchievementListItemControl0..7, and sit
		// under the wrap content.
		for (int i = 0; i < rows; i++) items[i] = Scene.Add<T>(typeof(T).Name + i, wrap).gameObject;
		var type = owner.GetType();
		// Fields are set by name, so the owner needs public listPanel_, listWrapContent_ and
		// itemObj_ fields of matching types.
		type.GetField("listPanel_").SetValue(owner, view);
		type.GetField("listWrapContent_").SetValue(owner, wrap);
		type.GetField("itemObj_").SetValue(owner, items);
	}

	// The cut-in monster prefab of one monster index: the monster, and its shadow beside it.
	static GameObject Monster(int index)
	{
		// Indexes are 0-based, but names use index + 1: index 0 gives Monster1 and sprite
		// monster01, and index 11 gives monster12.
		var root = Scene.Object("Monster" + (index + 1));
		var monster = Scene.Add<MonsterControl>(null, root.transform);
		// The shadow goes under the root, beside the monster rather than inside it.
		monster.shadowSpriteObj_ = Scene.Child<UISprite>(monster, "shadowSpriteObj_", root.transform).gameObject;
		monster.monsetSprite_ = Scene.Child<UISprite>(monster, "monsetSprite_");
		monster.monsetSprite_.spriteName = string.Format("monster{0:00}", index + 1);
		// The root becomes a prefab only after its parts are in place, as Scene.Prefab does for a
		// single component.
		Player.MakePrefab(root);
		Player.FillPrefab(root);
		return root;
	}
}
