/*
 * Account login kinds: GPGS is 0 and Cocos is 1, as declared.
 */
namespace Common
{
    public enum EAccountLoginType
    {
        GPGS, Cocos
    }
}
