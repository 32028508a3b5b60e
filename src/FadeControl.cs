/*
 * Plays fade tweens on one UIPlayTween by group: group 0 fades in, group 1 fades out and shows the
 * optional block box until OnFadeInEnd hides it.
 */
using UnityEngine;

public class FadeControl : MonoBehaviour {

	public UIPlayTween fadeTween_;
	public GameObject blockBox_;
	public TweenAlpha alpha_;

	public void FadeIn() {
		fadeTween_.tweenGroup = 0;
		fadeTween_.Play(true);
	}

	public void FadeOut(float tweenTime = 0.5f) {
		alpha_.duration = tweenTime;

		fadeTween_.tweenGroup = 1;
		fadeTween_.Play(true);

		if (blockBox_ != null) {
			blockBox_.SetActive(true);
		}
	}

	public void OnFadeInEnd() {
		if (blockBox_ != null) {
			blockBox_.SetActive(false);
		}
	}
}
