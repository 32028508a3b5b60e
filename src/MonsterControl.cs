/*
 * Animates one monster in an adventure cut-in: walking in with a bob, bobbing in place, recoiling
 * on hits and a death arc. MoveMonster starts a lerped walk, and on reaching its end x the monster
 * switches to bobbing and reports its index through OnMonsterMoveEnd. AttackDemage removes one HP
 * per hit and either recoils or schedules SetDieMove, which rises 50 units and then falls 250
 * while fading. FixedUpdate acts on boolean flags, and moveLerpTime_ with the start and end
 * positions is shared by the walk, rise and fall phases.
 */
using UnityEngine;

public class MonsterControl : MonoBehaviour {
	
	public AdventureCutInUIManager adventureCutInManager_;
	public GameObject shadowSpriteObj_;
	public UISprite monsetSprite_;
	
	public UISlider hpBar_;
	
	public int index_;
	private int maxHp_;
	private int hp_;
	
	public Transform myTransform_;
	public Transform shadowTransform_;
	
	private bool bMoveState_;
	private float moveLerpTime_;
	private Vector2 moveStartPosition_;
	private Vector2 moveEndPosition_;
	
	private float moveSpeed_;
	
	private Vector3 movePosition_ = new Vector3(0, 0, 0);
	
	private Vector3 shadowPosition_ = new Vector3(0, 0, 0);
	
	private bool bJumpMove_;
	
	private bool bDieMoveUp_;
	private bool bDieMoveDown_;
	
	
	void Awake(){
		bMoveState_ = false;
		myTransform_ = gameObject.transform;
		bJumpMove_ = false;
		
		shadowTransform_ = shadowSpriteObj_.transform;
		shadowPosition_ = shadowTransform_.localPosition;
	}
	
	void FixedUpdate(){
		if(bMoveState_){
			// moveLerpTime_ grows by moveSpeed_ per second, so a speed of 2 completes the walk in
			// 0.5 s.
			moveLerpTime_ += Time.deltaTime * moveSpeed_;
			
			float x = Mathf.Lerp(moveStartPosition_.x, moveEndPosition_.x, moveLerpTime_);
			float y = Mathf.Lerp(moveStartPosition_.y, moveEndPosition_.y, moveLerpTime_);
			
			movePosition_.x = x;
			movePosition_.y = y;
			
			// Adds a bob of up to 4 units that is not part of the lerp.
			movePosition_.y += Mathf.Sin (Time.time * 17) * 4.0f;
			
			myTransform_.localPosition = movePosition_;
			
			// The shadow follows only in x and keeps its own y, so it stays on the ground while
			// the body bobs.
			shadowPosition_.x = movePosition_.x;
			shadowTransform_.localPosition = shadowPosition_;
			
			
			// Mathf.Lerp clamps t at 1 and then returns the end value exactly, which lets this
			// equality check become true.
			if(myTransform_.localPosition.x == moveEndPosition_.x){
				bMoveState_ = false;
				bJumpMove_ = true;
				
				adventureCutInManager_.OnMonsterMoveEnd(index_);
			}
		}
		
		if(bJumpMove_){
			// Keeps bobbing around the end y until SetDieMove or a new MoveMonster clears the
			// flag.
			movePosition_.y = moveEndPosition_.y;
			
			movePosition_.y += Mathf.Sin (Time.time * 17) * 4.0f;
			
			myTransform_.localPosition = movePosition_;
			shadowTransform_.localPosition = shadowPosition_;
			
		}
		
		
		if(bDieMoveUp_){
			
			moveLerpTime_ += Time.deltaTime * moveSpeed_;
			
			float x = Mathf.Lerp(moveStartPosition_.x, moveEndPosition_.x, moveLerpTime_);
			float y = Mathf.Lerp(moveStartPosition_.y, moveEndPosition_.y, moveLerpTime_);
			
			movePosition_.x = x;
			movePosition_.y = y;
			
			myTransform_.localPosition = movePosition_;
			
			// At the top of the 50-unit rise, which takes about 1/7 s at speed 7, the fall is set
			// up from there: 250 units down at speed 3, taking about 0.33 s.
			if(myTransform_.localPosition.y == moveEndPosition_.y){
				bDieMoveUp_ = false;
				
				bDieMoveDown_ = true;
				moveSpeed_ = 3;
				moveLerpTime_ = 0;
				
				moveStartPosition_.x = myTransform_.localPosition.x;
				moveStartPosition_.y = myTransform_.localPosition.y;
				
				moveEndPosition_.x = moveStartPosition_.x;
				moveEndPosition_.y = moveStartPosition_.y - 250;
			}
		}
		
		if(bDieMoveDown_){
			moveLerpTime_ += Time.deltaTime * moveSpeed_;
			
			float x = Mathf.Lerp(moveStartPosition_.x, moveEndPosition_.x, moveLerpTime_);
			float y = Mathf.Lerp(moveStartPosition_.y, moveEndPosition_.y, moveLerpTime_);
			// Fades 1.5 times faster than it falls, so alpha reaches 0 two thirds of the way down,
			// at t of about 0.67.
			float alpha = Mathf.Lerp(1, 0, moveLerpTime_ * 1.5f);
			
			movePosition_.x = x;
			movePosition_.y = y;
			
			myTransform_.localPosition = movePosition_;
			monsetSprite_.alpha = alpha;
			
			
			// After this the monster stays at the bottom, fully transparent.
			if(myTransform_.localPosition.y == moveEndPosition_.y){
				bDieMoveDown_ = false;
			}
		}
		
	}
	
