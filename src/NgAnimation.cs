using UnityEngine;

public class NgAnimation {
	// 지정된 노드의 인덱스에 지정 애니메이션을 삽입한다.
	public static AnimationClip SetAnimation( Animation tarAnimation, int tarIndex, AnimationClip srcClip )
	{
		int i = 0;
		// Holds the clips after tarIndex; e.g. 5 clips, tarIndex 2 gives length 4, slots 0-1 used.
		AnimationClip[] temp = new AnimationClip[tarAnimation.GetClipCount() - tarIndex + 1];
		foreach( AnimationState aniItem in tarAnimation ) // animation state 에서는 string과 clip이 있다.
		{
			if( tarIndex == i ) // 기존에 등록된 위치에 같은게 있는지 확인
			{
				tarAnimation.RemoveClip(aniItem.clip);
			}
			if( tarIndex < i )
			{
				temp[i-tarIndex-1] = aniItem.clip;
				tarAnimation.RemoveClip(aniItem.clip);	// 삽입하려는 인덱스에서 하나씩 떨어진곳 부터
			}
			i++;
		}
		// Re-adding the saved clips after srcClip puts srcClip at tarIndex.
		tarAnimation.AddClip(srcClip, srcClip.name);
		for( int j=0;j<temp.Length;j++)
		{
			if( temp[j] != null )
				tarAnimation.AddClip(temp[j], temp[j].name);
		}
		return srcClip;
	}
	
	public static AnimationState GetAnimationByIndex( Animation anim, int nIndex )
	{
		int i = 0;
		foreach( AnimationState aniItem in anim )
		{
			if( i == nIndex )
			{
				return aniItem;
			}
			i++;
		}
		// Out-of-range or negative index yields null.
		return null;
	}
}
