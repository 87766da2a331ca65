/*
 * Three-state idle flag; eUnknown is zero, so it's the default.
 */
namespace Brimeto.GNSSDirect.Internal
{
	internal enum IdleStatus
	{
		eUnknown,
		Idle,		
		NotIdle
	}
}
