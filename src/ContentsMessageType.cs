/// <summary>
/// Content message kinds: congratulation event, attendance and attendance reward.
/// </summary>
public enum ContentsMessageType
{
    CongratulationEvent, Attendance, AttendanceReward
}
