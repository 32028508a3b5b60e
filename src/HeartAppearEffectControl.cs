using UnityEngine;

/// <summary>
/// A heart that shows on the field for a few seconds; a touch on it heals the hero.
/// </summary>
public class HeartAppearEffectControl : MonoBehaviour {
	
	public const float SHOW_TIME = 5.0f;
	public const int HEAL_HP = 1;
	
	public HeroUnitManager unitManager_;
	
	public bool bShow_;
	
	void Awake(){
		bShow_ = false;
		gameObject.SetActive(false);
	}
	
	public void ShowHeart(Vector3 position){
		bShow_ = true;
		gameObject.SetActive(true);
		transform.localPosition = position;
		
		CancelInvoke("DismissHeart");
		Invoke("DismissHeart", SHOW_TIME);
	}
	
	void OnClick(){
		if(!bShow_){
			return;
		}
		
		CancelInvoke("DismissHeart");
		DismissHeart();
		
		unitManager_.SetPlayerHpUp(HEAL_HP);
		unitManager_.mainManager_.uiMainManager_.gameUIManager_.CreateGainHeartEffect(transform.localPosition);
		unitManager_.mainManager_.achievementManager_.SetType17();
	}
	
	void DismissHeart(){
		bShow_ = false;
		gameObject.SetActive(false);
	}
}
