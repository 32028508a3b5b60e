/*
 * Shows the item book screen, whose list is filled through the scroll manager. From it, the player
 * goes either back to the achievement screen or straight out to the main UI.
 */
using UnityEngine;

public class ItemBookUIManager : MonoBehaviour {

	public HeroGameUIMainManager	uiMainManager_ = null;
	public AchievementUIManager		achievementUIManager_ 	= null;
    public ItemBookScrollManager    scroolListManager_      = null;
    

    public UIPlayTween				itemBookTween_			= null;			
	
	public GameObject 				closeButton_   			= null;
	public GameObject 				backButton_   			= null;
	
    //画面表示用変数
	public UILabel					titleText_	= null;
	public UILabel					closeButtonText_	= null;
	
	//ボタンを有効/無効にするためのフラグ
	private bool					bDisableButton_;
	
	// Use this for initialization
	void Awake () {
	
		bDisableButton_ = false;
		
		UIEventListener.Get(closeButton_).onClick = null;
		UIEventListener.Get(closeButton_).onClick += CloseButton;
		
		UIEventListener.Get(backButton_).onClick = null;
		UIEventListener.Get(backButton_).onClick += BackButton;
	}
	
	public void SetEnableUI()
	{	
		uiMainManager_.SetCurrentUI(gameObject);
		itemBookTween_.Play(true);
		
		bDisableButton_ = false;
		
        //初期化
        titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_BOOK);
		closeButtonText_.text	= HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_EXIT);
		
		// The list is rebuilt on every open, so changes in item ownership are shown.
		scroolListManager_.SetItemList();
	}
	
	public void OnBackKey()
	{
		if(bDisableButton_) {return;}
		
		bDisableButton_ = true;
		// The back key and both buttons share one flag, so any press blocks all three for 0.5 s.
		this.Invoke("EnableButton",0.5f);
		
		BackUI();
	}
	
	//１つ前の画面に戻る
	public void BackUI()
	{
		itemBookTween_.Play(false);
		achievementUIManager_.SetEnableUI();
	}
	
	//１つ前の画面に戻る
	public void BackButton(GameObject button)
	{
		if(bDisableButton_) {return;}
		
		bDisableButton_ = true;
		this.Invoke("EnableButton",0.5f);
		
		BackUI();
	}

	public void CloseButton(GameObject button)
	{
		if(bDisableButton_) {return;}
		
		bDisableButton_ = true;
		this.Invoke("EnableButton",0.5f);

		// Close clears the achievement screen's bShow_ and returns the current UI to the main
		// object, without passing through the achievement screen.
		achievementUIManager_.bShow_ = false;
		
		//いきなり現在状況にもどす
		achievementUIManager_.uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
		
		//画面を隠す
		itemBookTween_.Play(false);
	}
	
	//ボタンを押せるように
	private void EnableButton()
	{
		bDisableButton_ = false;
	}

}
