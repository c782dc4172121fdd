/*
 * Gives the date seven days before today, at midnight.
 */
using System;

namespace DRARELIA.Utilities
{
    public static class DateTimeHelper
    {
        public static DateTime OneWeekAgo => DateTime.Today.AddDays(-7);
    }
}
