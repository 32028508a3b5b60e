using UnityEngine;

/// <summary>
/// Ending shown once after the last adventure is cleared; closing it returns to the game and its
/// main music, which the callers skipped to show it.
/// </summary>
public class EndingUIManager : MonoBehaviour {

	public HeroGameUIMainManager	uiMainManager_		= null;

	public UIPlayTween				endingTween_		= null;

	public GameObject				closeButton_		= null;

	public UILabel					mentText1_			= null;
	public UILabel					mentText2_			= null;
	public UILabel					closeButtonText_	= null;

	private bool					bDisableButton_;

	void Awake () {
		bDisableButton_ = false;

		UIEventListener.Get(closeButton_).onClick = null;
		UIEventListener.Get(closeButton_).onClick += CloseButton;
	}

	public void SetEnableUI()
	{
		uiMainManager_.SetCurrentUI(gameObject);
		endingTween_.Play(true);

		bDisableButton_ = false;

		mentText1_.textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ENDING_MENT_1);
		mentText2_.textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ENDING_MENT_2);
		closeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CLOSE);
	}

	public void OnBackKey()
	{
		CloseButton(closeButton_);
	}

	public void CloseButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		Invoke("EnableButton", 0.5f);

		endingTween_.Play(false);
		uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
		uiMainManager_.mainManager_.PlayBgm(HeroGameMainManager.BGM_MAIN);
	}

	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
