/*
 * Builds a small scene of NGUI example components. It makes a database of four items, a character
 * with three starting items, a weapon attachment point and a random-equip button. It adds a weapon
 * slot and a four-place storage holding the axe, three sprite kinds, a saved name input, and a
 * look-at control aimed at a placed target.
 */
using UnityEngine;

// The one short example of NGUI's example components: items, equipment, slots, attachment point, sprites, input.
public static class NguiExamplesScene
{
	public static void Build()
	{
		var db = Scene.Add<InvDatabase>("Database");
		db.items.Add(Item(1, "Sword", InvBaseItem.Slot.Weapon, Model("SwordModel", "sword")));
		db.items.Add(Item(2, "Shield", InvBaseItem.Slot.Shield, null));
		db.items.Add(Item(3, "Armor", InvBaseItem.Slot.Body, null));
		db.items.Add(Item(4, "Axe", InvBaseItem.Slot.Weapon, Model("AxeModel", "axe")));

		var equipment = Scene.Add<InvEquipment>("Character");
		// The character starts with item ids 1, 2 and 3: sword, shield and armor.
		equipment.gameObject.AddComponent<EquipItems>().itemIDs = new[] { 1, 2, 3 };
		Scene.Add<InvAttachmentPoint>("RightHand", equipment).slot = InvBaseItem.Slot.Weapon;
		Scene.Add<EquipRandomItem>("RandomItemButton").equipment = equipment;

		var weaponSlot = Scene.Add<UIEquipmentSlot>("WeaponSlot");
		weaponSlot.equipment = equipment;
		weaponSlot.slot = InvBaseItem.Slot.Weapon;
		var storage = Scene.Add<UIItemStorage>("Storage");
		storage.maxItemCount = 4;
		// Storage place 0 gets the axe, which is db.items[3] because it was the fourth item added.
		storage.Replace(0, new InvGameItem(4, db.items[3]));
		Scene.Add<UIStorageSlot>("StorageSlot", storage).storage = storage;

		Scene.Add<UIFilledSprite>("FilledSprite").spriteName = "hp_bar";
		Scene.Add<UISlicedSprite>("SlicedSprite").spriteName = "window";
		Scene.Add<UITiledSprite>("TiledSprite").spriteName = "pattern";
		Scene.Add<UIInputSaved>("NameInput").value = "Hero";

		var lookAt = Scene.Add<LookAtControl>();
		lookAt.target_ = Scene.Object("LookAtTarget");
		lookAt.target_.transform.localPosition = new Vector3(100f, 100f, 0f);
	}

	static InvBaseItem Item(int id, string name, InvBaseItem.Slot slot, GameObject model)
	{
		// Every item gets item levels 1 to 10. Only the sword and the axe carry a model.
		return new InvBaseItem { id16 = id, name = name, slot = slot, minItemLevel = 1, maxItemLevel = 10, attachment = model };
	}

	static GameObject Model(string name, string sprite)
	{
		var s = Scene.Prefab<UISprite>(name);
		s.spriteName = sprite;
		return s.gameObject;
	}
}
