/*
 * Plays the opening cutscene as a chain of delayed Invoke calls, where each step method shows a
 * tween or a dialog box with localized text. Each step then schedules its own dismissal and the
 * next step by method name. SetEnableUI starts the chain with a black background; it runs through
 * the story text, four step-2 lines, a white flash, alternating fairy and hero dialog, and finally
 * the item bag drop. SkipButton cancels every pending Invoke and sets the end state directly.
 * OnEndItemBagDown and OnGameStart are public and are not part of the Invoke chain.
 */
using UnityEngine;

public class OpeningUIManager : MonoBehaviour 
{
	public HeroUnitManager	unitManager_;
	public HeroGameUIMainManager	uiMainManager_;
	
	public GameObject				unitObj_;
	public GameObject				fairyObj_;
	
	public GameObject				skipButton_;
	
	public GameObject[]				heroDialogBox_;
	public GameObject[]				fairyDialogBox_;
	
	public UIPlayTween				opnningTween_;
	public UIPlayTween				bgBlackTween_;
	public UIPlayTween				step1StoryTween_;
	public UIPlayTween[]			step2Tween_;
	public UIPlayTween				bgWhiteTween_;
	public UIPlayTween				fairyTween_;
	public UIPlayTween				dismissFairyTween_;
	public UIPlayTween				dismissFairyDialogTween_;
	
	public UILabel					step1StoryText_;
	public UILabel[]				step2Text_;
	public UILabel[]				heroMentText_;
	public UILabel[]				fairyMentText_;
	
	public UISprite					bgBlackImage_;
	public UISprite					bgWhiteImage_;
	
	public UISprite[]				unitSprites_;
	
	public ItemBagControl			itemBagControl_;
	public UISprite					itemBagShadowSprite_;
	public UIPlayTween				itemBagGetIconTween_;
	
	private bool					bDisableButton_;
	
	/// <summary>
	/// Both SkipButton and ShowStep4 start the item bag move with this position, so both paths end
	/// with the same bag motion.
	/// </summary>
	private Vector3					itemBagStartPosition_ = new Vector3(0f, 150.0f, 0f);
	
	void Awake()
	{
		UIEventListener.Get(skipButton_).onClick = null;
		UIEventListener.Get(skipButton_).onClick += SkipButton;
		
		bDisableButton_ = false;
	}
	
	/// <summary>
	/// The back key is ignored while the opening plays.
	/// </summary>
	public void OnBackKey()
	{
	}
	
	public void SkipButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		// CancelInvoke with no arguments drops every pending Invoke on this component, so no later
		// step reopens the objects hidden below.
		CancelInvoke();
		
		// Skipping leaves both backgrounds fully transparent, as the normal path does once
		// ShowStep3FairyMent7 has cleared the white image.
		bgBlackImage_.alpha = 0f;
		bgWhiteImage_.alpha = 0f;
		
		unitObj_.SetActive(true);
		itemBagShadowSprite_.gameObject.SetActive( true);
		itemBagControl_.CreateMoveItemBag(Vector3.zero, itemBagStartPosition_, 4f);
		fairyObj_.SetActive(false);
		step1StoryText_.gameObject.SetActive(false);
		
		// The loop counts 4, 5 and 7 must not exceed the lengths of step2Text_, heroDialogBox_ and
		// fairyDialogBox_.
		for(int i = 0; i < 4; ++i)
		{
			step2Text_[i].gameObject.SetActive(false);
		}
		
		// Element 4 is the shared step-2 object started with the first line and hidden in
		// ShowStep3.
		step2Tween_[4].gameObject.SetActive(false);
		
		for(int i = 0; i < 5; ++i)
		{
			heroDialogBox_[i].SetActive(false);
		}
		
		for(int i = 0; i < 7; ++i)
		{
			fairyDialogBox_[i].SetActive(false);	
		}
		
		skipButton_.SetActive(false);
		
		HeroGlobal.Instance.ClearString();
		unitSprites_[0].spriteName = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Head_Stand1",
					HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
		HeroGlobal.Instance.ClearString();
		unitSprites_[1].spriteName = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Body_Stand1",
					HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();
		
