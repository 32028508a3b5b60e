/*
 * One row in the achievement-title list shows a title's text, reports a click with the row's id to
 * the receiving manager, and greys the apply button once the title is chosen. SetSlotInfo fills
 * the row and has to run before clicks count, because SelectButton acts only when the slot was
 * enabled there.
 */
using UnityEngine;

public class AchievementListItemControl : MonoBehaviour {
	
	public AchievementTitleUIManager pReceiver_;
	
	public GameObject selectButton_;
	public UISprite buttonImage_;
	public UISprite slotImage_;
	public UILabel mainText_;
	public UILabel subText_;
	public UILabel buttonText_;
	
	private int achievementId_;
	private bool slotEnable_;
	
	void Awake()
	{
		// Clearing onClick first means SelectButton ends up attached once, even if the listener
		// already had handlers.
		UIEventListener.Get(selectButton_).onClick	= null;
		UIEventListener.Get(selectButton_).onClick	+= SelectButton;
	}
	
	public void SelectButton(GameObject button)
	{
		if (slotEnable_) {
			pReceiver_.OnSelectItem (achievementId_);
			EnableSelected (true);
		}
	}
	
	public void SetSlotInfo(bool slotEnable, string mainText, string subText, int achievementId, bool selectedButton, AchievementTitleUIManager pReceiver)
	{
		pReceiver_	= pReceiver;
		slotEnable_	= slotEnable;
		mainText_.text	= mainText;
		// The button label is always set from TEXT_APPLY, whatever text is passed in.
		buttonText_.text	= HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_APPLY);
		achievementId_	= achievementId;
		
		// slotEnable_ is assigned above, before this call, because EnableSelected reads it to pick
		// the colour of an unselected button.
		EnableSelected(selectedButton);
		
		if (slotEnable) {
			mainText_.color	= Color.white;
			subText_.text	= subText;
		} else {
			mainText_.color	= Color.gray;
			subText_.text	= string.Empty;
		}
	}
	
	public void EnableSelected(bool bEnable)
	{
		if (bEnable) {
			buttonImage_.color	= Color.gray;
			buttonText_.color	= Color.gray;
		} else {
			if(slotEnable_) {
				buttonImage_.color	= Color.white;
				buttonText_.color	= Color.white;
            }
			else {
				buttonImage_.color	= Color.gray;
				buttonText_.color	= Color.gray;
			}
		}
	}
}
