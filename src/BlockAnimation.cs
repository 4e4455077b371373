/// <summary>
/// A block's Animator "state"; 0 is the resting one a block starts in.
/// </summary>
public enum BlockAnimation
{
	IDLE
}
