namespace WComp.Beans
{
	/// <summary>
	/// A bean that starts its own thread; the container calls Stop when it closes.
	/// </summary>
	public interface IThreadCreator
	{
		/// <summary>
		/// Ends the bean's thread and waits for it.
		/// </summary>
		void Stop();
	}
}
