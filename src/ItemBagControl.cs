using UnityEngine;

/// <summary>
/// Item bag that slides from a start point to a target, then notifies the opening UI and enables
/// its start button.
/// </summary>
public class ItemBagControl : MonoBehaviour {

	public OpeningUIManager	openingUIManager_ = null;
	public GameObject		startButton_ = null;

    public Transform myTransform_;
    
    private bool 	bMoveState_;
    private float  	moveLerpTime_;
    private Vector2	moveStartPosition_;
    private Vector2	moveEndPosition_;
    private float	moveSpeed_;
    private	Vector3 movePosition_ = new Vector3(0.0f,0.0f,0);
    
    private bool	bDisableButton_;
	
	// Use this for initialization
	void Awake () {
		bMoveState_ = false;
		bDisableButton_ = false;
        myTransform_ = gameObject.transform;
		
		UIEventListener.Get(startButton_).onClick = null;
		UIEventListener.Get(startButton_).onClick += StartButton;
	}
	
	void FixedUpdate () {
		if(bMoveState_)
        {
            // A moveSpeed of 1 takes one second. At t = 1 Lerp's a + (b - a) can miss a fractional
            // target by a rounding step, so the target itself is taken there.
            moveLerpTime_ += Time.deltaTime*moveSpeed_;
            
            float x = Mathf.Lerp(moveStartPosition_.x,moveEndPosition_.x,moveLerpTime_);
            float y = Mathf.Lerp(moveStartPosition_.y,moveEndPosition_.y,moveLerpTime_);
            if(moveLerpTime_ >= 1.0f) { x = moveEndPosition_.x; y = moveEndPosition_.y; }
            
            movePosition_.x=x;
            movePosition_.y=y;
            
            myTransform_.localPosition = movePosition_;
            
            // Exact float compare works because the target is taken once t reaches 1; only y is
            // checked.
            if(myTransform_.localPosition.y == moveEndPosition_.y)
            {
                bMoveState_ = false;
                
                // Called once, since bMoveState_ is cleared just before it.
                openingUIManager_.OnEndItemBagDown();
            }
        }
	}
	
	public void CreateMoveItemBag(Vector3 targetPosition,Vector3 startPosition,float moveSpeed)
	{
        gameObject.SetActive(true);
        
        bMoveState_ = true;
		
		bDisableButton_ = false;
        
        moveLerpTime_ = 0.0f;
        moveSpeed_ = moveSpeed;
		
		moveEndPosition_.x = targetPosition.x;
		moveEndPosition_.y = targetPosition.y;
		
		moveStartPosition_.x = startPosition.x;
		moveStartPosition_.y = startPosition.y;

		// Sets the start position right away so the bag does not appear at its old position for
		// one frame.
		myTransform_.localPosition = startPosition;
    }

	public void StartButton(GameObject button)
	{
		if(bDisableButton_) {return;}

		bDisableButton_ = true;
		this.Invoke("EnableButton",1.0f);

        openingUIManager_.OnGameStart();
	}

	private void EnableButton()
	{
		bDisableButton_ = false;
	}

}
