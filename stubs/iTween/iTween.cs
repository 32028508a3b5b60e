// Stand-in for iTween: MoveTo and ShakePosition, run as a component by the engine's steps.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutCirc }

	Hashtable args_;
	bool shake_, local_;
	Vector3 from_, to_;
	float time_, elapsed_;
	int steps_;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// Moves to "position" and/or "x", "y", "z" over "time", then sends "oncomplete" to the object.
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	// Shakes by up to "x", "y", "z", fading over "time", then returns to the start.
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool shake)
	{
		iTween t = target.AddComponent<iTween>();
		t.args_ = args;
		t.shake_ = shake;
		t.local_ = args["isLocal"] is bool b && b;
		t.time_ = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		t.from_ = t.Pos;
		Vector3 v = shake ? Vector3.zero : args["position"] is Vector3 p ? p : t.from_;
		if (args.ContainsKey("x")) v.x = System.Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = System.Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = System.Convert.ToSingle(args["z"]);
		t.to_ = v;
	}

	Vector3 Pos
	{
		get { return local_ ? transform.localPosition : transform.position; }
		set { if (local_) transform.localPosition = value; else transform.position = value; }
	}

	static float EaseInOutCirc(float t)
	{
		t *= 2f;
		if (t < 1f) return -0.5f * (Mathf.Sqrt(1f - t * t) - 1f);
		t -= 2f;
		return 0.5f * (Mathf.Sqrt(1f - t * t) + 1f);
	}

	void Update()
	{
		elapsed_ += Time.deltaTime;
		float p = Mathf.Clamp01(elapsed_ / Mathf.Max(time_, 0.0001f));
		if (shake_) Pos = p < 1f ? from_ + to_ * ((1f - p) * ((++steps_ & 1) == 1 ? 1f : -1f)) : from_;
		else Pos = Vector3.Lerp(from_, to_, EaseInOutCirc(p));
		if (p < 1f) return;
		Destroy(this);
		if (args_["oncomplete"] is string m) SendMessage(m, null, SendMessageOptions.DontRequireReceiver);
	}
}
