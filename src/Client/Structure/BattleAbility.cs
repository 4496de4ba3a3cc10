// The player's battle stats; ReduceDamage is a fraction (0.1 = 10%).
namespace Client.Structure
{
    public class BattleAbility
    {
        public int MaxHP;
        public int Attack;
        public int Defense;
        public float AttackSpeed;
        public int Vamper;
        public int Heal;
        public float ReduceDamage;
    }
}
