using UnityEngine;

/**
  @brief 업적 UI 하위 표시, 제어

 */
public class AchievementUIManager : MonoBehaviour 
{
	public HeroGameUIMainManager uiMainManager_;		// UI 조작 관리
	public AchievementTitleUIManager achievementTitleUIManager_;	// 획득 칭호 UI	
	public ItemBookUIManager itemBookUIManager_;		// 아이템UI 제어
	public EquipBookUIManager equipBookUIManager_;		// 장비품UI 제어
	public EnemyBookUIManager enemyBookUIManager_;		// 적캐릭터UI 제어
	public MonsterBookUIManager monsterBookUIManager_;	// 소환몬스터UI 제어

	public UIPlayTween achievementTween_;				// 제어
	public GameObject closeButton_;						// 닫기버튼

	public GameObject achievementTitleButton_;			// 업적: 획득칭호
	public GameObject itemBookButton_;					// 업적: 아이템 북
	public GameObject equipBookButton_;					// 업적: 장비품 북
	public GameObject enemyBookButton_;					// 업적: 적캐릭터 북
	public GameObject monsterBookButton_;				// 업적: 소환몬스터 북
	
	public UILabel titleText_;							// 업적: 타이틀 텍스트
	public UILabel highScoreText_;						// 업적: 최고점
	public UILabel highScoreTitleText_;					// 업적: 최고점 라벨 문자열 표시
	public UILabel clearTimeText_;						// 업적: 최고 던전 클리어
	public UILabel clearTimeTitleText_;					// 업적: 최고 던전 클리어 라벨 문자열 표시

	public UILabel achievementTitleButtonText_;			// 업적: 획득칭호 버튼용 텍스트
	public UILabel itemBookButtonText_;					// 업적: 아이템 북 버튼용 텍스트
	public UILabel equipBookButtonText_;				// 업적: 장비품 북 버튼용 텍스트
	public UILabel enemyBookButtonText_;				// 업적: 적캐릭터 북 버튼용 텍스트
	public UILabel monsterBookButtonText_;				// 업적: 소환몬스터 북 버튼용 텍스트
	public UILabel closeButtonText_;					// 업적: 닫기 버튼용 텍스트

	public UISprite highScoreHeadSprite_;				// 업적: 최고점용  캐릭터 얼굴 표시
	public UISprite highScoreBodySprite_;				// 업적: 최고점용  캐릭터 몸체 표시
	public UISprite clearTimeHeadSprite_;				// 업적: 클리어 타임용  캐릭터 얼굴 표시
	public UISprite clearTimeBodySprite_;				// 업적: 클리어 타임용 캐릭터 몸체 표시
	public UISprite highScoreNewSprite_;				// 업적: 최고점 New 화상 표시
	public UISprite clearTimeNewSprite_;				// 업적: 클리어 타임 New 화상 표시

	private bool bDisableButton_;	
	/// <summary>
	/// This stays true while this menu or one of its sub-screens is open, and only closing back to
	/// the main UI clears it.
	/// </summary>
	public bool bShow_;				// 획득 칭호 UI로 이동할 때 ON 으로 표시시키기

	void Awake()
	{
		// This flag blocks all buttons here for 0.3 s after a press so that two transitions can't
		// overlap.
		bDisableButton_ = false;

		UIEventListener uiEventHandler = UIEventListener.Get( closeButton_ );
		if( uiEventHandler != null )
		{
			// The handlers are cleared before they are added, so a repeated Awake can't add the
			// same handler twice.
			uiEventHandler.onClick = null;
			uiEventHandler.onClick += CloseButton;
		}
		
		UIEventListener uiEventHandler2 = UIEventListener.Get( achievementTitleButton_ );
		if( uiEventHandler2 != null )
		{
			uiEventHandler2.onClick = null;
			uiEventHandler2.onClick += AchievementTitleButton;
		}

		UIEventListener uiEventHandler3 = UIEventListener.Get( itemBookButton_ );
		if( uiEventHandler3 != null )
		{
			uiEventHandler3.onClick = null;
			uiEventHandler3.onClick += ItemBookButton;
		}

		UIEventListener uiEventHandler4 = UIEventListener.Get( equipBookButton_ );
		if( uiEventHandler4 != null )
		{
			uiEventHandler4.onClick = null;
			uiEventHandler4.onClick += EquipBookButton;
		}

		UIEventListener uiEventHandler5 = UIEventListener.Get( enemyBookButton_ );
		if( uiEventHandler5 != null )
		{
			uiEventHandler5.onClick = null;
			uiEventHandler5.onClick += EnemyBookButton;
		}

		UIEventListener uiEventHandler6 = UIEventListener.Get( monsterBookButton_ );
		if( uiEventHandler6 != null )
		{
			uiEventHandler6.onClick = null;
			uiEventHandler6.onClick += MonsterBookButton;
		}
	}

