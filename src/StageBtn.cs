/*
 * Drives one stage button on the map. The dungeon number comes from the GameObject's name, Start
 * writes it into the Label_StageNum child, and CanEnter records whether the stage is open and
 * picks an enabled or disabled icon for its type.
 */
using UnityEngine;


public class StageBtn : MonoBehaviour {

	public enum DUNGEONTYPE
	{
        START,
		NORMAL,
		BOSS,
		BIGBOSS
	}
	
	public DUNGEONTYPE type;
	public uint DungeonNum;
	private UILabel m_StageNum;

    public bool isOpen = false;

	void Awake() 
	{
        int i;
        // A name of "12" gives DungeonNum 12; a name that does not parse gives 0.
        if ( int.TryParse(name, out i) )
        {
            DungeonNum = (uint)i;
        }
        else
        {
            DungeonNum = 0;
        }
    }
	
	void Start()
	{
        m_StageNum = ObjectUtil.FindChildObject(gameObject, "Label_StageNum").GetComponent<UILabel>();

        // Number 0 shows "Start" instead of a number.
        if(DungeonNum == 0)
        {
            m_StageNum.text = "Start";
        }
        else
        {
            m_StageNum.text = DungeonNum.ToString();
        }
	}

    public void CanEnter(bool b)
    {
        isOpen = b;

        UISprite icon = Find.FindChildComponentSprite(gameObject, "Sprite_StageIcon");
        // isOpen has already been set by this point, even when the icon is missing.
        if( null == icon ) { return; }

        if(b)
        {
            // START has no case here, so its sprite is left unchanged while MakePixelPerfect still
            // runs.
            switch(type)
            {
        	    case DUNGEONTYPE.NORMAL:
        	        icon.spriteName = "map_icon_dungeon";
                    break;
        	    case DUNGEONTYPE.BOSS:
        	        icon.spriteName = "map_icon_boss";
                    break;
        	    case DUNGEONTYPE.BIGBOSS:
        	        icon.spriteName = "map_icon_bigboss";
                    break; 
        	}
        }
        else
        {
            switch(type)
            {
        	    case DUNGEONTYPE.NORMAL:
        	        icon.spriteName = "map_icon_dungeon_dis";
                    break;
        	    case DUNGEONTYPE.BOSS:
        	        icon.spriteName = "map_icon_boss_dis";
                    break;
        	    case DUNGEONTYPE.BIGBOSS:
        	        icon.spriteName = "map_icon_bigboss_dis";
                    break; 
        	}
        }

        icon.MakePixelPerfect();
    }
}
