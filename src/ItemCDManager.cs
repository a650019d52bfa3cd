/*
 * A single persistent manager that runs wall-clock cooldowns for its processors and saves each one
 * as JSON in PlayerPrefs. Awake keeps the first instance, loads the saved state into every
 * processor and destroys later copies. The public start, reset and query methods act on the first
 * processor of type T. Update checks every processor each TimerInterval seconds, calling
 * OnProcessTicking until UTC time passes EndTicks, then OnProcessFinished and a save.
 */
using UnityEngine;
using System;
public class ItemCDManager : MonoBehaviour {
	public ItemCDProcessor[] processorList;
	public float TimerInterval = 0.2f;
	void Awake () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (this.gameObject);
			LoadItemProcessors ();
		} else {
			Destroy (gameObject);
			Debug.Log ("New Instance Of ItemCDManager Was Destroyed");
		}
	}
	void OnDestroy() {
		// Only the live instance clears the reference, so destroying a duplicate leaves Instance
		// intact.
		if (Instance == this) {
			Instance = null;
		}
	}
	public static ItemCDManager Instance {
		get;
		private set;
	}
	public T GetProcessor<T>() where T:ItemCDProcessor {
		foreach (var processor in processorList) {
			if (processor is T) {
				return processor as T;
			}
		}
		return null;
	}
	string GetItemCDKey(string processorId) {
		return PlayerSetting.GetPlayerSettingKey(string.Format ("CDProcessor_{0}", processorId));
	}
	public bool ResetCDFinishedTime<T>(TimeSpan cdTimespan) {
		for (int i = 0; i < processorList.Length; i++) {
			var p = processorList[i];
			if (p is T) {				
				// Counted from the stored start: a cooldown started with 10 minutes and reset to 5
				// ends 5 minutes after its start. Ticking is left unchanged.
				p.EndTicks = p.StartTicks + cdTimespan.Ticks;
				StoreItemCD(p);
				return true;
			}
		}
		return false;
	}
	public bool IsItemOnCDTicking<T>() {
		for (int i = 0; i < processorList.Length; i++) {
			var p = processorList[i];
			if (p is T) {
				return p.Ticking;
			}
		}
		return false;
	}
	void LoadItemProcessors() {
		foreach (var p in processorList) {
			LoadItemCD (p);
		}
	}
	bool LoadItemCD<T>(T processor) where T:ItemCDProcessor {
		var s = PlayerPrefs.GetString (GetItemCDKey(processor.GetProcessorId()), null);
		if (string.IsNullOrEmpty (s)) {
			return false;
		}
		// Overwrites the processor's serialized fields, so a cooldown saved while ticking resumes,
		// and finishes on the first check if its end time has passed.
		JsonUtility.FromJsonOverwrite (s, processor);
		return true;
	}
	void StoreItemCD(ItemCDProcessor processor) {
		PlayerPrefs.SetString(GetItemCDKey(processor.GetProcessorId()), JsonUtility.ToJson(processor));
		PlayerPrefs.Save ();
	}
	public bool StartItemCD<T>(TimeSpan cdTimespan) {
		for (int i = 0; i < processorList.Length; i++) {
			var p = processorList[i];
			// A processor that is already ticking is skipped, so starting a running cooldown
			// returns false.
			if (p is T && !p.Ticking) {
				var ticks = DateTime.UtcNow.Ticks;
				p.StartTicks = ticks;
				p.EndTicks = ticks + cdTimespan.Ticks;
				p.Ticking = true;
				StoreItemCD (p);
				return true;
			}
		}
		return false;
	}
	void CDRunning () {
		var ticks = DateTime.UtcNow.Ticks;
		for (int i = 0; i < processorList.Length; i++) {
			var p = processorList [i];
			if (p.Ticking) {
				if (ticks >= p.EndTicks) {
					p.Ticking = false;
					p.OnProcessFinished ();
					StoreItemCD (p);
				} else {
					p.OnProcessTicking ();
				}
			}
		}
	}

	float timer;
	void Update() {
		timer += Time.deltaTime;
		if (timer >= TimerInterval) {
			timer = 0;
			CDRunning ();
		}
	}
}
