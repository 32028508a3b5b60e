/*
 * Drives one field enemy. SetUnitInfo activates it at a position, sets its tint and makes it idle.
 * FixedUpdate does nothing until the main manager's bStart_ is set. It then steps the frame
 * animation about every 0.2 seconds and either fades a dying enemy, picks a random move after an
 * idle wait, or slides one move step. SetUnitState resets the move and the sprite suffix, and
 * ShowFrame builds the sprite name from the image name, that suffix and the frame number. A click
 * the player unit accepts puts the enemy in STATE_TARGET, where it neither moves nor picks a move.
 */
using UnityEngine;

/// <summary>
/// A field enemy: wanders and animates from its NPC's image names like the hero, stands still while
/// the hero comes for it, and fades out when killed.
/// </summary>
public class EnemyUnitControl : MonoBehaviour {
	
	public const int STATE_IDLE = 0;
	public const int STATE_UP_MOVE = 1;
	public const int STATE_DOWN_MOVE = 2;
	public const int STATE_LEFT_MOVE = 3;
	public const int STATE_RIGHT_MOVE = 4;
	public const int STATE_TARGET = 5;
	public const int STATE_DIE = 6;
	
	public const float MOVE_DISTANCE = 50f;
	public const float DIE_TIME = 0.5f;
	
	public PlayerUnitControl playerUnit_;
	public UISprite unitSprite_;
	public Transform myTransform_;
	
	public HeroNPCInfo npcInfo_;
	public bool bStrong_;
	public bool bActivated_;
	
	public SimpleTimer behaviourTimer_;
	private float behaviourInterval_;
	public SimpleTimer frameTimer_;
	private float frameInterval_ = 0.2f;
	/// <summary>
	/// Frames play 1, 2, 1, 3 and loop, so pose 1 shows twice per cycle.
	/// </summary>
	private int[] frameIndex_ = { 1, 2, 1, 3 };
	private int frameCnt_;
	private string spriteModify_;
	
	private int unitState_;
	private float moveLerpTime_;
	private Vector2 moveStartPosition_;
	private Vector2 moveEndPosition_;
	private Vector3 movePosition_ = new Vector3(0f, 0f, 0f);
	
	public System.Text.StringBuilder stringBuilder_ = new System.Text.StringBuilder();
	
	void Awake(){
		myTransform_ = gameObject.transform;
		behaviourTimer_ = gameObject.AddComponent<SimpleTimer>();
		frameTimer_ = gameObject.AddComponent<SimpleTimer>();
	}
	
	public void SetUnitInfo(HeroNPCInfo npcInfo, bool bStrong, Vector3 position){
		npcInfo_ = npcInfo;
		bActivated_ = true;
		myTransform_.localPosition = position;
		SetStrong(bStrong);
		SetIdleUnit();
	}
	
	public void SetStrong(bool bStrong){
		bStrong_ = bStrong;
		// Strong enemies are tinted red; setting the colour also restores full alpha.
		if(bStrong_){
			unitSprite_.color = Color.red;
		}else{
			unitSprite_.color = Color.white;
		}
	}
	
	void OnClick(){
		if(bActivated_ && playerUnit_.AttackEnemy(this)){
			SetUnitState(STATE_TARGET);
		}
	}
	
	public void SetIdleUnit(){
		SetUnitState(STATE_IDLE);
		// Integer Random.Range excludes its top value, so the wait is 2, 3 or 4 seconds.
		behaviourInterval_ = Random.Range(2, 5);
		behaviourTimer_.Start();
	}
	
	public void SetDieUnit(){
		// Cleared first so that clicks during the fade do nothing.
		bActivated_ = false;
		SetUnitState(STATE_DIE);
		// Alpha drops by deltaTime / 0.5 each step, so it reaches 0 after DIE_TIME, when the
		// object is hidden.
		Invoke("DisableUnit", DIE_TIME);
	}
	
	void DisableUnit(){
		gameObject.SetActive(false);
	}
	
