/*
 * Drives one tappable object across the screen. SetObjectInfo reads speed, move type, direction
 * and frame data from objectTable_g and starts the motion. FixedUpdate cycles sprite frames on
 * frameTimer_ and halves speed during fever time. The object moves in a line, a sine curve or by
 * jumps until it passes ±350 or finishes four jump spots. Taps go to unitManager_.OnTouchObject
 * with a short lockout between them, and DestroyObject parks the object at x 2000 rather than
 * destroying it, so it can be set up again.
 */
using UnityEngine;
using System.Text;

public class ObjectControl : MonoBehaviour {
	
	public const int MOVE_TYPE_LINE = 0;
	public const int MOVE_TYPE_CURVE = 1;
	public const int MOVE_TYPE_JUMP = 2;
	
	public const int MOVE_LEFT = 0;
	public const int MOVE_RIGHT = 1;
	
	public HeroUnitManager unitManager_;
	
	public UISprite unitSprite_;
	
	public GameObject objectUnit_;
	public Transform myTransform_;
	private float originSpeed_;
	private float speed_;
	
	private bool bMoveState_;
	private int moveType_;
	private int direction_;
	
	public int objectId_;
	
	
	private Vector3 movingPosition_ = new Vector3(0, 0, 0);
	private Vector3 destroyPosition_ = new Vector3(2000, 0, 0);
	
	public SimpleTimer frameTimer_;
	private float frameInterval_;
	private int frameCnt_;
	private int maxFrameCnt_;
	
	private bool disableButton_;
	
	public int touchCnt_;
	
	public SimpleTimer jumpMoveTimer_;
	private float jumpMoveInterval_;
	private int jumpMoveProgress_;
	/// <summary>
	/// Jump spots in order from right to left, one visited per jumpMoveInterval_.
	/// </summary>
	private int[] jumpMoveX_ = new int[]{240, 120, -120, -240};
	
	public StringBuilder stringBuilder_ = new StringBuilder();
	
	public string[] spriteNames_;
	
	
	void Awake(){
		myTransform_ = gameObject.transform;
		
		frameTimer_ = gameObject.AddComponent<SimpleTimer>();
		frameCnt_ = 0;
		frameInterval_ = 0.2f;
		
		jumpMoveTimer_ = gameObject.AddComponent<SimpleTimer>();
		jumpMoveInterval_ = 1.0f;
		
		
		// Clears any handler already on the listener before adding OnTouchObject.
		UIEventListener.Get(gameObject).onClick = null;
		UIEventListener.Get(gameObject).onClick += OnTouchObject;
		
		bMoveState_ = false;
		disableButton_ = false;
	}
	
	void FixedUpdate(){
		//sprite flip
		if(frameTimer_.GetCurrentTime() >= frameInterval_){
			// The frame index wraps at maxFrameCnt_, so spriteNames_ must hold at least that many
			// names.
			frameTimer_.Start();
			
			unitSprite_.spriteName = spriteNames_[frameCnt_];
			
			frameCnt_ ++;
			
			if(frameCnt_ >= maxFrameCnt_){
				frameCnt_ = 0;
			}
		}
		
		
		// Speed is recomputed every step from originSpeed_, so fever slows the object only while
		// it lasts.
		if(unitManager_.bFeverTime_){
			speed_ = originSpeed_ * 0.5f;
		}else{
			speed_ = originSpeed_;
		}
		
		if(bMoveState_ && moveType_ == MOVE_TYPE_JUMP){
			if(jumpMoveTimer_.GetCurrentTime() >= jumpMoveInterval_){
				jumpMoveTimer_.Start();
				
				jumpMoveProgress_ ++;
				
				// Progress starts at 0 on the spot at x 240, so the object shows for about 1 s at
				// each of the four spots and is removed on the step that reaches 4. A fever object
				// leaving outside fever time clears fever readiness and plays the gauge tween
				// backward.
				if(jumpMoveProgress_ >= 4){
					
					if(objectId_ == HeroUnitManager.OBJECT_FEVER && !unitManager_.bFeverTime_){
						unitManager_.bFeverReady_ = false;
						unitManager_.mainManager_.uiMainManager_.gameUIManager_.feverTimeGageTween_.Play(false);
					}
					
					bMoveState_ = false;
					DestroyObject();
					
				}else{
					movingPosition_.x = jumpMoveX_[jumpMoveProgress_];
					// The integer Random.Range excludes its upper bound, so the height is 0 to
					// 199.
					movingPosition_.y = Random.Range (0, 200);
					myTransform_.localPosition = movingPosition_;
				}
			}
		}else{
			
			if(direction_ == MOVE_RIGHT){
				if(bMoveState_ && myTransform_.localPosition.x <= 350){
					movingPosition_ = myTransform_.localPosition;
					// Speed is in units per second, scaled by deltaTime. Once x passes 350 the
					// next branch stops and parks the object.
					movingPosition_.x += Time.deltaTime * speed_;
					
					if(moveType_ == MOVE_TYPE_CURVE){
						movingPosition_.y += Mathf.Sin(Time.time * 3) * 4.0f;
					}
					
					myTransform_.localPosition = movingPosition_;
					// Returning here skips the exit check for this step.
					return;
				}
				
				if(bMoveState_ && myTransform_.localPosition.x > 350){
					bMoveState_ = false;
					DestroyObject();
				}
				
			}else{
				if(bMoveState_ && myTransform_.localPosition.x >= -350){
					movingPosition_ = myTransform_.localPosition;
					movingPosition_.x -= Time.deltaTime * speed_;
					
					if(moveType_ == MOVE_TYPE_CURVE){
						movingPosition_.y += Mathf.Sin(Time.time * 3) * 4.0f;
					}
					
					myTransform_.localPosition = movingPosition_;
					return;
				}
				
				if(bMoveState_ && myTransform_.localPosition.x < -350){
					bMoveState_ = false;
					
					// Only a quest object leaving on the left dismisses the quest object in the
					// UI.
					if(objectId_ == (int)E_OBJECTTYPE.QUEST){
						unitManager_.mainManager_.uiMainManager_.gameUIManager_.DismissQuestObject();
					}
					DestroyObject();
				}
			}
		}
		
		
		
	}
	
