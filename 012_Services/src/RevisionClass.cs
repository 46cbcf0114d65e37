/// <summary>
/// Automatically generated file used to version the assembly. Do not delete or modify.
/// </summary>
internal static class RevisionClass {
	public const string Major = "2";
	public const string Minor = "4";
	public const string Build = "0";
	public const string Revision = "927";

	/// <summary>
	/// Built from the constants above: "2.4".
	/// </summary>
	public const string MainVersion = Major+"."+Minor;
	public const string FullVersion = MainVersion+"."+Build+"."+Revision;
}
