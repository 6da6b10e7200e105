/*
 * Computes week-start dates: each week starts on Monday at midnight, found by stepping back from a
 * date by its Monday-based weekday number.
 */
using System;
using UnityEngine;

public static class DateHelper
{
    public static DateTime GetCurrentWeek()
    {
        return GetWeekFromDateTime(DateTime.UtcNow);
    }

    public static DateTime GetLastWeek()
    {
        DateTime currentWeek = GetCurrentWeek();
        return currentWeek.AddDays(-7);
    }

    public static DateTime GetWeekFromDateTime(DateTime dateTime)
    {
        // Monday is 1 and Sunday is 7, so a Wednesday steps back 2 days and a Sunday steps back 6,
        // and both land on Monday.
        int dayOfWeek = DayOfWeekAsInt(dateTime);

        DateTime startOfWeek = dateTime.AddDays(-dayOfWeek + 1);

        return ResetTime(startOfWeek);
    }

    public static DateTime ResetTime(DateTime dateTime)
    {
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
    }

    public static int DayOfWeekAsInt(DateTime dateTime)
    {
        int dayOfWeek = (int) dateTime.DayOfWeek;

        if (dayOfWeek == 0)
        {
            dayOfWeek = 7;
        }

        return dayOfWeek;
    }
}
