using UnityEngine;

/// <summary>
/// Floating battle text (damage, gold, heart, experience); hides itself when done so the resource
/// manager can hand it out again.
/// </summary>
public class BattleTextEffectControl : MonoBehaviour {
	
	public const float LIVE_TIME = 0.8f;
	public const float MOVE_SPEED = 60.0f;
	
	public Transform myTransform_;
	public UILabel battleText_;
	
	private bool bMove_;
	private Vector3 movePosition_ = new Vector3(0, 0, 0);
	
	void Awake(){
		myTransform_ = gameObject.transform;
	}
	
	void FixedUpdate(){
		if(bMove_){
			movePosition_ = myTransform_.localPosition;
			movePosition_.y += Time.deltaTime * MOVE_SPEED;
			myTransform_.localPosition = movePosition_;
		}
	}
	
	public void SetBattleText(string battleText, Color textColor, bool bGainExp){
		battleText_.text = battleText;
		battleText_.color = textColor;
		
		// Experience text stays by the gauge it lands on; other text rises from where it appears.
		bMove_ = !bGainExp;
		
		CancelInvoke("DismissEffect");
		Invoke("DismissEffect", LIVE_TIME);
	}
	
	void DismissEffect(){
		gameObject.SetActive(false);
	}
}
