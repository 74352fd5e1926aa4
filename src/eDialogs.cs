/// <summary>
/// Four dialog kinds, numbered 0 to 3, with Success as default.
/// </summary>
public enum eDialogs
{
	Success,
	Crashed,
	TimeOver,
	Paused
}
