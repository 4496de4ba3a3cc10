/*
 * A main option of an equipment item: module type and signed value.
 */
namespace Client.Structure
{
    public class MainOpt
    {
        public Common.EModuleType Type;
        public int Value;
    }
}