	void FixedUpdate(){
		if(playerUnit_.unitManager_.mainManager_.bStart_ == false) return;
		
		// The timer restarts on each frame change, and the frame count wraps to 0 after the fourth
		// frame.
		if(frameTimer_.GetCurrentTime() >= frameInterval_){
			frameTimer_.Start();
			frameCnt_ ++;
			if(frameCnt_ >= frameIndex_.Length){
				frameCnt_ = 0;
			}
			ShowFrame();
		}
		
		if(unitState_ == STATE_DIE){
			unitSprite_.alpha -= Time.deltaTime / DIE_TIME;
		}
		else if(unitState_ == STATE_IDLE){
			if(behaviourTimer_.GetCurrentTime() >= behaviourInterval_){
				// Same field bounds as the hero: turn back at the edges.
				int state = Random.Range(STATE_IDLE, STATE_TARGET);
				if(state == STATE_UP_MOVE && myTransform_.localPosition.y >= 120f){
					state = STATE_DOWN_MOVE;
				}
				else if(state == STATE_DOWN_MOVE && myTransform_.localPosition.y <= -150f){
					state = STATE_UP_MOVE;
				}
				else if(state == STATE_LEFT_MOVE && myTransform_.localPosition.x <= -250f){
					state = STATE_RIGHT_MOVE;
				}
				else if(state == STATE_RIGHT_MOVE && myTransform_.localPosition.x >= 250f){
					state = STATE_LEFT_MOVE;
				}
				
				// A pick of idle restarts the timer with a new wait.
				if(state == STATE_IDLE){
					SetIdleUnit();
				}else{
					SetUnitState(state);
				}
			}
		}
		else if(unitState_ != STATE_TARGET){
			// One step of MOVE_DISTANCE takes a second, then the enemy idles again.
			moveLerpTime_ += Time.deltaTime;
			// Mathf.Lerp clamps t at 1, so the last step lands exactly on the end point.
			movePosition_.x = Mathf.Lerp(moveStartPosition_.x, moveEndPosition_.x, moveLerpTime_);
			movePosition_.y = Mathf.Lerp(moveStartPosition_.y, moveEndPosition_.y, moveLerpTime_);
			myTransform_.localPosition = movePosition_;
			
			if(moveLerpTime_ >= 1f){
				SetIdleUnit();
			}
		}
	}
	
	void SetUnitState(int state){
		unitState_ = state;
		moveLerpTime_ = 0f;
		moveStartPosition_.x = myTransform_.localPosition.x;
		moveStartPosition_.y = myTransform_.localPosition.y;
		// The end point starts equal to the start point, so idle, target and die leave the enemy
		// in place.
		moveEndPosition_ = moveStartPosition_;
		movePosition_ = myTransform_.localPosition;
		
		spriteModify_ = "_Stand";
		unitSprite_.flip = UIBasicSprite.Flip.Nothing;
		
		if(state == STATE_UP_MOVE){
			spriteModify_ = "_Back";
			moveEndPosition_.y += MOVE_DISTANCE;
		}
		else if(state == STATE_DOWN_MOVE){
			moveEndPosition_.y -= MOVE_DISTANCE;
		}
		else if(state == STATE_LEFT_MOVE){
			spriteModify_ = "_Left";
			moveEndPosition_.x -= MOVE_DISTANCE;
		}
		else if(state == STATE_RIGHT_MOVE){
			// Right uses the left-facing art mirrored, as the hero does.
			spriteModify_ = "_Left";
			moveEndPosition_.x += MOVE_DISTANCE;
			unitSprite_.flip = UIBasicSprite.Flip.Horizontally;
		}
		
		// Each new state restarts the animation at its first frame.
		frameCnt_ = 0;
		frameTimer_.Start();
		ShowFrame();
	}
	
	void ShowFrame(){
		stringBuilder_.Remove(0, stringBuilder_.Length);
		// Frame count 1 during a left move gives the image name followed by _Left2.
		unitSprite_.spriteName = stringBuilder_.AppendFormat("{0}{1}{2}", npcInfo_.imageFileName_, spriteModify_, frameIndex_[frameCnt_]).ToString();
	}
}
