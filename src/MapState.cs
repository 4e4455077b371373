/// <summary>
/// A stage on the map: locked, open, or open but gated by a condition. Lock is 0, so a stage is
/// locked until the map sets it.
/// </summary>
public enum MapState
{
	Lock,
	Active,
	Condition
}
