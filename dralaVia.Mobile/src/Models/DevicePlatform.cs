/*
 * A flags enum, so Android | Ios gives 3, and None (0) means no bit is set.
 */
using System;

namespace dralaVia.Mobile.Models
{
    [Flags]
    public enum DevicePlatform
    {
        None = 0,
        Android = 1,
        Ios =2,
    }
}
