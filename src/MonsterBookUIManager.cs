/*
 * Runs the monster book screen. SetEnableUI makes it the current UI, plays its tween in, sets the
 * localized labels and refills the scroll list. The back key and back button return to the
 * achievement screen, and the close button hands control to the main UI. Each exit sets
 * bDisableButton_ and clears it 0.5 seconds later through Invoke, so presses during that window do
 * nothing.
 */
using UnityEngine;

public class MonsterBookUIManager : MonoBehaviour 
{
	public HeroGameUIMainManager	uiMainManager_;
	public AchievementUIManager		achievementUIManager_;
	public MonsterBookScrollManager	scroolListManager_;
	
	public UIPlayTween				monsterBookTween_;
	
	public GameObject				closeButton_;
	public GameObject				backButton_;
	
	public UILabel					titleText_;
	public UILabel					closeButtonText_;
	
	private bool					bDisableButton_ = false;
	
	void Awake()
	{
		bDisableButton_ = false;
		
		// Setting the delegate to null first means the handler added next is the only one on the
		// button.
		UIEventListener.Get(closeButton_).onClick = null;
		UIEventListener.Get(closeButton_).onClick += CloseButton;
		
		UIEventListener.Get(backButton_).onClick = null;
		UIEventListener.Get(backButton_).onClick += BackButton;
	}
	
	public void SetEnableUI()
	{
		uiMainManager_.SetCurrentUI(gameObject);
		
		monsterBookTween_.Play(true);
		
		bDisableButton_ = false;
		
		titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_MONSTER_BOOK);
		closeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_EXIT);
		
		scroolListManager_.SetItemList();
	}
	
	public void OnBackKey()
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.5f);
		
		BackUI();
	}
	
	public void BackUI()
	{
		monsterBookTween_.Play(false);
		
		achievementUIManager_.SetEnableUI();
	}
	
	public void BackButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.5f);
		
		BackUI();
	}
	
	public void CloseButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.5f);
		
		// Closing clears the achievement screen's shown flag and makes the main UI current,
		// instead of showing the achievement screen as BackUI does.
		achievementUIManager_.bShow_ = false;
		achievementUIManager_.uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
		
		monsterBookTween_.Play(false);
	}
	
	/// <summary>
	/// Called only by name through Invoke, so the method name must match those strings.
	/// </summary>
	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
