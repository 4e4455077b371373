/// <summary>
/// A fighter's state. Each name is also the coroutine FSMBase starts for it, and the value is the
/// Animator's "state" parameter.
/// </summary>
public enum CharacterState
{
	Idle,
	Battle,
	Dead,
	Hit
}
