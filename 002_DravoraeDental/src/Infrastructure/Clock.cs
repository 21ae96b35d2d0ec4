using System;

namespace Dravora.eDental.Infrastructure
{
    /// <summary>
    /// The current time, local and UTC.
    /// </summary>
    public static class Clock
    {
        public static DateTime Now => DateTime.Now;
        public static DateTime UtcNow => DateTime.UtcNow;
    }
}