	/**
	  표시 설정

	 */
	public void SetEnableUI()
	{
		// UI표시 통괄에 등록
		uiMainManager_.SetCurrentUI( this.gameObject ); 	
 		achievementTween_.Play( true );

		// The lock is cleared on entry, because a sub-screen may return here before the last
		// Invoke has unlocked the buttons.
		bDisableButton_ = false;

		// 업적 UI 표시가 ON이라는 것을 알림
		bShow_ = true;
		
		// UI 텍스트 설정
		titleText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO6 );
		highScoreTitleText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO30 );
		clearTimeTitleText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO31 );


		achievementTitleButtonText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO8 );
		itemBookButtonText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO11 );
		equipBookButtonText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO12 );
		enemyBookButtonText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO13 );
		monsterBookButtonText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_Local.ACHIEVEMENT_NO14 );
		closeButtonText_.text = HeroGlobal.Instance.GetLocalText( (int)eText_System.CLOSE );

		// 최고점 표시
		int highScore = PlayerPrefs.GetInt( "HighScore" );
		
		if( highScore > 0 )
		{
			// The "New" mark shows whenever any record exists, not only after a new best.
			highScoreNewSprite_.gameObject.SetActive( true );

			HeroGlobal.Instance.ClearString();
			// N0 adds group separators, e.g. 1234567 becomes "1,234,567" in an English culture.
			highScoreText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat( "{0}", highScore.ToString("N0") ).ToString();

			highScoreHeadSprite_.color = Color.white;
			highScoreBodySprite_.color = Color.white;
			// These sprite names are read from saved keys, so the hero's look is the one kept when
			// the record was set.
			highScoreHeadSprite_.spriteName = PlayerPrefs.GetString( "HighScoreHeadImage" );
			highScoreBodySprite_.spriteName = PlayerPrefs.GetString( "HighScoreBodyImage" );
		}
		else
		{
			highScoreNewSprite_.gameObject.SetActive( false );
			highScoreText_.text = "0";
			
			// With no record, black tint hides the sprites as silhouettes, and the previous sprite
			// names stay.
			highScoreHeadSprite_.color = Color.black;
			highScoreBodySprite_.color = Color.black;
		}
		
		// 최고기록 표시
		int clearTime = PlayerPrefs.GetInt( "BestClearTime" );

		if( clearTime > 0 )
		{
			clearTimeNewSprite_.gameObject.SetActive( true );

			// Seconds are split into h:mm:ss, e.g. 3725 gives 1 : 02 : 05; hours are not
			// zero-padded.
			int hour = (int)( clearTime / 3600f );
			int min = (int)( ( clearTime%3600f ) / 60f );
			int second = (int)( ( clearTime%3600f )%60f );
			
			HeroGlobal.Instance.ClearString();
			HeroGlobal.Instance.stringBuilder_.AppendFormat( "{0} : ", hour );
			
			if( min > 9 )
			{
				HeroGlobal.Instance.stringBuilder_.AppendFormat( "{0} : ", min );
			}
			else
			{
				HeroGlobal.Instance.stringBuilder_.AppendFormat( "0{0} : ", min );
			}
			
			if( second > 9 )
			{
				HeroGlobal.Instance.stringBuilder_.AppendFormat( "{0}", second );
			}
			else
			{
				HeroGlobal.Instance.stringBuilder_.AppendFormat( "0{0}", second );
			}
			
			clearTimeText_.text = HeroGlobal.Instance.stringBuilder_.ToString();
			
			clearTimeHeadSprite_.color = Color.white;
			clearTimeBodySprite_.color = Color.white;
			clearTimeHeadSprite_.spriteName = PlayerPrefs.GetString( "HighClearHeadImage" );
			clearTimeBodySprite_.spriteName = PlayerPrefs.GetString( "HighClearBodyImage" );
			
		}
		else
		{
			clearTimeNewSprite_.gameObject.SetActive( false );
			clearTimeText_.text = "00 : 00 : 00";
			
			clearTimeHeadSprite_.color = Color.black;
			clearTimeBodySprite_.color = Color.black;
		}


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
		Invoke( "EnableButton", 0.3f );

		// 업적 UI 표시가 OFF라는 것을 알림
		bShow_ = false;

		uiMainManager_.SetCurrentUI( this.uiMainManager_.gameObject );

		achievementTween_.Play( false );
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
		Invoke( "EnableButton", 0.3f );

		// 업적 UI 표시가 OFF라는 것을 알림
		bShow_ = false;

		uiMainManager_.SetCurrentUI( this.uiMainManager_.gameObject );

		achievementTween_.Play( false );
	}

	/**
	  업적 칭호 버튼
	  
	 */
	public void AchievementTitleButton( GameObject button)
	{
		// 버튼이 잠겨져 있으면 처리 중지
		if( bDisableButton_ == true )
		{
			return;
		}

		//처리 중에는 다른버튼 조작을 금지
		bDisableButton_ = true;
		Invoke( "EnableButton", 0.3f );

		// Sub-screens hide this menu but leave bShow_ true, so it still counts as open while they
		// are showing.
		achievementTween_.Play( false );
		achievementTitleUIManager_.SetEnableUI();
	}

	/**
	  아이템 도감 버튼
	  
	 */
	public void ItemBookButton( GameObject button )
	{
		// 버튼이 잠겨져 있으면 처리 중지
		if( bDisableButton_ == true )
		{
			return;
		}

		//처리 중에는 다른버튼 조작을 금지
		bDisableButton_ = true;
		Invoke( "EnableButton", 0.3f );

		achievementTween_.Play( false );
		itemBookUIManager_.SetEnableUI();
	}

	/**
	  장비품 도감 버튼
	  
	 */
	public void EquipBookButton( GameObject button )
	{
		// 버튼이 잠겨져 있으면 처리 중지
		if( bDisableButton_ == true )
		{
			return;
		}

		//처리 중에는 다른버튼 조작을 금지
		bDisableButton_ = true;
		Invoke( "EnableButton", 0.3f );

		achievementTween_.Play( false );
		equipBookUIManager_.SetEnableUI();
	}

	/**
	  적캐릭터 도감 버튼
	  
	 */
	public void EnemyBookButton( GameObject button )
	{
		// 버튼이 잠겨져 있으면 처리 중지
		if( bDisableButton_ == true )
		{
			return;
		}

		//처리 중에는 다른버튼 조작을 금지
		bDisableButton_ = true;
		Invoke( "EnableButton", 0.3f );

		achievementTween_.Play( false );
		enemyBookUIManager_.SetEnableUI();
	}

	/**
	  소환몬스터 도감 버튼
	  
	 */
	public void MonsterBookButton( GameObject button )
	{
		// 버튼이 잠겨져 있으면 처리 중지
		if( bDisableButton_ == true )
		{
			return;
		}

		//처리 중에는 다른버튼 조작을 금지
		bDisableButton_ = true;
		Invoke( "EnableButton", 0.3f );

		achievementTween_.Play( false );
		monsterBookUIManager_.SetEnableUI();
	}

	/**
	  버튼 핸들링 제어

	 */
	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
