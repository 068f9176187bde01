namespace Alsanor.Utils
{
	/// <summary>
	/// Text helpers; none is called, the class holds the namespace that the clubs' commands use.
	/// </summary>
	public static class StringUtils
	{
	}
}
