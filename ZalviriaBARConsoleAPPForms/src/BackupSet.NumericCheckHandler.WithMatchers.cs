/*
 * Matches schedule entries by comparing their weekday or month-date text with a field's string
 * form, alongside one shared key-press delegate.
 */
using System;
using System.Windows.Forms;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class BackupSet : FormBase
    {

        private static KeyPressEventHandler NumericCheckHandler = new KeyPressEventHandler(NumericCheck);
        private sealed 	class WeekDayMatcher {
        	public DayOfWeek day;
        	public WeekDayMatcher() {
        	}
        	/// <summary>
        	/// Compares enum names as text, so DayOfWeek.Monday matches only "Monday".
        	/// </summary>
        	public bool Matches( Zalviria.BAR.Common.Entities.ESchedule t ) => t.WeekDay == day.ToString();
        }
        private sealed class MonthDateMatcher {
        	public int date;
        	public MonthDateMatcher() {
        	}
        	/// <summary>
        	/// Date 5 becomes "5", so a stored "05" won't match.
        	/// </summary>
        	public bool Matches( Zalviria.BAR.Common.Entities.ESchedule t ) => t.MonthDate == date.ToString();
        }
    }
}
