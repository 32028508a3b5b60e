using UnityEngine;

/**
  @brief 획득 칭호 UI 하위 표시, 제어

 */
public class AchievementTitleUIManager : MonoBehaviour 
{
	public HeroGameUIMainManager uiMainManager_;				// UI 조작 관리
	public StatusManager statusManager_;						// 상태치 관리
	public AchievementUIManager achievementUIManager_;			// 업적 UI 관리
	public AchievementTitleScrollManager scroolListManager_;	// 스크롤리스트 표시

	public UIPlayTween achievementTitleTween_;			// 제어
	public GameObject closeButton_;						// 닫기버튼
	public GameObject backButton_;						// 뒤로가기 버튼

	public UILabel titleText_;							// 칭호 리스트: 타이틀 텍스트
	public UILabel totalAddExpText_;					// 칭호 리스트: 칭호에 의한 보너스 경험치
	public UILabel totalAddGoldText_;					// 칭호 리스트: 칭호에 의한 보너스 골드
	public UILabel selectedAchievementTitleText_;		// 칭호 리스트: 현재 선택중인 칭호
	public UILabel closeButtonText_;					// 칭호 리스트: 버튼용 텍스트

	private bool bDisableButton_;	

	void Awake()
	{
		// This flag blocks all buttons on this screen for 0.5 s after any press, so a double tap
		// can't start two transitions.
		bDisableButton_ = false;

		UIEventListener uiEventHandler = UIEventListener.Get( closeButton_ );
		if( uiEventHandler != null )
		{
			// The handler is cleared before it is added, so running Awake again can't add
			// CloseButton twice.
			uiEventHandler.onClick = null;
			uiEventHandler.onClick += CloseButton;
		}

		UIEventListener uiEventHandler2 = UIEventListener.Get( backButton_ );
		if( uiEventHandler2 != null )
		{
			uiEventHandler2.onClick = null;
			uiEventHandler2.onClick += BackButton;
		}
	}

	/**
	  표시 설정

	 */
	public void SetEnableUI()
	{
		// UI표시 통괄에 등록
		uiMainManager_.SetCurrentUI( this.gameObject ); 	
 		// Play(true) runs the show tween; the same tween with false hides the screen.
 		achievementTitleTween_.Play( true );

		bDisableButton_ = false;
		
		// UI 텍스트 설정
		titleText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO8 );
		closeButtonText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_System.CLOSE );

		// 칭호리스트를 스크롤 매니져에 등록
		scroolListManager_.SetItemList( this );

		// 선택중인 칭호 표시
		int selectAchievement = PlayerPrefs.GetInt( "AchievementTitle" );

		// 미선택중이거나 칭호가 존재하지 않는 경우
		if( selectAchievement == 0 )
		{
            // A stored id of 0 or an id missing from the table both show "-".
            selectedAchievementTitleText_.text = "-";
		}
		else if( HeroGlobal.Instance.achievementTable_g.ContainsKey(selectAchievement) == true )
		{
			AchievementInfo achievementInfo = HeroGlobal.Instance.achievementTable_g[selectAchievement];
			selectedAchievementTitleText_.text = achievementInfo.name_;
		}
		else
		{
            selectedAchievementTitleText_.text = "-";
		}

		// 칭호의 보너스 표시
		HeroGlobal.Instance.ClearString();
		// The totals come from statusManager_, not the selected title, so they depend on that
		// manager having been updated already.
		totalAddExpText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat
			( "{0} : {1}%", HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO28 ), statusManager_.achievementAddExp_ ).ToString();

		HeroGlobal.Instance.ClearString();
		totalAddGoldText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat
			( "{0} : {1}%", HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO32 ), statusManager_.achievementAddGold_ ).ToString();
	}
	
	/**
	  뒤로가기 처리

	 */
	public void OnBackKey()
	{
		// 버튼이 잠겨져 있으면 처리 중지
		if( bDisableButton_ == true )
		{
			return;
		}

		//처리 중에는 다른버튼 조작을 금지
		bDisableButton_ = true;
		// EnableButton is called by name through Invoke, so renaming it quietly stops the buttons
		// from unlocking.
		Invoke( "EnableButton", 0.5f );

		BackUI();
	}

	/**
	  업적 전 UI로 변경 요구
	  
	 */
	public void BackUI()
	{
		achievementTitleTween_.Play( false );
		// Back goes to the achievement screen, which sets its own bShow_ back to true.
		achievementUIManager_.SetEnableUI();
	}

	/**
	  업적 전 UI표시로 되돌아감
	  
	 */
	public void BackButton( GameObject button)
	{
		// 버튼이 잠겨져 있으면 처리 중지
		if( bDisableButton_ == true )
		{
			return;
		}

		//처리 중에는 다른버튼 조작을 금지
		bDisableButton_ = true;
		Invoke( "EnableButton", 0.5f );

		BackUI();
	}

	/**
	  닫기 버튼

	 */
	public void CloseButton( GameObject button)
	{
		// 버튼이 잠겨져 있으면 처리 중지
		if( bDisableButton_ == true )
		{
			return;
		}

		//처리 중에는 다른버튼 조작을 금지
		bDisableButton_ = true;
		Invoke( "EnableButton", 0.5f );

		// 업적 UI 표시가 OFF라는 것을 알림
		achievementUIManager_.bShow_ = false;

		// Close skips the achievement screen and hands control straight back to the main UI, so
		// bShow_ is cleared here for the parent.
		achievementUIManager_.uiMainManager_.SetCurrentUI( this.uiMainManager_.gameObject );

		achievementTitleTween_.Play( false );
	}

	/**
	  스크롤뷰에서 칭호 선택 처리


	 */
	public void OnSelectItem( int achievementId )
	{
		// Every slot is deselected first, because a slot can call this for itself and only the new
		// choice should stay marked.
		scroolListManager_.ResetSelectedSlot();		// 선택 슬롯 리셋 (리스트에서 스스로를 호출할 경우가 있기 때문에 주의)
		// 사운드(버튼을 누른 소리)
		uiMainManager_.mainManager_.PlaySound( (int)eSoundList.BUTTON );
		
		// 선택된 칭호가 있으면 데이터에 등록
		PlayerPrefs.SetInt("AchievementTitle", achievementId );
		
		// 칭호 텍스트 표시
		if( achievementId == 0 )
		{
			selectedAchievementTitleText_.text = "-";
		}
		else if( HeroGlobal.Instance.achievementTable_g.ContainsKey(achievementId) == true )
		{
			AchievementInfo achievementInfo = HeroGlobal.Instance.achievementTable_g[achievementId];
			selectedAchievementTitleText_.text = achievementInfo.name_;
		}
		else
		{
            selectedAchievementTitleText_.text = "-";
		}
		
		// 플레이어 상태치 표시 갱신
		uiMainManager_.gameUIManager_.UpdateMyInfo();
		//한 번이라도 칭호를 사용했다는 데이터 기록
		PlayerPrefs.SetInt("UsedAchievementTitle", 1);
	}


	/**
	  버튼 핸들링 제어

	 */
	void EnableButton()
	{
		bDisableButton_ = false;
	}

}
