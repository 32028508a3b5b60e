using System.Collections.Generic;
using UnityEngine;

/**
  @brief 획득칭호 리스트 표시 및 스크롤 관리

 */
public class AchievementTitleScrollManager : MonoBehaviour 
{
	public AchievementTitleUIManager pReceiver_;					// 처리를 받는 핸들러

	public UIWrapContent listWrapContent_;							// 표시 리스트
	public UIScrollView listPanel_;									// 스크롤뷰용 패널
	
	public GameObject[] itemObj_;									// 리스트에 등록할 오브젝트
	public List<int> itemIdList_ = new List<int>();					// 칭호ID 리스트

	private Vector3 listPosition_ = new Vector3( 0f, 200f, 0f );		// 원래 좌표값 (하드코딩 오브젝트값)
	private Vector2 offSetPosition_ = new Vector2( 0f, -240f );		// 스크롤뷰의 시작 표시 오프셋

	private Color enableColor_ = new Color(1f,1f,1f,1f);
	private Color disableColor_ = new Color(1f,1f,1f,0f);

	// Use this for initialization
	void Awake () 
	{
		// 리스트 표시 요구 함수 바인딩
		listWrapContent_.onInitializeItem = SetItemData;
	}

	/**
	  리스트에 표시할 아이템 리스트 설정

	 */
	public void SetItemList( AchievementTitleUIManager pReceiver )
	{
		pReceiver_ = pReceiver;

		itemIdList_.Clear();
		
		// 칭호 리스트 표시
		for( int i = 0; i <= HeroGlobal.Instance.achievementTable_g.Count; ++i )
		{
			// 칭호가 있으면
			if( HeroGlobal.Instance.achievementTable_g.ContainsKey(i) == true )
			{
				itemIdList_.Add (HeroGlobal.Instance.achievementTable_g[i].id_);
			}
		}
		
		
		//index값 설정 (리스트 길이보다 크게 할 것)
		if ( itemIdList_.Count > 0 )
		{
			// NGUI counts realIndex downward from zero for this list, so minIndex is the negated
			// count, e.g. 5 titles give -5.
			listWrapContent_.minIndex = (-1) * (itemIdList_.Count);
		}
		else
		{
			// With no titles the range still has to be valid, so it falls back to -1 and every
			// slot is shown blank.
			listWrapContent_.minIndex = -1;
		}
		

		// 오프젝트 이름을 강제 재설정
		for( int i = 0; i < 8; i++ )
		{
			HeroGlobal.Instance.ClearString();
			// Names "00" to "07" make SortAlphabetically put the eight slots back in their
			// original order; this assumes itemObj_ has at least 8 entries.
			itemObj_[i].name = HeroGlobal.Instance.stringBuilder_.AppendFormat( "0{0}", i ).ToString();
		}
		
		//이름순 정렬
		listWrapContent_.SortAlphabetically();
		
		//리스트 표시
		listWrapContent_.WrapContent();
		
		//리스트 원래 위치값으로 위치조정
		listPanel_.Scroll(0f);
		// The panel is moved back to its scene position and clip offset, so the list always
		// reopens at the top instead of where it was last scrolled.
		this.listPanel_.gameObject.transform.localPosition = listPosition_;
		listPanel_.panel.clipOffset = offSetPosition_;
		
		// 최초의 8개 리스트 데이터를 배치
		for( int i = 0; i < 8; i++ )
		{
			// realIndex is passed negated to match NGUI's downward count; SetItemData turns it
			// back into a list index.
			SetItemData( itemObj_[i], i, i*(-1) );
		}
	}

	/**
	  스크롤뷰의 표시 갱신 조정 (연출용)
	
	 */
	public void UpdateScrollItem()
	{
	}

	/**
	  아이템 리스트의 설정 설정

	 */
	void SetItemData( GameObject go, int wrapIndex, int realIndex )
	{
		// realIndex is zero or negative for valid rows, so it is negated to get the list index; a
		// positive realIndex gives a negative index and is ignored.
		int checkIndex = realIndex * (-1);
		
		// 마이너스 리스트 체크
		if( checkIndex < 0 )
		{
			return;
		}

		// 래퍼 스크롤의 기본 오브젝트 설정
        AchievementListItemControl itemControl = go.GetComponent<AchievementListItemControl>();
        if( itemControl == null )
        {
            return;
        }

		// 미설치 오브젝트가 할당된 경우
		if( checkIndex >= itemIdList_.Count )
		{
			// 칭호 데이터 셋
			itemControl.mainText_.text = string.Empty;
			itemControl.subText_.text = string.Empty;
			itemControl.buttonText_.text = string.Empty;

			// Slots past the end of the list stay in the wrap but are hidden by setting alpha to
			// 0, not by deactivating them.
			itemControl.buttonImage_.color = disableColor_;
			itemControl.slotImage_.color = disableColor_;

			return;
		}
		else
		{
			itemControl.buttonImage_.color = enableColor_;
			itemControl.slotImage_.color = enableColor_;
		}

		AchievementInfo achievementInfo = HeroGlobal.Instance.achievementTable_g[itemIdList_[checkIndex]];

		// 칭호 보너스 텍스트
		string bonusStatus = "0%";
		if( achievementInfo.bonusExp_ > 0 )
		{
			HeroGlobal.Instance.ClearString();
			bonusStatus = HeroGlobal.Instance.stringBuilder_.AppendFormat( "Exp {0}%", achievementInfo.bonusExp_ ).ToString();
		}
		if( achievementInfo.bonusGold_ > 0 )
		{
			HeroGlobal.Instance.ClearString();
			// If a title has both bonuses, only the gold text is shown because it overwrites the
			// exp text.
			bonusStatus = HeroGlobal.Instance.stringBuilder_.AppendFormat( "Gold {0}%", achievementInfo.bonusGold_ ).ToString();
		}

		// 클리어 판정
		HeroGlobal.Instance.ClearString();
		string clearKey = HeroGlobal.Instance.stringBuilder_.AppendFormat( "AchievementClear{0}", itemIdList_[checkIndex] ).ToString();
		// A title counts as cleared only when its stored flag is exactly 1; a missing key reads as
		// 0.
		int clearFlag = PlayerPrefs.GetInt( clearKey );

		// 클리어값이 있는경우
		bool bClear = false;
		if( clearFlag == 1 )
		{
			bClear = true;
		}

		// 선택 판정
		bool bSelect = false;
		// This key holds the id of the selected title, and 0 means none is selected.
		int selectTitleId = PlayerPrefs.GetInt( "AchievementTitle" );

		if(	selectTitleId == itemIdList_[checkIndex] )
		{
			bSelect = true;
		}

		// 칭호 데이터 셋
		itemControl.SetSlotInfo( bClear, achievementInfo.name_, bonusStatus, achievementInfo.id_, bSelect, pReceiver_ );

	}
	
	/**
	  모든 선택을 해제

	 */
	public void ResetSelectedSlot()
	{
			// 래퍼 스크롤의 아이템 오브젝트 리스트의 선택상태를 전부 해제
 			for( int i = 0; i < 8; ++i )
			{
                // This assumes all eight slots have an AchievementListItemControl; SetItemData
                // tolerates a missing one but this loop does not.
                AchievementListItemControl itemControl = itemObj_[i].GetComponent<AchievementListItemControl>();
 				itemControl.EnableSelected( false );
			}
	}

}
