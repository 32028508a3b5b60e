/*
 * Plays a short pop effect. CreateEffect starts the object at double width and height, and
 * FixedUpdate eases it back to normal scale while it rises 0.1 units. After one second DestroyMe
 * stops the easing and parks the object far off at x 2000 instead of destroying it, so it can be
 * shown again.
 */
using UnityEngine;

public class LevelUpEffectControl : MonoBehaviour {
	
	private Vector3 diePosition_ = new Vector3(2000, 0, 0);
	
	public Transform myTransform_;
	private float targetPositionY_;
	private Vector3 targetPosition_;
	private float positionSmoothTime_ = 0.3f;
	private float positionVelocityY_;
	
	private float targetScale_;
	private Vector3 currentScale_;
	private float scaleSmoothTime1_ = 0.1f;
	private float scaleVelocityX_;
	private float scaleSmoothTime2_ = 0.1f;
	private float scaleVelocityY_;
	private Vector3 scale_ = new Vector3(1.0f, 1.0f, 1.0f);
	
	private bool bShow_;

	void Awake(){
		myTransform_ = transform;
	}
	
	void FixedUpdate(){
		if(bShow_){
			// Only y is eased; x and z keep the values that CreateEffect captured.
			targetPosition_.y = Mathf.SmoothDamp(myTransform_.position.y, targetPositionY_, ref positionVelocityY_, positionSmoothTime_);
			myTransform_.position = targetPosition_;
			
			currentScale_.x = Mathf.SmoothDamp(myTransform_.localScale.x, targetScale_, ref scaleVelocityX_, scaleSmoothTime1_);
			currentScale_.y = Mathf.SmoothDamp(myTransform_.localScale.y, targetScale_, ref scaleVelocityY_, scaleSmoothTime2_);
			myTransform_.localScale = currentScale_;
		}
	}
	
	public void CreateEffect(){
		bShow_ = true;
		targetPosition_ = myTransform_.position;
		targetPositionY_ = targetPosition_.y + 0.1f;
		
		
		scale_.x = 1.0f;
		scale_.y = 1.0f;
		scale_.z = 1.0f;
		targetScale_ = scale_.x;
		scaleSmoothTime1_ = 0.1f;
		scaleSmoothTime2_ = 0.1f;
		// The target scale is 1 and the start is 2 in x and y, so SmoothDamp shrinks it back over
		// roughly 0.1 s, while z stays 1 throughout.
		scale_.x *= 2.0f;
		scale_.y *= 2.0f;
		
		myTransform_.localScale = scale_;

		// Re-calling within the second schedules a second DestroyMe, which can cut a later effect
		// short.
		Invoke("DestroyMe", 1.0f);
	}
	
	void DestroyMe(){
		bShow_ = false;
		myTransform_.localPosition = diePosition_;
	}
}
