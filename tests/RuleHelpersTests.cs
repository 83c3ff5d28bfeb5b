/*
 * Tests for the rule helper functions: SQL LIKE matching, number parsing with a comma as the
 * decimal point, the numeric check, the per-culture list of promotion functions, and the weekend,
 * day-of-week and month results of DateFunctions.
 */
using System;
using Brilania.PromocionesCommons;
using RuleFunctions;
using Xunit;

namespace MileLio.Tests
{
    public class ReglasUtilTests
    {
        /// <summary>
        /// "%" matches any run of characters and "_" matches exactly one, against the whole input,
        /// so "CAM_" fails on "CAMISA". "AxB" against "A.B" shows a regex dot in the pattern is
        /// matched literally.
        /// </summary>
        [Theory]
        [InlineData("CAMISA ROJA", "CAMISA%", true)]
        [InlineData("CAMISA ROJA", "%ROJA", true)]
        [InlineData("CAMISA", "CAMIS_", true)]
        [InlineData("CAMISA", "CAM_", false)]
        [InlineData("CAMISA", "PANT%", false)]
        [InlineData("A.B", "A_B", true)]
        [InlineData("AxB", "A.B", false)]
        public void IsSqlLikeMatch_TranslatesWildcardsAndEscapesRegex(string input, string pattern, bool expected)
        {
            Assert.Equal(expected, ReglasUtil.IsSqlLikeMatch(input, pattern));
        }

        [Fact]
        public void ToNumber_ReadsCommaAsDecimalPointAndRejectsNull()
        {
            // ToNumber throws on null or unparseable text, while ToNumberOrNull returns null for
            // text it cannot read. " -7,25 " shows that surrounding spaces are accepted along with
            // the comma and the sign.
            Assert.Equal(12.5m, ReglasUtil.ToNumber("12,5"));
            Assert.Equal(3m, ReglasUtil.ToNumber(3));
            Assert.Throws<ArgumentNullException>(() => ReglasUtil.ToNumber(null));
            Assert.Throws<FormatException>(() => ReglasUtil.ToNumber("abc"));
            Assert.Null(ReglasUtil.ToNumberOrNull("abc"));
            Assert.Equal(-7.25m, ReglasUtil.ToNumberOrNull(" -7,25 "));
        }

        [Fact]
        public void IsNumeric_AcceptsNumbersAndRejectsText()
        {
            Assert.True(ReglasUtil.IsNumeric(10));
            // A null input counts as numeric here.
            Assert.True(ReglasUtil.IsNumeric(null));
            Assert.False(ReglasUtil.IsNumeric("diez"));
        }

        [Fact]
        public void GetPromocionesFunciones_GivesSameCodesInBothLanguagesAndNoneForOthers()
        {
            // A null culture and en-US must give the same function codes in the same order; fr-FR
            // gives an empty list.
            var es = ReglasUtil.GetPromocionesFunciones(null);
            var en = ReglasUtil.GetPromocionesFunciones(new System.Globalization.CultureInfo("en-US"));
            Assert.Equal(es.ConvertAll(f => f.Codigo), en.ConvertAll(f => f.Codigo));
            Assert.Empty(ReglasUtil.GetPromocionesFunciones(new System.Globalization.CultureInfo("fr-FR")));
        }
    }

    public class DateFunctionsTests
    {
        private readonly DateFunctions f = new DateFunctions();

        [Fact]
        public void WeekendAndWeekDay()
        {
            Assert.True(f.IsWeekend(new DateTime(2026, 12, 12)));   // Saturday
            Assert.True(f.IsWeekend(new DateTime(2026, 12, 13)));   // Sunday
            Assert.False(f.IsWeekend(new DateTime(2026, 12, 14)));  // Monday
            Assert.True(f.IsWeekDay(new DateTime(2026, 12, 18)));   // Friday
        }

        [Fact]
        public void DayOfWeekAndMonth_AreOneBasedAndZeroForUnsetDate()
        {
            // Days count from 1 on Sunday to 7 on Saturday. DateTime.MinValue stands for an unset
            // date and gives 0 for both day and month.
            Assert.Equal(1, f.GetDayOfWeek(new DateTime(2026, 12, 13)));   // Sunday
            Assert.Equal(7, f.GetDayOfWeek(new DateTime(2026, 12, 12)));   // Saturday
            Assert.Equal(0, f.GetDayOfWeek(DateTime.MinValue));
            Assert.Equal(12, f.GetMonth(new DateTime(2026, 12, 13)));
            Assert.Equal(0, f.GetMonth(DateTime.MinValue));
        }
    }
}
