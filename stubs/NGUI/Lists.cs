// Stand-in for NGUI's scroll view and wrap content: recycled rows showing realIndex 0, -1, -2, ...
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { UIPanel p = GetComponent<UIPanel>(); return p != null ? p : gameObject.AddComponent<UIPanel>(); } }

	// Moves the list by whole rows (positive: further down) and refills the rows.
	public void Scroll(float delta)
	{
		UIWrapContent w = GetComponentInChildren<UIWrapContent>();
		if (w != null && delta != 0f) w.Move(Mathf.RoundToInt(delta));
	}
}

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
	public int minIndex;
	public OnInitializeItem onInitializeItem;
	List<Transform> mChildren = new List<Transform>();
	int mFirst;

	// Orders the rows by name and puts them back at the top of the list.
	public void SortAlphabetically()
	{
		transform.children_.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		mChildren = transform.children_.ToList();
		mFirst = 0;
	}

	internal void Move(int rows)
	{
		if (mChildren.Count == 0) mChildren = transform.children_.ToList();
		mFirst = Mathf.Clamp(mFirst + rows, 0, Mathf.Max(0, 1 - minIndex - mChildren.Count));
		WrapContent();
	}

	public void WrapContent()
	{
		if (mChildren.Count == 0) mChildren = transform.children_.ToList();
		for (int i = 0; i < mChildren.Count; ++i)
			if (onInitializeItem != null) onInitializeItem(mChildren[i].gameObject, i, -(mFirst + i));
	}
}
