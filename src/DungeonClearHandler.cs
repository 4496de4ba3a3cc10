using UnityEngine;

// 던전, 죽은 자들의 성 클리어 화면 처리
public class DungeonClearHandler : MonoBehaviour {
    public TweenScale tweenScaleBG;         // 어두운 배경 커졌다 없어졌다 처리.
    public TweenScale tweenScaleIcon;       // Clear된 아이콘 커졌다 작아지는 처리
    public TweenAlpha tweenAlphaIcon;       // Clear된 아이콘 서서히 투명하게 되는 처리
    public TweenFillAmount tweenFillBar;    // 그래프 처리.
    public TweenFillAmount tweenFillText;   // 그래프 뒤에 수치 처리.
	
	public UISprite clearRank;				// 캐릭터 레벨과 레벨 몬스터의 레벨에 따른 던전 클리어 등급
	public UISprite clearRankHp;			// 남은 체력에 따른 던전 클리어 등급
	public UISprite clearRankTime;			// 소요 시간에 따른 던전 클리어 등급
	
	public GameObject firstClearTitle;
	
	public GameObject runeObj;				// 룬 텍스쳐, 룬 개수를 위해 별도의 GameObject처리
	public UITexture  runeTexture;			// 획득한 재료 텍스쳐
	public UILabel    runeCountLabel;		// 획득한 재료 개수 라벨
	
	public GameObject soulObj;				// 솔 텍스쳐, 솔 수치
	public UITexture soulTexture;
	public UILabel soulCountLabel;
	
	public AudioSource sourceClear;			// 사운드 재생을 위해.
	private AudioClip  clipClear;
	
	/// <summary>
	/// Ordered lowest to highest, so a rank value of 1 maps to D and 5 maps to S; ranks must stay
	/// within 1..5 or the lookup falls outside the array.
	/// </summary>
	private string[] clearRankIcon = new string[] { "Clear_Rank_Icon_D", "Clear_Rank_Icon_C", "Clear_Rank_Icon_B", "Clear_Rank_Icon_A", "Clear_Rank_Icon_S" };
	
	public void Init()
	{
		// Init must run before Play, otherwise the clip assigned to the audio source is null.
		clipClear = Resource.Data.Load("Sound/UI Skill Level up 2") as AudioClip;
	}
	
	// 뒤에 연출 -> EventDelegate.Callback 같음.
	public void Play( EventDelegate.Callback onFinish )
	{
		// 클리어 등급
		clearRank.spriteName = clearRankIcon[(int)Singleton<UserInfo>.Instance.LiveChar.ClearRank - 1];
		
		// 체력 등급
		clearRankHp.spriteName = clearRankIcon[(int)Singleton<UserInfo>.Instance.LiveChar.ClearHPRank - 1];
		
		// 시간 등급
		clearRankTime.spriteName = clearRankIcon[(int)Singleton<UserInfo>.Instance.LiveChar.ClearTimeRank - 1];
		
		
		uint runeTotalCount = 0;
		uint soul = 0;
		string soulName = string.Empty;
		
		for( int i = 0; i < Singleton<UserInfo>.Instance.LiveDungeon.QuestClearReward.ItemList.Count; ++i )
		{
			Client.Structure.RewardItemInfoBase reward = Singleton<UserInfo>.Instance.LiveDungeon.QuestClearReward.ItemList[i];
			
			if( reward.ObjectType == Common.EObjectType.Rune )
			{
				runeTotalCount += reward.Count;
			}
			
			// Checked separately from the rune test, so one reward could add to both totals; the
			// name shown comes from the last matching entry.
			if( reward.ID == Util.GetCommonValue( Common.ECommonValue.Soul_Fragment_Item_ID ) )
			{
				soulName = reward.ItemName;
				soul += reward.Count;
			}
		}
		
		if( runeTotalCount == 0 )
		{
			runeObj.SetActive( false );
			// The first-clear title only appears together with the rune reward.
			firstClearTitle.SetActive( false );
		}
		else
		{
			runeObj.SetActive( true );
			Util.SetUITexture( runeTexture, 2 );
			Util.SetIconSize( runeTexture, 55.0f );
			runeCountLabel.text = string.Format( Util.GetString( "1153" ), runeTotalCount );
		}
		
		if( soul == 0 )
		{
			soulObj.SetActive( false );
		}
		else
		{
			soulObj.SetActive( true );
			Util.SetUITexture( soulTexture, (uint)Util.GetCommonValue( Common.ECommonValue.Soul_Fragment_Item_ID ) );
			Util.SetIconSize( soulTexture, 55.0f );
			// For example, two entries of 2 and 3 give "name x 5".
			soulCountLabel.text = soulName + " x " + soul.ToString();
		}
		
		gameObject.SetActive( true );
		
		// The callback fires when the text fill finishes, not the bar fill.
		tweenFillText.SetOnFinished( onFinish ); // 각각의 인자로 보낸 함수가 돎.
		
		// 사운드
		sourceClear.clip = clipClear;
		sourceClear.Play();
	}
}
