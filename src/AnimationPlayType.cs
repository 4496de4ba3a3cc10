/// <summary>
/// Four ways to start an animation, numbered 0 to 3 in declaration order.
/// </summary>
public enum AnimationPlayType
{
    Play, Blend, CrossFade, Queued
}
