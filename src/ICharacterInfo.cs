// What a status bar reads from a character: current HP and its share of max HP.
public interface ICharacterInfo
{
	int GetHP();
	float GetHPRate();
}
