internal static class RevisionClass
{
	public const string Major = "2";
	public const string Minor = "4";
	public const string Build = "0";
	public const string Revision = "927";
	public const string MainVersion = Major+"."+Minor;
	public const string FullVersion = MainVersion+"."+Build+"."+Revision;
}
