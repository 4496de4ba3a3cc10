/*
 * Tutorial progress states: None is 0, Progress 1 and Finish 2.
 */
namespace Common
{
    public enum ETutorialState
    {
        None, Progress, Finish
    }
}
