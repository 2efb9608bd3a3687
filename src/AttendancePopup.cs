/*
 * On each enable, stores today as a whole day count since DateTime's zero point and grants one
 * diamond.
 */
using UnityEngine;

public class AttendancePopup : UIScreen
{
    private void OnEnable()
    {
        System.DateTime dateTime = System.DateTime.Today;

        int today = (int)(dateTime.Ticks / System.TimeSpan.TicksPerDay);
        PlayerInfo.Instance.attendanceDay = today;

        PlayerInfo.Instance.Diamond++;
    }
}
