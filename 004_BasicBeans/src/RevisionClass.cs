using System.Windows.Forms;
using WComp.Beans;

#region RevisionClass
/// <summary>
/// The class contains the revision information
/// </summary>
internal static class RevisionClass
{
	// modify this information always if a new build was created!
	public const string Major = "2";  /* Changes if a major change was made to the project
									   * and the program is not compatible with old versions */
	public const string Minor = "4";  /* Changes if a change was made to the project
									   * and the program is compatible with old versions
									   * (the file format is the same) */
	public const string Build = "0";  /* Changes if a new build was compiled */
	/// <summary>
	/// Revision is not part of MainVersion, only of FullVersion.
	/// </summary>
	public const string Revision = "927";

	// dont edit these constants!
	public const string MainVersion = Major + "." + Minor;
	public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision;
}
#endregion
