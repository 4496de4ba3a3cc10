using Client.Structure;
using UnityEngine;

// One equipped-skill slot of the character status panel: icon, name and level, or empty.
public class StatusSkillInfoHandler : MonoBehaviour
{
	public GameObject infoRoot;
	public UISprite skillIcon;
	public UILabel skillName;
	public UILabel skillLevel;

	public void SetEmpty()
	{
		infoRoot.SetActive(false);
	}

	public void Init(UserSkillInfo info)
	{
		infoRoot.SetActive(true);
		skillIcon.spriteName = info.TblData.icon;
		skillName.text = info.SkillName;
		skillLevel.text = info.TblData.level.ToString();
	}
}
