using UnityEngine;

// What a scene file would hold, made in code: objects named after their component, parts, prefabs.
static class Scene
{
	public static T Add<T>(string name = null, Component parent = null, bool active = true) where T : Component
	{
		var go = Object(name ?? typeof(T).Name, parent, active);
		return go.AddComponent<T>();
	}

	public static GameObject Object(string name, Component parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	// A part named and placed as the fill would (Owner.field_, below the owner's panel), or below another parent.
	public static T Child<T>(Component owner, string field, Component parent = null, bool active = true) where T : Component => Add<T>(owner.name + "." + field, parent ?? Player.PanelOf(owner), active);

	public static T Prefab<T>(string name) where T : Component
	{
		var c = Add<T>(name);
		Player.MakePrefab(c.gameObject);
		Player.FillPrefab(c.gameObject);
		return c;
	}
}
