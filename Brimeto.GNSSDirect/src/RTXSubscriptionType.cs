using System;

namespace Brimeto.GNSSDirect
{
    /// <summary>
    /// RTCoverRTX subscription types
    /// </summary>
    [CLSCompliant(true)]
    public enum RTXSubscriptionType
    {
        /// <summary>
        /// No type
        /// </summary>
        None = 0x0000,

        /// <summary>
        /// CenterPoint FastInit
        /// </summary>
        CenterPointFastInit = 0x0001,

        /// <summary>
        /// CenterPoint Real-Time 
        /// </summary>
        CenterPoint = 0x0002,

        /// <summary>
        /// RangePoint Real-Time Sub 20cm
        /// </summary>
        RangePoint = 0x0003,

        /// <summary>
        /// FieldPoint Real-Time Sub 1M
        /// </summary>
        FieldPoint = 0x0004,

        /// <summary>
        /// ViewPoint Real-Time Technical
        /// </summary>
        ViewPoint = 0x0005
    }
}
