using UnityEngine;

/// <summary>
/// 必殺技・スキル・Dスキルを配置するボタンの子要素にアタッチするスクリプト
/// 各ボタンの挙動の管理など
/// </summary>
public class BattleActionBtnHandler : MonoBehaviour
{
    /// <summary> ボタンのアニメーション </summary>
    public Animation btnAnimation;
    /// <summary> アニメーション名参照用の定形文字列 </summary>
    public string animNameHead;
    /// <summary> 入力管理のイベントトリガ </summary>
    public UIEventTrigger eventTrigger;
    /// <summary> エフェクト参照用 </summary>
    public GameObject effect;
    /// <summary> タイミングエフェクト用 </summary>
    public GameObject timingEffect;
    public Animation timingAnimation;

    /// <summary>
    /// エフェクトのプロパティ
    /// </summary>
    public GameObject Effect
    {
        get { return effect; }
    }

    /// <summary>
    /// アニメーションを再生する
    /// </summary>
    /// <param name="name">アニメーション名</param>
    public void AnimPlay(string name)
    {
        // The clip name is animNameHead followed by name, so head "Btn_" with name "Loop" plays
        // "Btn_Loop". The same prefix rule applies to every method here.
        string animName = animNameHead + name;
        btnAnimation.Play(animName);
    }

    /// <summary>
    /// アニメーションがプレイ中か判定する
    /// </summary>
    public bool IsAnimPlaying()
    {
        return btnAnimation.isPlaying;
    }

    /// <summary>
    /// アニメーションのクリップの WrapMode を切り替える
    /// ワンショットアニメーションからループに切り替える用途を想定している。
    /// </summary>
    public void SetWrapMode(string name, WrapMode mode)
    {
        string animName = animNameHead + name;
        // The Animation indexer returns null for an unknown clip name, so a name without a
        // matching clip throws here.
        btnAnimation[animName].wrapMode = mode;
    }

    /// <summary>
    /// アニメーションのクリップのスピードを変更する
    /// </summary>
    public void SetAnimSpeed(string name, float speed)
    {
        string animName = animNameHead + name;
        // Speed is set on the clip state, so it stays in effect for later plays of that clip.
        btnAnimation[animName].speed = speed;
    }

    /// <summary>
    /// OnPress時のコールバック関数を登録する
    /// </summary>
    public void SetOnPressEventCallBack(EventDelegate.Callback onPress)
    {
        // EventDelegate.Set replaces the whole onPress list, so only the last registered callback
        // runs.
        EventDelegate.Set(eventTrigger.onPress, onPress);
    }


    /// <summary>
    /// タイミングエフェクトの表示/非表示設定
    /// </summary>
    public void SetVisibleTimingEffect(bool visible)
    {
        // The object is activated before Play because an Animation on an inactive GameObject does
        // not play.
        timingEffect.SetActive(visible);
        if (visible)
        {
            // 表示するときはアニメーションもリセットしておく
            timingAnimation.Play();
        }

    }
}
