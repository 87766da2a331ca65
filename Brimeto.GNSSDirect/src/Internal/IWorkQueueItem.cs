namespace Brimeto.GNSSDirect.Internal
{
	/// <summary>
	/// A unit of work placed on a queue and run later by calling Invoke.
	/// </summary>
	internal interface IWorkQueueItem
	{
		/// <summary>
		/// Execute necessary work
		/// </summary>
		void Invoke();
	}
}
