/*
 * Checks that PersianCulture renders a Gregorian date as a Persian solar date with the month's
 * name.
 */
using System;
using Galrovel.Common;
using Xunit;

public class PersianCultureTests
{
    [Fact]
    public void ADateIsWrittenInThePersianCalendarWithItsMonthsName()
    {
        Assert.Equal("23 آذر 1405", new DateTime(2026, 12, 14).ToString("dd MMMM yyyy", new PersianCulture("fa-IR", true)));
    }
}
