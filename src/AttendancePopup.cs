using UnityEngine;

public class AttendancePopup : UIScreen
{
    private void OnEnable()
    {
        System.DateTime dateTime = System.DateTime.Today;

        int today = dateTime.Year * 365 + dateTime.DayOfYear;
        PlayerInfo.Instance.attendanceDay = today;

        PlayerInfo.Instance.Diamond++;
    }
}
