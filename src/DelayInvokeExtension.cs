/*
 * Runs an Action after a delay in seconds, on a coroutine hosted by a MonoBehaviour. DelayInvoke
 * builds and starts a DelayInvoker, and the returned invoker can cancel the pending call or run it
 * at once. Exceptions from the action are logged, not propagated.
 */
using UnityEngine;
using System.Collections;
using System;

public sealed class DelayInvoker {
	private MonoBehaviour processor;
	private float delay;
	private Action action;
	private Coroutine task;
	internal DelayInvoker(MonoBehaviour processor,float delay,Action action) {
		this.processor = processor;
		this.action = action;
		this.delay = delay;
	}
	internal void StartInvoke() {
		// The coroutine belongs to processor, so it stops if that behaviour is destroyed or its
		// object is deactivated.
		task = processor.StartCoroutine (DelayInvoke ());
	}
	IEnumerator DelayInvoke() {
		// WaitForSeconds uses scaled time, so Time.timeScale stretches or shrinks the delay.
		yield return new WaitForSeconds (delay);
		InvokeAction ();
	}
	public void InvokeNow() {
		CanelInvoke ();
		InvokeAction ();
	}
	public void CanelInvoke() {
		if (task != null) {
			processor.StopCoroutine (task);
		}
	}
	void InvokeAction() {
		if (action != null) {
			try {
				action.Invoke ();
			} catch (Exception e) {
				Debug.LogException (e);
			}
		}
	}
}

public static class DelayInvokeExtension {
	public static DelayInvoker DelayInvoke(this GameObject obj,float delay,Action action) {
		// Any behaviour on the object can host the coroutine. Only when there is none is a
		// temporary host created, and the wrapped action destroys that host after running, even if
		// it throws.
		var processor=obj.GetComponent<MonoBehaviour> ();
		if (processor == null) {
			processor = new GameObject ("DelayInvoke", typeof(DelayInvokeHost)).GetComponent<MonoBehaviour> ();
			var invoker = new DelayInvoker (processor, delay, () => {
				try {
					action.Invoke();
				} catch (Exception e) {
					Debug.LogException (e);
				} finally {
					GameObject.Destroy(processor.gameObject);
				}
			});
			invoker.StartInvoke ();
			return invoker;
		}
		return DelayInvoke (processor, delay, action);
	}
	public static DelayInvoker DelayInvoke(this MonoBehaviour obj,float delay,Action action) {		
		var invoker = new DelayInvoker (obj, delay, action);
		invoker.StartInvoke ();
		return invoker;
	}
}

/// <summary>
/// An empty behaviour that hosts the delay on an object with no behaviour of its own; the base
/// MonoBehaviour class cannot be added as a component.
/// </summary>
public sealed class DelayInvokeHost : MonoBehaviour {
}