	/// <summary>
	/// Places the body and shadow at startPosition and fills HP and the bar. Movement and death
	/// flags are left as they are.
	/// </summary>
	public void CreateMonster(int index, Vector3 startPosition, int maxHp,  AdventureCutInUIManager manager){
		index_ = index;
		adventureCutInManager_ = manager;
		myTransform_.localPosition = startPosition;
		shadowTransform_.localPosition = startPosition;
		maxHp_ = maxHp;
		hp_ = maxHp;
		hpBar_.value = 1.0f;
	}
	
	public void MoveMonster(Vector3 targetPosition, Vector3 startPosition, float moveSpeed){
		moveSpeed_ = moveSpeed;
		bMoveState_ = true;
		bJumpMove_ = false;
		myTransform_.localPosition = startPosition;
		
		moveLerpTime_ = 0;
		
		moveStartPosition_.x = myTransform_.localPosition.x;
		moveStartPosition_.y = myTransform_.localPosition.y;
		
		moveEndPosition_.x = targetPosition.x;
		moveEndPosition_.y = targetPosition.y;
	}
	
	/// <summary>
	/// Removes one HP per call. With maxHp 3, hits one and two return false with the bar at 0.67
	/// and 0.33, and hit three returns true with the bar at 0 and the death move scheduled.
	/// </summary>
	public bool AttackDemage(){
		
		hp_ --;
		if(hp_ <= 0){
			hp_ = 0;
			hpBar_.value = (float)hp_ / (float)maxHp_;
			
			Invoke("SetDieMove", 0.1f);
			
			return true;
		}else{
			hpBar_.value = (float)hp_ / (float)maxHp_;
			
			// The recoil tweens the body and shadow 20 units left over 0.1 s. moveEndPosition_
			// shifts by the same 20, and SetDieMove later snaps the body to moveEndPosition_.
			float tempX = myTransform_.localPosition.x;
			tempX -= 20;
			moveEndPosition_.x -= 20;
			iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "x", tempX, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCirc));
			iTween.MoveTo(shadowSpriteObj_, iTween.Hash("isLocal", true, "x", tempX, "time", 0.1f , "easetype", iTween.EaseType.easeInOutCirc));
			
			
			// Waits for the 0.1 s recoil tween to finish before tweening 20 units back right over
			// 0.2 s.
			Invoke("MoveFowardMonster", 0.1f);
			
		}
		
		return false;
	}
	
	/// <summary>
	/// Stops the walk and the bob, snaps to the current end position, hides the shadow and HP bar,
	/// and sets up a 50-unit rise at speed 7.
	/// </summary>
	void SetDieMove(){
		bMoveState_ = false;
		bJumpMove_ = false;
		bDieMoveUp_ = true;
		
		myTransform_.localPosition = moveEndPosition_;
		
		shadowSpriteObj_.GetComponent<UISprite>().alpha = 0;
		hpBar_.gameObject.SetActive(false);
		
		moveSpeed_ = 7;
		moveLerpTime_ = 0;
		
		moveStartPosition_.x = myTransform_.localPosition.x;
		moveStartPosition_.y = myTransform_.localPosition.y;
		
		moveEndPosition_.x = moveStartPosition_.x;
		moveEndPosition_.y = moveStartPosition_.y + 50;
	}
	 
	void MoveFowardMonster(){
		float tempX = myTransform_.localPosition.x;
		tempX += 20;
		iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "x", tempX, "time", 0.2f, "easetype", iTween.EaseType.easeInOutCirc));
		iTween.MoveTo(shadowSpriteObj_, iTween.Hash("isLocal", true, "x", tempX, "time", 0.2f, "easetype", iTween.EaseType.easeInOutCirc));
	}
	
	/// <summary>
	/// A smaller 10-unit recoil for a won battle, following the same back-then-forward pattern as
	/// the hit recoil.
	/// </summary>
	public void MoveBackBattleWin(){
		float tempX = myTransform_.localPosition.x;
		tempX -= 10;
		moveEndPosition_.x -= 10;
		iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "x", tempX, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCirc));
		iTween.MoveTo(shadowSpriteObj_, iTween.Hash("isLocal", true, "x", tempX, "time", 0.1f , "easetype", iTween.EaseType.easeInOutCirc));
		
		Invoke("MoveFowardBattleWinMonster", 0.1f);
	}
	
	void MoveFowardBattleWinMonster(){
		float tempX = myTransform_.localPosition.x;
		tempX += 10;
		iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "x", tempX, "time", 0.2f, "easetype", iTween.EaseType.easeInOutCirc));
		iTween.MoveTo(shadowSpriteObj_, iTween.Hash("isLocal", true, "x", tempX, "time", 0.2f, "easetype", iTween.EaseType.easeInOutCirc));
	}
		
}
