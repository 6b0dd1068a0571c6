/// <summary>
/// The lobby the login scene goes on to.
/// </summary>
public enum RedirectTo
{
	POKER,
	QUAVORIX
}
