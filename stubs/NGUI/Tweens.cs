// Stand-in for NGUI's tweens: UIPlayTween (plays one group of tweens, then calls back) and TweenAlpha.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;
	internal bool shown_;
	internal GameObject Target { get { return tweenTarget != null ? tweenTarget : gameObject; } }

	// Forward shows the target (switching it on, as NGUI's enable-then-play does), reverse hides it
	// without switching it off.
	public void Play(bool forward)
	{
		shown_ = forward;
		GameObject target = Target;
		if (forward && !target.activeSelf) target.SetActive(true);
		float wait = 0f;
		foreach (TweenAlpha t in target.GetComponents<TweenAlpha>())
		{
			if (t.tweenGroup != tweenGroup) continue;
			t.Play(forward);
			wait = Mathf.Max(wait, t.duration);
		}
		CancelInvoke("Finished");
		Invoke("Finished", wait);
	}

	void Finished()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
	}

	internal override string Describe() { return shown_ ? "shown" : "hidden"; }
}

public class TweenAlpha : MonoBehaviour
{
	public int tweenGroup;
	public float duration = 1f;
	public float from = 1f;
	public float to = 1f;
	float factor_, dir_;

	internal void Play(bool forward) { dir_ = forward ? 1f : -1f; }

	void Update()
	{
		if (dir_ == 0f) return;
		factor_ = Mathf.Clamp01(factor_ + dir_ * Time.deltaTime / Mathf.Max(duration, 0.0001f));
		if (factor_ == 0f || factor_ == 1f) dir_ = 0f;
	}

	internal override string Describe() { return Mathf.Lerp(from, to, factor_) > 0f ? "shown" : "hidden"; }
}
