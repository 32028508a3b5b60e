// Stand-in for Unity: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		[NonSerialized] internal bool destroyed_;
		[NonSerialized] string name_;
		public virtual string name { get => name_; set => name_ = value; }

		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o is null && IsNull(this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;
		internal static bool IsNull(Object o) => o is null || o.destroyed_;

		public static void Destroy(Object o) => Player.Destroy(o);
		public static Object Instantiate(Object original) => Cloner.Instantiate(original);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Cloner.Instantiate(original);
			Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components_ = new List<Component>();
		[NonSerialized] internal bool active_ = true;
		[NonSerialized] internal bool prefab_;
		[NonSerialized] readonly Transform transform_;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform_ = new Transform();
			transform_.go_ = this;
			components_.Add(transform_);
			Player.roots_.Add(this);
		}

		public Transform transform => transform_;
		public GameObject gameObject => this;
		public bool activeSelf => active_;
		public bool activeInHierarchy => active_ && (transform_.parent_ is null || transform_.parent_.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == active_ || destroyed_) return;
			bool was = activeInHierarchy;
			active_ = value;
			Player.ActivationChanged(this, was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go_ = this;
			components_.Add(c);
			Player.Added(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components_.FirstOrDefault(c => !c.destroyed_ && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components_.Where(c => !c.destroyed_).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool inactive, List<T> list)
		{
			if (!inactive && !g.activeInHierarchy) return;
			list.AddRange(g.GetComponents<T>());
			foreach (Transform c in g.transform.children_.ToArray()) Collect(c.gameObject, inactive, list);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var c in components_.ToArray())
				if (!c.destroyed_ && Player.Call(c, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go_;
		[NonSerialized] internal bool awoken_, started_;
		public GameObject gameObject => go_;
		public Transform transform => go_.transform;
		public override string name { get => go_.name; set => go_.name = value; }
		public T GetComponent<T>() => go_.GetComponent<T>();
		public Component GetComponent(Type type) => go_.GetComponent(type);
		public T[] GetComponents<T>() => go_.GetComponents<T>();
		public T GetComponentInChildren<T>() => go_.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go_.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName) => go_.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go_.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go_.SendMessage(methodName, value, options);
		// What the player's `show` prints for this component; null prints nothing.
		internal virtual string Describe() => null;
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;
		public bool enabled
		{
			get => enabled_;
			set
			{
				if (value == enabled_) return;
				enabled_ = value;
				if (awoken_ && go_.activeInHierarchy) Player.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Player.invokes_.Add(new Player.Invocation { target = this, method = methodName, due = Time.time + time });
		public void CancelInvoke() => Player.invokes_.RemoveAll(i => i.target == (object)this);
		public void CancelInvoke(string methodName) => Player.invokes_.RemoveAll(i => i.target == (object)this && i.method == methodName);
		/// <summary>
		/// Starts the routine even when the game object is inactive, unlike Unity, which refuses
		/// and logs an error in that case.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parent_;
		[NonSerialized] internal readonly List<Transform> children_ = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			// World position is the sum of the ancestors' local positions, ignoring their rotation
			// and scale, unlike Unity, which applies the parent's full transform.
			get => parent_ is null ? localPosition : parent_.position + localPosition;
			set => localPosition = parent_ is null ? value : value - parent_.position;
		}
		/// <summary>
		/// The world rotation here is just the local one, with no parent rotation composed in,
		/// unlike Unity.
		/// </summary>
		public Quaternion rotation { get => localRotation; set => localRotation = value; }
		public Transform parent { get => parent_; set => SetParent(value, true); }
		public Transform root => parent_ is null ? this : parent_.root;
		/// <summary>
		/// Matches a direct child's name only; Unity's Find also takes a slash-separated path to a
		/// deeper child.
		/// </summary>
		public Transform Find(string n) => children_.FirstOrDefault(c => c.name == n);
		public IEnumerator GetEnumerator() => children_.ToList().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parent_)) return;
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (parent_ is null) Player.roots_.Remove(gameObject); else parent_.children_.Remove(this);
			parent_ = p;
			if (p is null) Player.roots_.Add(gameObject); else p.children_.Add(this);
			if (worldPositionStays) position = world;
			Player.ActivationChanged(gameObject, was);
		}

		public void LookAt(Transform target) => LookAt(target.position);
		// Turns the forward (+z) axis to the target, keeping world up: a turn about y, then a tilt about x.
		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			localRotation = Quaternion.Euler(-Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		internal override string Describe() => localRotation.x == 0 && localRotation.y == 0 && localRotation.z == 0 ? null : "rotation " + localRotation.eulerAngles;
	}
}
