/*
 * Plays a two-stage slide for a quest scroll. MoveDown shows it at a given spot and tweens it to y
 * 100; iTween's completion callback then carries it to (-295, 270), and the last callback notifies
 * the UI manager and hides it.
 */
using UnityEngine;

public class QuestScrollMoveControl : MonoBehaviour {

	public HeroGameUIManager gameUIManager_;
    
    public void MoveDown(Vector3 position) {
        gameObject.SetActive(true);
        gameObject.transform.localPosition = position;
        iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "y", 100f, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc, "oncomplete", "CompleteQuestScrollMoveDown"));
    }

    private void CompleteQuestScrollMoveDown() {
		// The destination is written into the manager's effectPosition_, replacing whatever it
		// held.
		gameUIManager_.effectPosition_.x = -295f;
		gameUIManager_.effectPosition_.y = 270f;
		gameUIManager_.effectPosition_.z = 0f;
		iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "position", gameUIManager_.effectPosition_, "time", 0.8f, "easetype", iTween.EaseType.easeInOutCirc, "oncomplete", "CompleteQuestScrollMove"));
    }

    private void CompleteQuestScrollMove() {
        gameUIManager_.CompleteQuestScrollMove();
        gameObject.SetActive(false);
    }
}
