/*
 * Shows a level-up animation that blinks between the player's current head and body sprites and a
 * preview of the new body. SetEnableUI plays the sound, builds the preview sprite names and
 * schedules alternating SetOldUnit and SetNewUnit calls every 0.2 s. DismissUI at 2 s then hides
 * the background and preview and restores the player sprites.
 */
using UnityEngine;
using System.Text;

public class LevelUpUIManager : MonoBehaviour {

	public HeroGameUIManager gameUIManager_;
	public PlayerUnitControl unitControl_;
	public UISprite[] newUnitSprites_;
	public UISprite bgSprite_;
	
	public StringBuilder stringBuilder_ = new StringBuilder();
	
	public void SetEnableUI(string newBody){
		
		gameUIManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_LEVEL_UP);
		bgSprite_.gameObject.SetActive(true);
		
		// Index 0 is the head and 1 is the body in both sprite arrays, and the preview is tinted
		// black.
		for(int i = 0; i < 2; i++){
			newUnitSprites_[i].gameObject.SetActive(true);
			newUnitSprites_[i].color = Color.black;
		}
		
		// The builder is emptied before each name so the previous name's text is not kept.
		stringBuilder_.Remove(0, stringBuilder_.Length);
		newUnitSprites_[0].spriteName = stringBuilder_.AppendFormat("{0}_Head_Stand1", HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
		stringBuilder_.Remove(0, stringBuilder_.Length);
		newUnitSprites_[1].spriteName = stringBuilder_.AppendFormat("{0}_Body_Stand1", newBody).ToString();
		
		for(int i = 0; i < 2; i++){
			unitControl_.unitSprites_[i].gameObject.SetActive(false);
		}
		
		// Three blinks end on the new unit at 1.2 s, which stays visible until the dismiss at 2.0
		// s.
		Invoke("SetOldUnit", 0.2f);
		Invoke("SetNewUnit", 0.4f);
		Invoke("SetOldUnit", 0.6f);
		Invoke("SetNewUnit", 0.8f);
		Invoke("SetOldUnit", 1.0f);
		Invoke("SetNewUnit", 1.2f);
		
		Invoke("DismissUI", 2.0f);
	}
	
	void SetOldUnit(){
		for(int i = 0; i < 2; i++){
			unitControl_.unitSprites_[i].gameObject.SetActive(true);
		}
		
		for(int i = 0; i < 2; i++){
			newUnitSprites_[i].gameObject.SetActive(false);
		}
	}
	
	void SetNewUnit(){
		
		for(int i = 0; i < 2; i++){
			unitControl_.unitSprites_[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < 2; i++){
			newUnitSprites_[i].gameObject.SetActive(true);
		}
	}
	
	void DismissUI(){
		bgSprite_.gameObject.SetActive(false);
		for(int i = 0; i < 2; i++){
			newUnitSprites_[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < 2; i++){
			unitControl_.unitSprites_[i].gameObject.SetActive(true);
		}
	}
}
