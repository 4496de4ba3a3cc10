// A sub option; Value is in millionths (15000000 = 15).
namespace Client.Structure
{
    public class SubOpt
    {
        public Common.EOptionType Type;
        public uint Value;
    }
}
