// Bit flags: an effect plays only when all its bits are set in FxManager's flag.
[System.Flags]
public enum FxType
{
    CameraShake = 1,
    BloodSpray = 2
}
