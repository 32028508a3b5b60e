using UnityEngine;

/// <summary>
/// A ball that flies from where something was won to its gauge, then sends its two messages to the
/// receiver and hides itself for reuse.
/// </summary>
public class EffectExpGainBallControl : MonoBehaviour {
	
	public Transform myTransform_;
	// Where the ball lands: the experience bar centre unless the scene gives the prefab another.
	public Vector3 targetPosition_ = new Vector3(80f, 410f, 0f);
	
	private bool bMove_;
	private float moveTime_;
	private float moveLerpTime_;
	private Vector3 startPosition_;
	private Vector3 movePosition_ = new Vector3(0, 0, 0);
	
	private GameObject receiver_;
	private string message1_;
	private string message2_;
	private string text_;
	private int value_;
	
	void Awake(){
		myTransform_ = gameObject.transform;
	}
	
	public void CreateEffect(Vector3 startPosition, string message1, string message2, float moveTime, GameObject receiver, string text, int value){
		startPosition_ = startPosition;
		myTransform_.localPosition = startPosition;
		message1_ = message1;
		message2_ = message2;
		moveTime_ = moveTime;
		receiver_ = receiver;
		text_ = text;
		value_ = value;
		
		moveLerpTime_ = 0f;
		bMove_ = true;
	}
	
	void FixedUpdate(){
		if(!bMove_){
			return;
		}
		
		moveLerpTime_ += Time.deltaTime / moveTime_;
		movePosition_.x = Mathf.Lerp(startPosition_.x, targetPosition_.x, moveLerpTime_);
		movePosition_.y = Mathf.Lerp(startPosition_.y, targetPosition_.y, moveLerpTime_);
		myTransform_.localPosition = movePosition_;
		
		if(moveLerpTime_ >= 1f){
			bMove_ = false;
			receiver_.SendMessage(message1_, text_);
			receiver_.SendMessage(message2_, value_);
			gameObject.SetActive(false);
		}
	}
}
