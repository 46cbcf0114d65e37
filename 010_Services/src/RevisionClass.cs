// DO NOT CHANGE!
// This file is auto-generated from ../BuildRev.sh

[assembly: System.Reflection.AssemblyVersion("2.4.0.927")]
[assembly: System.Reflection.AssemblyFileVersion("2.4.0.927")]

/// <summary>
/// Mirrors the assembly version attributes; the build script regenerates this file, so manual edits
/// are lost.
/// </summary>
internal static class RevisionClass {
  public const string Major = "2";
  public const string Minor = "4";
  public const string Build = "0";
  public const string Revision = "927";
  public const string MainVersion = "2.4";
  public const string FullVersion = "2.4.0.927";
}
