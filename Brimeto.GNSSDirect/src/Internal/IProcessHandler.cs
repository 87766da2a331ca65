/*
 * Declares a single internal call, StartGNSSStatus, taking a minimized flag.
 */
namespace Brimeto.GNSSDirect.Internal
{
	internal interface IProcessHandler
	{
		void StartGNSSStatus(bool minimized);
	}
}