	void WaitDismissFeverGage(){
		unitManager_.mainManager_.uiMainManager_.gameUIManager_.feverTimeGageTween_.Play(false);
	}
	
	/// <summary>
	/// Resets the tap count and copies movement and animation settings from the table entry.
	/// Left-moving sprites stay as drawn and right-moving ones flip horizontally. Jump objects are
	/// never flipped and start at x 240 with a random height.
	/// </summary>
	public void SetObjectInfo(int objectId, int direction){
		touchCnt_ = 0;
		
		objectId_ = objectId;
		ObjectInfo info = HeroGlobal.Instance.objectTable_g[objectId];
		speed_ = info.speed_;
		
		originSpeed_ = speed_;
		
		moveType_ = info.moveType_;
		direction_ = direction;
		
		maxFrameCnt_ = info.frameCnt_;
		frameInterval_ = info.frameSpeed_;
		
		touchCnt_ = 0;
		
		if(direction_ == MOVE_LEFT){
			unitSprite_.flip = UIBasicSprite.Flip.Nothing;
		}else{
			unitSprite_.flip = UIBasicSprite.Flip.Horizontally;
		}
		
		if(moveType_ == MOVE_TYPE_JUMP){
			unitSprite_.flip = UIBasicSprite.Flip.Nothing;
			
			jumpMoveProgress_ = 0;
			jumpMoveTimer_.Start();
			
			movingPosition_.x = jumpMoveX_[jumpMoveProgress_];
			movingPosition_.y = Random.Range (0, 200);
			myTransform_.localPosition = movingPosition_;
		}
		
		for(int i = 0; i < info.frameCnt_; i++){
			stringBuilder_.Remove(0, stringBuilder_.Length);
			// Names are the resource name plus a 1-based index, so a resource name R with 3 frames
			// gives R1, R2 and R3.
			spriteNames_[i] = stringBuilder_.AppendFormat("{0}{1}", info.resourceFileName_, i + 1).ToString();
		}
		
		frameTimer_.Start();
		frameCnt_ = 0;
		bMoveState_ = true;
	}
	
	/// <summary>
	/// Taps during the lockout are ignored. The lockout is 0.2 s for ids 2 and 3 and 0.3 s for
	/// other ids, and it starts even before the game starts.
	/// </summary>
	public void OnTouchObject(GameObject button){
		
		
		if(disableButton_){
			return;
		}
		
		disableButton_ = true;
		
		if(objectId_ == 2 || objectId_ == 3){
			Invoke("EnableButton", 0.2f);
		}else{
			Invoke("EnableButton", 0.3f);
		}
		
		if(!unitManager_.mainManager_.bStart_){
			return;
		}
		
		// On an accepted tap, a fever object is removed once touchCnt_ equals MAX_FEVER_TOUCH, and
		// a quest object is removed on its first accepted tap.
		if(unitManager_.OnTouchObject(this)){
			
			if(objectId_ == HeroUnitManager.OBJECT_FEVER && touchCnt_ == HeroUnitManager.MAX_FEVER_TOUCH){
				bMoveState_ = false;
				DestroyObject();
			}
			
			//sfx
			if(objectId_ == HeroUnitManager.OBJECT_FEVER){
				unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_FEVER);
			}
			
			if(objectId_ == (int)E_OBJECTTYPE.QUEST){
				unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_QUEST_TOUCH);
				
				bMoveState_ = false;
				DestroyObject();
			}
		}
	}
	
	public void DestroyObject(){
		myTransform_.localPosition = destroyPosition_;
	}
	
	private void EnableButton() {
		disableButton_ = false;
	}
}
