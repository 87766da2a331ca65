/*
 * Same shape as OperationOccurred, with the flag named IsOriginator: a receiver operation and a
 * flag, both set only by the constructor.
 */
namespace Brimeto.GNSSDirect.Internal
{
    internal class OperationOccurring
    {
        public bool IsOriginator { get; private set; }
        public ReceiverOperation Operation { get; private set; }

        public OperationOccurring(ReceiverOperation operation, bool isOriginator)
        {
            Operation = operation;
            IsOriginator = isOriginator;
        }
    }
}
