// Stand-in for Unity's Animator: a stand-in controller sends each animation's end message after its time (engine stand-in, see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Not Unity API: what the editor's animator controller would do, set by the prefab.
	[Serializable]
	public class AnimatorStandInController
	{
		public string entryMessage;
		public float entryTime;
		public List<TriggerMessage> triggers = new List<TriggerMessage>();

		[Serializable]
		public class TriggerMessage
		{
			public string trigger;
			public string message;
			public float time;
		}
	}

	public class Animator : Behaviour
	{
		public AnimatorStandInController standInController;
		[NonSerialized] List<KeyValuePair<string, float>> pending;

		// The state machine restarts on enable: the entry animation runs again.
		void OnEnable()
		{
			pending = new List<KeyValuePair<string, float>>();
			if (standInController != null && !string.IsNullOrEmpty(standInController.entryMessage))
			{
				pending.Add(new KeyValuePair<string, float>(standInController.entryMessage, standInController.entryTime));
			}
		}

		public void SetTrigger(string name)
		{
			var t = standInController == null ? null : standInController.triggers.Find(x => x.trigger == name);
			if (t != null && pending != null)
			{
				pending.Add(new KeyValuePair<string, float>(t.message, t.time));
			}
		}

		void Update()
		{
			var due = new List<string>();
			for (int i = 0; i < pending.Count; i++)
			{
				pending[i] = new KeyValuePair<string, float>(pending[i].Key, pending[i].Value - Time.deltaTime);
				if (pending[i].Value <= 0f)
				{
					due.Add(pending[i].Key);
					pending.RemoveAt(i--);
				}
			}
			foreach (var m in due)
			{
				gameObject.SendMessage(m, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
