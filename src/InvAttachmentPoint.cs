using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to create item attachment points, such as for right-hand held objects and left-hand held objects.
/// Just attach it to where you want the attachment point to be and you're done.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified game object to this attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the same prefab again keeps the current child. Passing null removes it without
		// creating a new one.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Destroy the current object
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform ct = transform;

				// Create a new child object
				mChild = Instantiate(mPrefab, ct.position, ct.rotation) as GameObject;

				// Add it to this transform
				Transform t = mChild.transform;
				// The child is created at the world pose and then reset locally, so it sits
				// exactly on this point with unit scale.
				t.parent = ct;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
