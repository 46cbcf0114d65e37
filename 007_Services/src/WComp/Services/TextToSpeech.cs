/*
 * A bean that speaks text aloud through the SAPI SpVoice object. Each instance raises a shared
 * static counter when constructed, and its finalizer lowers it.
 */
using WComp.Beans;
using WComp.EventedBeans;
using SpeechLib;

namespace WComp.Services
{
	[Bean("Services")]
	public class TextToSpeech : EventedDrawable
	{
		#region fields
		static int engineUsage=0;
		#endregion //fields

		#region constructor/destructor
		public TextToSpeech(): base()
		{
			CreateEngineOnce();
		}

		~TextToSpeech()
		{
			engineUsage--;
		}
		#endregion

		#region methods

		public void Speak(string text)
		{
			SpVoice v=new SpVoiceClass();
			// The async flag returns before the speech finishes.
			v.Speak(text, SpeechVoiceSpeakFlags.SVSFlagsAsync);
		}

		private static void CreateEngineOnce()
		{
			engineUsage++;
		}
		#endregion //methods
	}
}
