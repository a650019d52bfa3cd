// Stand-in for Unity's GameObject (engine stand-in, see README).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool asset, held, dying;
		internal Scene sceneField;
		bool active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Engine.Created(this);
			transform = (Transform)Engine.Attach(this, typeof(Transform));
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub accepts any string as a tag. Unity throws a UnityException when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// This stub does no range check on the layer. Unity accepts only layers 0 to 31 and logs
		/// an error for any other value.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Scene scene { get { return transform.Root().gameObject.sceneField; } }
		internal bool live { get { return !asset && !held && !destroyed && !dying; } }

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				Engine.Changed(this);
			}
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.Add(this, componentType);
		}

		public T GetComponent<T>()
		{
			foreach (var c in comps)
			{
				if (c is T x)
				{
					return x;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return comps.Find(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>()
		{
			var r = new List<T>();
			Collect(r, true, false, true);
			return r.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var r = GetComponentsInChildren<T>(includeInactive);
			return r.Length > 0 ? r[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			Collect(r, includeInactive, true, activeInHierarchy);
			return r.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T x)
				{
					return x;
				}
			}
			return default(T);
		}

		void Collect<T>(List<T> r, bool inactive, bool deep, bool on)
		{
			if (!inactive && !on)
			{
				return;
			}
			foreach (var c in comps)
			{
				if (c is T x)
				{
					r.Add(x);
				}
			}
			if (deep)
			{
				foreach (var t in transform.children)
				{
					t.gameObject.Collect(r, inactive, true, on && t.gameObject.active);
				}
			}
		}

		public void SendMessage(string methodName)
		{
			Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(this, methodName, null, options, false);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(this, methodName, value, options, false);
		}

		public void BroadcastMessage(string methodName)
		{
			Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver, true);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			Engine.Send(this, methodName, parameter, SendMessageOptions.RequireReceiver, true);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(this, methodName, null, options, true);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Engine.Send(this, methodName, parameter, options, true);
		}
	}
}
