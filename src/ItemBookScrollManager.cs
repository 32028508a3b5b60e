/*
 * Feeds the item book's wrapping scroll list. SetItemList collects the item ids found in the
 * global item table, then resets the six pooled rows and the scroll position. SetItemData, which
 * is also registered as the wrap content's item callback, maps each row to an item. The wrap
 * content counts rows downward with negative indices, so SetItemData negates them to get list
 * positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemBookScrollManager : MonoBehaviour {

	public UIWrapContent 		listWrapContent_ 	= null;
	public UIScrollView	 		listPanel_ 			= null;
	public GameObject[] 		itemObj_ 			= null;
	
	public List<int> itemIdList_ = new List<int>();
	
	private Vector3				listPosition_		= new Vector3(0.0f,240.0f,0.0f);
	private Vector2 			offSetPosition_    	= new Vector2(0.0f,-240.0f);
	
	private Color				enableColor_		= new Color(1.0f,1.0f,1.0f,1.0f);
	private Color				disableColor_		= new Color(1.0f,1.0f,1.0f,0.0f);

	// Use this for initialization
	void Awake () {
		listWrapContent_.onInitializeItem = SetItemData;
	}
	
	public void SetItemList()
	{
		itemIdList_.Clear();
		
		int i;
        // Probes ids 0 through Count inclusive and keeps the ones present in the table, in
        // ascending id order.
        for(i=0; i<=HeroGlobal.Instance.itemTable_g.Count;i++)
        {
        	if(HeroGlobal.Instance.itemTable_g.ContainsKey(i))
        	{
	        	itemIdList_.Add(HeroGlobal.Instance.itemTable_g[i].id_);
	        }
        }
        
        if(itemIdList_.Count>0)
        {
        	// Rows run from index 0 down to minIndex. For example, 3 items give -3, and the row at
        	// -3 maps past the list and is shown blank.
        	listWrapContent_.minIndex = (itemIdList_.Count*-1);
    	}
    	else
    	{
        	listWrapContent_.minIndex = -1;
    	}
		
		for(i = 0; i < 6; i++) {
			HeroGlobal.Instance.ClearString();
			// The names 00 to 05 make SortAlphabetically arrange the pooled rows in this order.
			itemObj_[i].name = HeroGlobal.Instance.stringBuilder_.AppendFormat("0{0}",i).ToString();
		}
		
		listWrapContent_.SortAlphabetically();
		listWrapContent_.WrapContent();
		listPanel_.Scroll(0.0f);
		
		listPanel_.gameObject.transform.localPosition = listPosition_;
		// The panel moves up 240 while the clip offset moves down 240, which puts the view back at
		// the top of the list.
		listPanel_.panel.clipOffset = offSetPosition_;
		
        for(i = 0; i < 6; i++)
        {
            SetItemData(itemObj_[i],i,i*-1);
        }
	}
	
	public void UpdateScrollItem()
	{
		listWrapContent_.SortAlphabetically();
		listWrapContent_.WrapContent();
	}

	void SetItemData (GameObject go, int wrapIndex, int realIndex)
	{

		// Wrap indices count downward from 0, so row -2 becomes list position 2. Any index that
		// ends up negative is ignored.
		realIndex = (realIndex * -1);
		
		if(realIndex<0)
		{
			return;
		}
		ItemBookListItemControl slotInfo = go.GetComponent<ItemBookListItemControl>();
		
		if(slotInfo==null)
		{
			return;
		}
		
		// Rows past the end of the list are kept but made fully transparent, with their text
		// emptied.
		if(realIndex >= itemIdList_.Count)
        {
        	slotInfo.itemNameText_.text = string.Empty;
        	slotInfo.itemDescText_.text = string.Empty;
        	slotInfo.itemIconImage_.color = disableColor_;
        	slotInfo.slotImage_.color = disableColor_;
            return;
        }
        else
        {
        	slotInfo.itemIconImage_.color = enableColor_;
        	slotInfo.slotImage_.color = enableColor_;
        }
        
        ItemInfo item = HeroGlobal.Instance.itemTable_g[itemIdList_[realIndex]];
        int haveItem = HeroGlobal.Instance.haveItemList_g[itemIdList_[realIndex]];
		
		bool bShow = false;
		if(haveItem>0)
        {
        	bShow = true;
        }
        
        slotInfo.SetSlotInfo(bShow,item.iconName_,item.name_,item.desc_);
    }
}
