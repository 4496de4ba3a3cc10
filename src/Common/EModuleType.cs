/*
 * Main option module types numbered from 1; MainOpt.Type holds one.
 */
namespace Common
{
    public enum EModuleType
    {
        Attack_Rate = 1, Shield_Block
    }
}
