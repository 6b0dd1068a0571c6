using UnityEngine;

/// <summary>
/// Picks a date as its day of month, month (1-12) and year.
/// </summary>
public class DatePicker : MonoBehaviour
{
    public int date, month, year;
}
