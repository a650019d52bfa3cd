// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent with persistent and runtime listeners) (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	// A listener wired in the editor: serialized, so Instantiate copies it and remaps its target.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
		[NonSerialized] List<Delegate> listeners;

		// Not Unity API: the editor's serialized wiring (target component or GameObject, method name); called with the event's arguments.
		public void AddPersistentListener(Object target, string methodName)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		protected void AddDelegate(Delegate d)
		{
			(listeners ?? (listeners = new List<Delegate>())).Add(d);
		}

		protected void RemoveDelegate(Delegate d)
		{
			if (listeners != null)
			{
				// Only the first equal delegate is removed here, so a listener added twice still
				// runs once after one removal, unlike Unity, whose RemoveListener drops every
				// registration with that target and method.
				listeners.Remove(d);
			}
		}

		// Persistent calls first, then the runtime listeners (the caller runs those), as Unity does.
		protected Delegate[] InvokePersistent(params object[] args)
		{
			foreach (var c in persistentCalls.ToArray())
			{
				if (c.target == null)
				{
					continue;
				}
				MethodInfo m = Find(c.target.GetType(), c.methodName, args);
				if (m == null)
				{
					Debug.LogError("UnityEvent: no method " + c.methodName + " on " + c.target.GetType().Name);
					continue;
				}
				m.Invoke(c.target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			return listeners == null ? new Delegate[0] : listeners.ToArray();
		}

		static MethodInfo Find(Type t, string name, object[] a)
		{
			for (; t != null; t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ps = m.GetParameters();
					if (m.Name == name && ps.Length == a.Length && Array.TrueForAll(ps, p => a[p.Position] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a[p.Position])))
					{
						return m;
					}
				}
			}
			return null;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddDelegate(call); }
		public void RemoveListener(UnityAction call) { RemoveDelegate(call); }
		public void Invoke()
		{
			foreach (UnityAction d in InvokePersistent())
			{
				d();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> d in InvokePersistent(arg0))
			{
				d(arg0);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { RemoveDelegate(call); }
		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (UnityAction<T0, T1> d in InvokePersistent(arg0, arg1))
			{
				d(arg0, arg1);
			}
		}
	}
}
