using System;

namespace DRARELIA.Utilities
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// Despite the name, this is seven days before today, not one.
        /// </summary>
        public static DateTime Yesterday => DateTime.Today.AddDays(-7);
    }
}
