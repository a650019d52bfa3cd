using UnityEngine;
public abstract class ItemCDProcessor : MonoBehaviour {
	public long StartTicks;
	public long EndTicks;
	public bool Ticking;

	/// <summary>
	/// Also used to name the stored record, so ids must be unique and stable between sessions.
	/// </summary>
	public abstract string GetProcessorId();//id that used to store cd
	public abstract void OnProcessTicking();//call when Ticking
	public abstract void OnProcessFinished();//call when Ticked
}
