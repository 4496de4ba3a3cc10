/*
 * A field-only record pairing an image string with a grade type byte.
 */
namespace design
{
    public class tbl_monster_card
    {
        public string image;
        public byte monster_card_grade_type;
    }
}
