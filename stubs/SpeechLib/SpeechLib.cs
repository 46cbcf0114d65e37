// Stand-in for SpeechLib, the interop assembly of the Windows speech API (SAPI), which is not
// here: it hands the text on to Debian's espeak-ng. Only the members that the beans call.
using System.Diagnostics;

namespace SpeechLib
{
	public enum SpeechVoiceSpeakFlags
	{
		SVSFlagsAsync = 1
	}

	public interface SpVoice
	{
		void Speak(string Text, SpeechVoiceSpeakFlags Flags);
	}

	public class SpVoiceClass : SpVoice
	{
		/// <summary>
		/// Starts espeak-ng with the text as one argument; waits for it unless the flags ask
		/// for an asynchronous call.
		/// </summary>
		public void Speak(string Text, SpeechVoiceSpeakFlags Flags)
		{
			ProcessStartInfo psi = new ProcessStartInfo("espeak-ng",
				"\"" + Text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
			psi.UseShellExecute = false;
			Process p = Process.Start(psi);
			if ((Flags & SpeechVoiceSpeakFlags.SVSFlagsAsync) == 0)
				p.WaitForExit();
		}
	}
}
