// Stand-in for NGUI's UIEventListener: per-object click delegate.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	/// <summary>
	/// Only onClick here; NGUI's listener also has onPress, onHover, onDrag and other delegates.
	/// </summary>
	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}
