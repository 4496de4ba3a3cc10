/// <summary>
/// Monster facing: Front is 0 and Back is 1, in declared order.
/// </summary>
public enum MonsterRotationStatus
{
    Front, Back
}
