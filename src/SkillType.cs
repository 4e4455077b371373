/// <summary>
/// The skill button background's Animator "state": 0 idle, 1 while a skill is used.
/// </summary>
public enum SkillType
{
	IDLE,
	USE
}
