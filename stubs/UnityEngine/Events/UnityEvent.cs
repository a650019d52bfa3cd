// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent with persistent and runtime listeners) (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public enum PersistentListenerMode
	{
		EventDefined,
		Void,
		Object,
		Int,
		Float,
		String,
		Bool
	}

	// A listener wired in the editor: serialized, so Instantiate copies it and remaps its target.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public PersistentListenerMode mode;
		public Object objectArgument;
		public string stringArgument;
		public int intArgument;
		public float floatArgument;
		public bool boolArgument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
		[NonSerialized] List<Delegate> listeners;

		// Not Unity API: the editor's serialized wiring (target component or GameObject, method name, fixed argument).
		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			var c = new PersistentCall { target = target, methodName = methodName };
			if (argument == null)
			{
				c.mode = this is UnityEvent ? PersistentListenerMode.Void : PersistentListenerMode.EventDefined;
			}
			else if (argument is Object)
			{
				c.mode = PersistentListenerMode.Object;
				c.objectArgument = (Object)argument;
			}
			else if (argument is int)
			{
				c.mode = PersistentListenerMode.Int;
				c.intArgument = (int)argument;
			}
			else if (argument is float)
			{
				c.mode = PersistentListenerMode.Float;
				c.floatArgument = (float)argument;
			}
			else if (argument is bool)
			{
				c.mode = PersistentListenerMode.Bool;
				c.boolArgument = (bool)argument;
			}
			else
			{
				c.mode = PersistentListenerMode.String;
				c.stringArgument = argument.ToString();
			}
			persistentCalls.Add(c);
		}

		protected void AddDelegate(Delegate d)
		{
			(listeners ?? (listeners = new List<Delegate>())).Add(d);
		}

		protected void RemoveDelegate(Delegate d)
		{
			if (listeners != null)
			{
				listeners.Remove(d);
			}
		}

		public void RemoveAllListeners()
		{
			listeners = null;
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
				object[] a = Arguments(c, args);
				MethodInfo m = Find(c.target.GetType(), c.methodName, a);
				if (m == null)
				{
					Debug.LogError("UnityEvent: no method " + c.methodName + " on " + c.target.GetType().Name);
					continue;
				}
				m.Invoke(c.target, BindingFlags.DoNotWrapExceptions, null, a, null);
			}
			return listeners == null ? new Delegate[0] : listeners.ToArray();
		}

		static object[] Arguments(PersistentCall c, object[] args)
		{
			switch (c.mode)
			{
				case PersistentListenerMode.EventDefined: return args;
				case PersistentListenerMode.Object: return new object[] { c.objectArgument };
				case PersistentListenerMode.Int: return new object[] { c.intArgument };
				case PersistentListenerMode.Float: return new object[] { c.floatArgument };
				case PersistentListenerMode.String: return new object[] { c.stringArgument };
				case PersistentListenerMode.Bool: return new object[] { c.boolArgument };
				default: return new object[0];
			}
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
