/*
 * Three IWorkQueueItem forms that store a delegate together with zero, one or two arguments fixed
 * at construction, so that a queue can later call Invoke without knowing the delegate's signature.
 */
using System;

namespace Brimeto.GNSSDirect.Internal
{
    /// <summary>
    /// An action queued with the parameters it is to be called with.
    /// </summary>
    internal sealed class WorkQueueItem : IWorkQueueItem
    {
        private readonly Action _invoker;

        public WorkQueueItem(Action invoker)
        {
            _invoker = invoker;
        }

        public void Invoke()
        {
            _invoker();
        }
    }

    internal sealed class WorkQueueItem<ParamType> : IWorkQueueItem
    {
        private readonly Action<ParamType> _invoker;
        /// <summary>
        /// Captured when the item is created; for a reference type Invoke passes the same object,
        /// whose state may have changed since it was queued.
        /// </summary>
        private readonly ParamType _param;

        public WorkQueueItem(Action<ParamType> invoker, ParamType param)
        {
            _invoker = invoker;
            _param = param;
        }

        public void Invoke()
        {
            _invoker(_param);
        }
    }

    internal sealed class WorkQueueItem<Param1Type, Param2Type> : IWorkQueueItem
    {
        private readonly Action<Param1Type, Param2Type> _invoker;
        private readonly Param1Type _param1;
        private readonly Param2Type _param2;

        public WorkQueueItem(Action<Param1Type, Param2Type> invoker, Param1Type param1, Param2Type param2)
        {
            _invoker = invoker;
            _param1 = param1;
            _param2 = param2;
        }

        public void Invoke()
        {
            _invoker(_param1, _param2);
        }
    }
}
