// Stand-in for XamForms.Controls, which no registry serves: a plain Calendar view with the properties the
// pages set; a tapped day within MinDate and MaxDate sets SelectedDate and raises DateClicked.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }
    }

    public class SpecialDate
    {
        public SpecialDate(DateTime date) => Date = date;

        public DateTime Date { get; set; }
        public Color BackgroundColor { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public bool Selectable { get; set; }
    }

    public class Calendar : ContentView
    {
        public DateTime StartDate { get; set; }
        public DateTime? MinDate { get; set; }
        public DateTime? MaxDate { get; set; }
        public DateTime? SelectedDate { get; set; }
        public DayOfWeek StartDay { get; set; }
        public ICollection<SpecialDate> SpecialDates { get; set; }
        public bool MultiSelectDates { get; set; }
        public bool DisableAllDates { get; set; }
        public bool WeekdaysShow { get; set; }
        public bool ShowNumberOfWeek { get; set; }
        public int ShowNumOfMonths { get; set; }
        public bool EnableTitleMonthYearView { get; set; }
        public Color WeekdaysTextColor { get; set; }
        public Color SelectedBorderColor { get; set; }
        public Color SelectedTextColor { get; set; }

        public event EventHandler<DateTimeEventArgs> DateClicked;

        public void TapDate(DateTime date)
        {
            // Days before MinDate or after MaxDate are disabled and take no tap.
            if (date.Date < MinDate?.Date || date.Date > MaxDate?.Date)
                return;
            SelectedDate = date;
            DateClicked?.Invoke(this, new DateTimeEventArgs { DateTime = date });
        }
    }
}

namespace XamForms.Controls.Droid
{
    public static class Calendar
    {
        public static void Init()
        {
        }
    }
}
