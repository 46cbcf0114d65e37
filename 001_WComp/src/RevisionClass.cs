/// <summary>
/// Version number parts kept as string constants, with the main and full version strings built from
/// them.
/// </summary>
internal static class RevisionClass
{
	public const string Major = "2";
	public const string Minor = "4";
	public const string Build = "0";
	public const string Revision = "927";
	public const string MainVersion = "2.4";
	public const string FullVersion = "2.4.0.927";
}
