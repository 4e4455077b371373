/// <summary>
/// The text language: Korea reads TextData's text column, any other code its chinaText column.
/// </summary>
public enum InternationalCode
{
	Korea,
	China
}
