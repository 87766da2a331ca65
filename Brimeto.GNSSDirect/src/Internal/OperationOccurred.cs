/*
 * Immutable pair of a receiver operation and an Originator flag. Both are fixed by the constructor
 * and cannot change afterwards.
 */
namespace Brimeto.GNSSDirect.Internal
{
    internal class OperationOccurred
    {
        public ReceiverOperation Operation { get; private set; }
        public bool Originator { get; private set; }

        public OperationOccurred(ReceiverOperation operation, bool originator)
        {
            Operation = operation;
            Originator = originator;
        }
    }
}
