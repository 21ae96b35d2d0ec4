/*
 * Converts dates to day counts from 30 December 1899, whole or fractional, and to yyyy-MM-dd text.
 */
using System;

namespace Dravora.JsonServices.Infrastructure.ExtensionMethods
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Day zero: noon on 1 January 1900 gives 2.5, and ToDelphiDate floors, so -0.75 becomes
        /// -1, not 0.
        /// </summary>
        static readonly DateTime zeroDate = new DateTime(1899, 12, 30);

        public static double ToDelphiDateTime(this DateTime dateTime)
        {
            return (dateTime - zeroDate).TotalDays;
        }

        public static int ToDelphiDate(this DateTime dateTime)
        {
            return Convert.ToInt32(Math.Floor(dateTime.ToDelphiDateTime()));
        }

        public static string ToJsonDate(this DateTime when)
        {
            return when.ToString("yyyy-MM-dd");
        }
    }
}
