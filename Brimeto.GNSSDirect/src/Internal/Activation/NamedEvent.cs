using System;
using Brimeto.GNSSDirect.Internal.Activation.WinDesk;

namespace Brimeto.GNSSDirect.Internal.Activation
{
    // Named events provide a way of signalling between multiple processes.
    // One process usually creates an event (which calls the kernel API),
    // specifying a unique name. The other process calls Wait(), 
    // which calls the kernel API.
    // The waiting process blocks/waits until the creating process sets the event.
    internal class NamedEvent
    {
        /// <summary>
        /// Defaults to auto-reset, so each Set releases a single waiter and the event then clears
        /// itself.
        /// </summary>
        public NamedEvent(string eventName)
            : this(eventName, false)
        {
        }

        public NamedEvent(string eventName, bool manualReset)
        {
            // CreateEvent opens the existing event when the name is already in use, so both
            // processes share one kernel object; a failure leaves the handle zero.
            m_handle = WinDeskNative.CreateEvent(m_attributes,
                                            manualReset,
                                            false, // initially set to 'non signalled' state
                                            eventName);
        }

        // returns TRUE if the event has been signalled within the timeout
        // returns FALSE if there is no event or the wait timed out
        public bool Wait(uint timeoutInSecs)
        {
            // A zero handle means creation failed; every method then does nothing or reports
            // false.
            if (m_handle == IntPtr.Zero)
                return false;

            // The seconds are multiplied by 1000 and cast to int, so very large timeouts overflow.
            // Any result other than zero, signalled, counts as not signalled.
            if (WinDeskNative.WaitForSingleObject(m_handle, (int)(timeoutInSecs * 1000)) != 0)
                return false;

            return true;
        }

        // If this event is not signalled, any Wait() calls will block.
        // Set() causes one, if any, Wait() call to return.
        public void Set()
        {
            if (m_handle == IntPtr.Zero)
                return;

            WinDeskNative.SetEvent(m_handle);
        }

        // If this event is already signalled, any Wait() calls will return
        // immediately. Reset() causes further Wait() calls to block.
        public void Reset()
        {
            if (m_handle == IntPtr.Zero)
                return;

            WinDeskNative.ResetEvent(m_handle);
        }

        /// <summary>
        /// The handle is never closed, so it lives as long as this object's process.
        /// </summary>
        IntPtr m_handle = IntPtr.Zero;

        /// <summary>
        /// Zero attributes give the event default security and a handle that is not inherited.
        /// </summary>
        IntPtr m_attributes = IntPtr.Zero;
    }
}
