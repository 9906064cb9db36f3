using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zallavia.Utility.Date;

public class DateTests
{
    [Fact]
    public void SolarAndGregorianDatesConvertBothWays()
    {
        Assert.Equal("1403/01/01", DateConvert.DateToSolar(new DateTime(2024, 3, 20)));
        Assert.Equal(new DateTime(2025, 3, 20), DateConvert.SolarToDate("1403/12/30"));
        Assert.Equal(new DateTime(1979, 2, 11), DateConvert.SolarToDate(DateConvert.DateToSolar(new DateTime(1979, 2, 11))));
        Assert.Equal("2024/03/11", Date.GetDateString(new DateTime(2024, 3, 11), DateType.Miladi));
        Assert.Equal("1445/09/02", Date.GetDateString(new DateTime(2024, 3, 11), DateType.Hijri));
        Assert.Equal(DateType.Shamsi, DateType.Shmasi);
        Assert.Equal("Friday", DateConvert.EnglishDayText[(int)DayOfWeek.Friday]);
        Assert.Equal("دی", DateConvert.ShmasiMonthText[9]);
    }

    [Fact]
    public void MultiTypePanelStepsDaysInTheShownCalendarAndCanBeRefused()
    {
        var panel = new MultiTypeDatePanel();
        panel.Date = new DateTime(2024, 3, 20);
        panel.DateType = DateType.Shmasi;
        Assert.Equal("1403/01/01", panel.DateString);
        panel.NextDayStep = 7;
        int changed = 0;
        panel.OnDateChanged += delegate { changed++; };

        var shamsi = (ShamsiDatePanel)typeof(MultiTypeDatePanel).GetField("shamsi", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
        Button next = null, prev = null;
        foreach (Control c in shamsi.Controls)
            if (c.Text == ">") next = (Button)c; else if (c.Text == "<") prev = (Button)c;
        next.PerformClick();
        Assert.Equal(new DateTime(2024, 3, 27), panel.Date);
        Assert.Equal("1403/01/08", panel.DateString);
        Assert.Equal(1, changed);

        panel.OnDateChanging += (s, e) => e.Cancel = true;
        prev.PerformClick();
        Assert.Equal(new DateTime(2024, 3, 27), panel.Date);
        Assert.Equal(1, changed);

        // The other calendars show the date stepped to.
        panel.DateType = DateType.Miladi;
        Assert.Equal(new DateTime(2024, 3, 27), panel.Date);
        Assert.Equal("2024/03/27", panel.DateString);
    }

    [Fact]
    public void DateInputIgnoresTypingWhileUnregisteredAndReadsATwoDigitYearBehindTheLicence()
    {
        var input = new ShamsiDateInput();
        input.Date = new DateTime(2024, 3, 20);
        // The steps are kept before the pop-up is first made.
        Assert.Equal(1, input.NextDayStep);
        input.PrevDayStep = 7;
        Assert.Equal(7, input.PrevDayStep);
        var text = (TextBox)input.Controls[0];
        MethodInfo leave = typeof(ShamsiDateInput).GetMethod("text_Leave", BindingFlags.NonPublic | BindingFlags.Instance);

        text.Text = "03/05/12";
        leave.Invoke(input, new object[] { text, EventArgs.Empty });
        Assert.Equal(new DateTime(2024, 3, 20), input.Date);

        Licence.Behind(() =>
        {
            leave.Invoke(input, new object[] { text, EventArgs.Empty });
            Assert.Equal(DateConvert.SolarToDate("1403/05/12"), input.Date);
            text.Text = "20";
            leave.Invoke(input, new object[] { text, EventArgs.Empty });
            Assert.Equal("1403/05/20", input.SolarDate);

            typeof(ShamsiDateInput).GetMethod("text_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(input, new object[] { text, EventArgs.Empty });
            var popUp = (DateForm)typeof(ShamsiDateInput).GetField("f", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(input);
            Assert.Equal(7, popUp.PrevDayStep);
            popUp.Close();
        });
    }
}
