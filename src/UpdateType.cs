/// <summary>
/// Lists Unity's three update callbacks as values to choose between.
/// </summary>
public enum UpdateType
{
	Update,
	FixedUpdate,
	LateUpdate
}
