/*
 * Text kinds; sub option names use OptionType through Util.GetTextTypeString.
 */
namespace Client.Enum
{
    public enum TextType
    {
        ModuleType, OptionType
    }
}
