using UnityEngine;

/// <summary>
/// The year, month and day picker items; the chosen date is shared by all of them.
/// </summary>
public class DateControl : MonoBehaviour
{
    public static int year = System.DateTime.Today.Year;
    public static int month = System.DateTime.Today.Month;
    public static int day = System.DateTime.Today.Day;

    /// <summary>
    /// The chosen date as "year-month-day", e.g. "2015-6-1".
    /// </summary>
    public static string GetDateInfo()
    {
        return year + "-" + month + "-" + day;
    }
}
