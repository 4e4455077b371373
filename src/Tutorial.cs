/// <summary>
/// Tutorial step numbers. Step 9 is the count saved just before the first stage; back in the menu
/// it is completed and saved as 10 (firstTuto), which ends the first stage's in-game tutorial.
/// Both names are that step, since TutoComplate only moves the count when they are equal.
/// </summary>
public enum Tutorial
{
	About = 9,
	Event = 9
}
