/*
 * Converts dates to a fractional or whole count of days since zeroDate, and formats a date as
 * yyyy-MM-dd.
 */
using System;

namespace Dravora.eDental.Infrastructure.ExtensionMethods
{
    public static class DateTimeExtensions
    {
        private static readonly DateTime zeroDate = new DateTime(1899, 12, 30);

        public static double ToDelphiDateTime(this DateTime dateTime)
        {
            // Whole days plus a fraction for the time of day: noon one day after zeroDate gives
            // 1.5.
            return (dateTime - zeroDate).TotalDays;
        }

        public static int ToDelphiDate(this DateTime dateTime)
        {
            // Floor rather than truncation, so -0.25 becomes -1, not 0.
            return Convert.ToInt32(Math.Floor(dateTime.ToDelphiDateTime()));
        }
        
        public static string ToEDentalDate(this DateTime date)
        {
            return date.ToString("yyyy-MM-dd");
        }
    }
}
