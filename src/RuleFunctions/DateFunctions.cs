/*
 * Returns the local clock's date and time, parses text into dates, tests for weekends, and gives
 * day-of-week and month numbers, treating DateTime.MinValue as 0.
 */
using System;

namespace RuleFunctions
{
    public class DateFunctions
    {
        public DateTime Today ()
        {
            return DateTime.Today;
        }

        public DateTime Now ()
        {
            return DateTime.Now;
        }

        public DateTime ToDate (string txt)
        {
            // DateTime.Parse uses the current culture; format errors are rethrown, while a null
            // string raises ArgumentNullException, which is not caught here.
            try
            {
                return DateTime.Parse(txt);
            }
            catch(FormatException e)
            {
                throw e;
            }
        }

        public bool IsWeekend (DateTime dt)
        {
            if((dt.DayOfWeek == DayOfWeek.Saturday) || (dt.DayOfWeek == DayOfWeek.Sunday))
            {
                return true;
            }
            return false;
        }

        public bool IsWeekDay (DateTime d)
        {
            return !IsWeekend(d);
        }

        public int GetDayOfWeek (DateTime d)
        {
            if (d == DateTime.MinValue)
            {
                return 0;
            }
            // DayOfWeek counts Sunday as 0, so this yields 1 for Sunday through 7 for Saturday; a
            // Wednesday (3) gives 4.
            return 1 + ((int)d.DayOfWeek);
        }

        public int GetMonth (DateTime d)
        {
            if (d == DateTime.MinValue)
            {
                return 0;
            }
            return d.Month;
        }

    }
}
