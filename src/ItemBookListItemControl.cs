/*
 * Fills one item-book row with an icon, a bracketed name and a description, and tints the row by
 * whether the item is owned.
 */
using UnityEngine;

public class ItemBookListItemControl : MonoBehaviour {

	public UISprite	slotImage_		= null;
	public UISprite	itemIconImage_	= null;
	public UILabel	itemNameText_	= null;
	public UILabel	itemDescText_	= null;

	// Use this for initialization
	void Start () {
	
	}

    public void SetSlotInfo(bool bHaveItem,string iconName,string itemName,string itemDesc)
    {
    	itemIconImage_.spriteName = iconName;
		HeroGlobal.Instance.ClearString();
		itemNameText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("[{0}]",itemName).ToString();
		itemDescText_.text = itemDesc;
    	
    	// Owned items show in white. Unowned ones keep their name and text but show a black icon
    	// and grey labels.
    	if(bHaveItem)
    	{
    		itemIconImage_.color = Color.white;
    		itemNameText_.color = Color.white;
    		itemDescText_.color = Color.white;
    	}
    	else
    	{
    		itemIconImage_.color = Color.black;
    		itemNameText_.color = Color.gray;
    		itemDescText_.color = Color.gray;
    	}
    }
    
}