		// ShowStep3 starts this music unconditionally, so a skip after that point does not restart
		// the track.
		if(unitManager_.mainManager_.audio_.isPlaying == false)
		{
			unitManager_.mainManager_.PlayBgm((int)BgmType.BGM_4);
		}
	}
	
	public void SetEnableUI()
	{
		uiMainManager_.SetCurrentUI(gameObject);
		
		opnningTween_.Play(true);
		
		skipButton_.SetActive(false);
		unitObj_.SetActive(false);
		
		fairyObj_.SetActive(false);
		
		itemBagShadowSprite_.gameObject.SetActive( false);
		
		bgBlackImage_.alpha = 1f;
		
		// Invoke strings must match the method names exactly, including their spelling. Timeline:
		// story at 1 s, step 2 at 5 s, lines at 7, 10, 13 and 17 s, flash at 18 s, step 3 at 18.25
		// s.
		Invoke("ShowStep1StroyText", 1);
	}
	
	void ShowStep1StroyText()
	{
		step1StoryTween_.Play(true);
		step1StoryText_.textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STORY); 
		
		Invoke("ShowStep2", 4);
		
		// The skip button appears only once the story text is up, one second after the opening
		// starts.
		skipButton_.SetActive(true);
	}
	
	void ShowStep2()
	{
		step1StoryTween_.Play(false);
		Invoke("ShowStep2Ment1", 2);
	}
	
	void ShowStep2Ment1()
	{
		step2Tween_[0].Play(true);
		step2Tween_[4].Play(true);
		
		step2Text_[0].text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_2_MENT_1);
		
		// Each line is hidden after 2 seconds and the next appears after 3, leaving a 1-second
		// gap.
		Invoke("DismissStep2Ment1", 2);
		Invoke("ShowStep2Ment2", 3);
	}
	
	void DismissStep2Ment1()
	{
		step2Tween_[0].Play(false);
	}
	
	void ShowStep2Ment2()
	{
		step2Tween_[1].Play(true);
		
		step2Text_[1].text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_2_MENT_2);
		
		Invoke("DismissStep2Ment2", 2);
		Invoke("ShowStep2Ment3", 3);
	}
	
	void DismissStep2Ment2()
	{
		step2Tween_[1].Play(false);
	}
	
	void ShowStep2Ment3()
	{
		step2Tween_[2].Play(true);
		
		step2Text_[2].text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_2_MENT_3);
		
		Invoke("DismissStep2Ment3", 2);
		Invoke("ShowStep2Ment4", 4);
	}
	
	void DismissStep2Ment3()
	{
		step2Tween_[2].Play(false);
	}
	
	void ShowStep2Ment4()
	{
		step2Tween_[3].Play(true);
		
		step2Text_[3].text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_2_MENT_4);
		
		// Shakes the last step-2 line for half a second as it appears.
		iTween.ShakePosition(step2Tween_[3].gameObject, iTween.Hash("x", 0.03f, "y", 0.03f, "z", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutCirc));
		Invoke("Step2End", 1f);
	}
	
	void Step2End()
	{	
		bgWhiteTween_.Play(true);
		// ShowStep3 rebuilds the scene 0.25 seconds into the white flash.
		Invoke("ShowStep3", 0.25f);
	}
	
	void ShowStep3()
	{
		step2Tween_[3].gameObject.SetActive(false);
		step2Tween_[4].gameObject.SetActive(false);
		
		bgBlackImage_.alpha = 0f;
		// The white image stays at 0.3 alpha through the dialog until ShowStep3FairyMent7 clears
		// it.
		bgWhiteImage_.alpha = 0.3f;
		
		unitObj_.SetActive(true);
		fairyObj_.SetActive(true);
		
		fairyTween_.Play(true);
		
		HeroGlobal.Instance.ClearString();
		unitSprites_[0].spriteName = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Head_Stand1", 
					HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
		HeroGlobal.Instance.ClearString();
		unitSprites_[1].spriteName = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Body_Stand1",
					HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();
		
		unitManager_.mainManager_.PlayBgm((int)BgmType.BGM_4);
		
		
		Invoke("ShowStep3FairyMent1", 1);
	}
	
	void ShowStep3FairyMent1()
	{
		fairyDialogBox_[0].SetActive(true);
		fairyMentText_[0].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_FAIRY_MENT_1); 
		
		Invoke("DismissStep3FairyMent1", 2);
		// The fairy box closes at the moment the hero's reply opens.
		Invoke("ShowStep3HeroMent1", 2);
	}
	
	void DismissStep3FairyMent1()
	{
		fairyDialogBox_[0].SetActive(false);
	}
	
	void ShowStep3HeroMent1()
	{
		heroDialogBox_[0].SetActive(true);
		heroMentText_[0].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_HERO_MENT_1); 
		
		Invoke("DismissStep3HeroMent1", 3);
		// The hero box stays for 3 seconds, so the fairy's next line, due after 0.5 seconds,
		// overlaps it.
		Invoke("ShowStep3FairyMent2", 0.5f);
	}
	
	void DismissStep3HeroMent1()
	{
		heroDialogBox_[0].SetActive(false);
	}
	
	void ShowStep3FairyMent2()
	{
		fairyDialogBox_[1].SetActive(true);
		fairyMentText_[1].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_FAIRY_MENT_2); 
		
		Invoke("DismissStep3FairyMent2", 3);
		Invoke("ShowStep3HeroMent2", 3);
	}
	
	void DismissStep3FairyMent2()
	{
		fairyDialogBox_[1].SetActive(false);
	}
	
	void ShowStep3HeroMent2()
	{
		heroDialogBox_[1].SetActive(true);
		heroMentText_[1].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_HERO_MENT_2); 
		
		Invoke("DismissStep3HeroMent2", 3);
		Invoke("ShowStep3FairyMent3", 0.5f);
	}
	
	void DismissStep3HeroMent2()
	{
		heroDialogBox_[1].SetActive(false);
	}
	
	void ShowStep3FairyMent3()
	{
		fairyDialogBox_[2].SetActive(true);
		fairyMentText_[2].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_FAIRY_MENT_3); 
		
		Invoke("DismissStep3FairyMent3", 3);
		Invoke("ShowStep3HeroMent3", 3);
	}
	
	void DismissStep3FairyMent3()
	{
		fairyDialogBox_[2].SetActive(false);
	}
	
	void ShowStep3HeroMent3()
	{
		heroDialogBox_[2].SetActive(true);
		heroMentText_[2].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_HERO_MENT_3); 
		
		Invoke("DismissStep3HeroMent3", 3);
		Invoke("ShowStep3FairyMent4", 0.2f);
	}
	
	void DismissStep3HeroMent3()
	{
		heroDialogBox_[2].SetActive(false);
	}
	
	void ShowStep3FairyMent4()
	{
		fairyDialogBox_[3].SetActive(true);
		fairyMentText_[3].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_FAIRY_MENT_4); 
		
		Invoke("DismissStep3FairyMent4", 2);
		Invoke("ShowStep3FairyMent5", 2);
	}
	
	void DismissStep3FairyMent4()
	{
		fairyDialogBox_[3].SetActive(false);
	}
	
	void ShowStep3FairyMent5()
	{
		fairyDialogBox_[4].SetActive(true);
		fairyMentText_[4].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_FAIRY_MENT_5); 
		
		Invoke("DismissStep3FairyMent5", 3);
		Invoke("ShowStep3HeroMent4", 2);
	}
	
	void DismissStep3FairyMent5()
	{
		fairyDialogBox_[4].SetActive(false);
	}
	
	void ShowStep3HeroMent4()
	{
		heroDialogBox_[4].SetActive(true);
		heroMentText_[4].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_HERO_MENT_4); 
		
		Invoke("DismissStep3HeroMent4", 3);
		Invoke("ShowStep3FairyMent6", 1.5f);
	}
	
	void DismissStep3HeroMent4()
	{
		heroDialogBox_[4].SetActive(false);
	}
	
	void ShowStep3FairyMent6()
	{
		fairyDialogBox_[5].SetActive(true);
		fairyMentText_[5].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_FAIRY_MENT_6); 
		
		Invoke("DismissStep3FairyMent6", 2);
		Invoke("ShowStep3HeroMent5", 2);
	}
	
	void DismissStep3FairyMent6()
	{
		fairyDialogBox_[5].SetActive(false);
	}
	
	void ShowStep3HeroMent5()
	{
		// Reuses hero box 4. ShowStep3HeroMent4 closed it 3 seconds after opening, and this step
		// runs 3.5 seconds after that opening.
		heroDialogBox_[4].SetActive(true);
		heroMentText_[4].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_HERO_MENT_5); 
		
		Invoke("DismissStep3HeroMent5", 2);
		Invoke("ShowStep3FairyMent7", 0.2f);
	}
	
	void DismissStep3HeroMent5()
	{
		heroDialogBox_[4].SetActive(false);
	}
	
	void ShowStep3FairyMent7()
	{
		fairyDialogBox_[6].SetActive(true);
		fairyMentText_[6].textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPENNING_STEP_3_FAIRY_MENT_7); 
		
		// The fairy and its last dialog leave through tweens rather than SetActive.
		dismissFairyTween_.Play(true);
		dismissFairyDialogTween_.Play(true);
		bgWhiteImage_.alpha = 0f;
		
		Invoke("ShowStep4", 0.5f);
	}
	
	void ShowStep4()
	{
		// From here the end state matches what SkipButton sets, so skipping is no longer offered.
		skipButton_.SetActive(false);
		
		Invoke("DismissFairy", 2);
		
		itemBagShadowSprite_.gameObject.SetActive( true);
		itemBagControl_.CreateMoveItemBag(Vector3.zero, itemBagStartPosition_, 4f);
	}
	
	void DismissFairy()
	{
		fairyDialogBox_[5].SetActive(false);
		fairyObj_.SetActive(false);
	}
	
	public void OnEndItemBagDown()
	{
		itemBagGetIconTween_.Play(true);
	}
	
	/// <summary>
	/// Hides the bag icon, returns control to the main UI, plays the opening out and tells the unit
	/// manager the opening is over.
	/// </summary>
	public void OnGameStart()
	{
		itemBagGetIconTween_.Play(false);
		uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
		
		opnningTween_.Play(false);
		
		unitManager_.OnOpenningEnd();
	}
}
