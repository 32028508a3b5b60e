using UnityEngine;

/// <summary>
/// Plays the fever-start sprite sequence (name followed by 1 to the frame count) once, then hides.
/// </summary>
public class FeverStartEffectControl : MonoBehaviour {
	
	public const float FRAME_INTERVAL = 0.1f;
	
	public UISprite sprite_;
	
	private string imageName_;
	private int maxFrameCnt_;
	private int frameCnt_;
	private float frameTime_;
	
	public System.Text.StringBuilder stringBuilder_ = new System.Text.StringBuilder();
	
	public void CreateEffect(Vector3 position, string imageName, int maxFrameCnt){
		gameObject.SetActive(true);
		transform.localPosition = position;
		
		imageName_ = imageName;
		maxFrameCnt_ = maxFrameCnt;
		frameCnt_ = 1;
		frameTime_ = 0f;
		
		stringBuilder_.Remove(0, stringBuilder_.Length);
		sprite_.spriteName = stringBuilder_.AppendFormat("{0}1", imageName_).ToString();
	}
	
	void FixedUpdate(){
		frameTime_ += Time.deltaTime;
		if(frameTime_ < FRAME_INTERVAL){
			return;
		}
		
		frameTime_ = 0f;
		frameCnt_ ++;
		
		// The last frame stays up for one interval before the effect hides.
		if(frameCnt_ > maxFrameCnt_){
			gameObject.SetActive(false);
			return;
		}
		
		stringBuilder_.Remove(0, stringBuilder_.Length);
		sprite_.spriteName = stringBuilder_.AppendFormat("{0}{1}", imageName_, frameCnt_).ToString();
	}
}
