/// <summary>
/// Definition of the revision number of this assembly.
/// </summary>
static class RevisionClass {

	public const string Major="2";
	public const string Minor="4";
	public const string Build="0";
	public const string Revision="927";

	public const string MainVersion=Major + "." + Minor;
	public const string FullVersion=Major + "." + Minor + "." + Build + "." + Revision;
}
