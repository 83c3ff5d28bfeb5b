/*
 * Extension and static helpers that snap DateTime values to whole-day bounds, month bounds and the
 * start of the current week, and that parse day-first date text. The nullable variants delegate to
 * GetDateCeiling and GetDateFloor, and either keep null or substitute the fixed dates from
 * GetMinDate and GetMaxDate, so both ends of a range filter can be optional. ParseDayMonthYear
 * tries a fixed sequence of exact formats under the invariant culture, and the first one that
 * matches wins.
 */
using System;
using System.Globalization;

namespace MileLio.Commons.Utils
{
    public static class DateTimeUtil
    {
        /// <summary>
        /// Returns the last whole second of the same day with zero milliseconds: a time of 14:30
        /// becomes 23:59:59 of that day. A value inside the final second, such as 23:59:59.5, lies
        /// above this ceiling.
        /// </summary>
        public static DateTime GetDateCeiling(this DateTime datetime)
        {
            // Date drops the time of day, so the three additions below start from midnight and add
            // 86399 seconds in total.
            DateTime date = datetime.Date;

            date = date.AddHours(23);
            date = date.AddMinutes(59);
            date = date.AddSeconds(59);

            return date;
        }

        public static DateTime GetDateFloor(this DateTime datetime)
        {
            return datetime.Date;

        }


        public static DateTime? GetDateCeilingOrNull(this DateTime? datetime)
        {
            if (!datetime.HasValue)
                return null;

            return GetDateCeiling(datetime.Value);
        }

        /// <summary>
        /// A null input returns GetMaxDate unchanged, at midnight, without passing it through
        /// GetDateCeiling.
        /// </summary>
        public static  DateTime GetDateCeilingOrMaxDate(this DateTime? datetime)
        {
            if (!datetime.HasValue)
                return GetMaxDate();

            return GetDateCeiling(datetime.Value);
        }

        public static DateTime GetMinDate()
        {
            return new DateTime(1990, 1, 1);
        }
        public static DateTime GetMaxDate()
        {
            return new DateTime(9999, 1, 1);
        }

        public static DateTime? GetDateFloorOrNull(this DateTime? datetime)
        {
            if (!datetime.HasValue)
                return null;

            return GetDateFloor(datetime.Value);
        }

        /// <summary>
        /// A null input returns GetMinDate, so a missing start covers every value from that date
        /// on.
        /// </summary>
        public static DateTime GetDateFloorOrMinDate(this DateTime? datetime)
        {
            if (!datetime.HasValue)
                return GetMinDate();

            return GetDateFloor(datetime.Value);
        }

        public static DateTime GetStartOfCurrentWeek()
        {
            // DayOfWeek counts from Sunday = 0, so subtracting that many days lands on the latest
            // Sunday. On a Wednesday (3) it goes back three days, and on a Sunday it stays on
            // today.
            int currentDayOfWeek = (int)System.DateTime.Now.DayOfWeek;
            DateTime sunday = System.DateTime.Now.Subtract(TimeSpan.FromDays(currentDayOfWeek));

            // Rebuilding from year, month and day drops the time, which gives midnight local time.
            return new DateTime(sunday.Year, sunday.Month, sunday.Day, 0, 0, 0, 0);
        }

        public static DateTime GetFirstDayOfCurrentMonth()
        {
            var dtHoy = DateTime.Today;
            return new DateTime(dtHoy.Year, dtHoy.Month, 1);
        }

        public static DateTime GetFirstDayOfMonth(int year, int month)
        {
            return new DateTime(year, month, 1);
        }

        public static DateTime GetFirstDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        /// <summary>
        /// Takes the first of the month, moves one month ahead and steps back one day. For month 2
        /// of a leap year, the first of month 3 minus one day gives the 29th. A month outside 1 to
        /// 12 makes the DateTime constructor throw.
        /// </summary>
        public static DateTime GetLastDayOfMonth(int year, int month)
        {
            var dtFirstDayNextMonth = new DateTime(year, month, 1);
            dtFirstDayNextMonth = dtFirstDayNextMonth.AddMonths(1);
            dtFirstDayNextMonth = dtFirstDayNextMonth.AddDays(-1);

            return dtFirstDayNextMonth;
        }

        public static DateTime GetLastDayOfMonth(this DateTime date)
        {
            return GetLastDayOfMonth(date.Year, date.Month);
        }

        /// <summary>
        /// Only the date parts are compared, so any two times on the same calendar day give true.
        /// </summary>
        public static bool IsSameDay(this DateTime dateTime, DateTime compare)
        {
            return GetDateFloor(dateTime).Equals(GetDateFloor(compare));
        }

        /// <summary>
        /// Null or whitespace text returns null instead of throwing.
        /// </summary>
        public static DateTime? ParseDayMonthYear(string text)
        {
            if (text.IsNullOrWhiteSpace())
                return null;

            DateTime dtResult;
            // Single-letter d and M accept one or two digits, so this pattern is tried first and
            // covers most four-digit-year inputs.
            if (DateTime.TryParseExact(text, "d/M/yyyy", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dtResult))
                return dtResult;

            if (DateTime.TryParseExact(text, "dd/MM/yy", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dtResult))
                return dtResult;

            if (DateTime.TryParseExact(text, "dd/MM/yyyy", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dtResult))
                return dtResult;

            if (DateTime.TryParseExact(text, "dd/MM/yyyy H:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dtResult))
                return dtResult;

            if (DateTime.TryParseExact(text, "dd/MM/yy H:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dtResult))
                return dtResult;

            if (DateTime.TryParseExact(text, "dd/M/yyyy H:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dtResult))
                return dtResult;

            // Periods are stripped so designators written with dots reduce to letters before the
            // 12-hour patterns with tt are tried. This happens only after every 24-hour pattern
            // has failed.
            text =text.Replace(".", "");

            if (DateTime.TryParseExact(text, "dd/M/yyyy h:mm:ss tt", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dtResult))
                return dtResult;


            if (DateTime.TryParseExact(text, "dd/MM/yyyy h:mm:ss tt", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dtResult))
                return dtResult;

            if (DateTime.TryParseExact(text, "dd/MM/yy h:mm:ss tt", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dtResult))
                return dtResult;

            // The message reports the text after the periods were removed, not the caller's
            // original string.
            throw new FormatException(StringUtils.FormatString("La fecha {0} debe ser en formato {1}", text, "\"dd/MM/yyyy\""));
        }

    }
}
