using UnityEngine;
using Client;

/// <summary>
/// バフ/デバフの効果時間を表示するアイコンにアタッチして効果時間を減らして表示等の処理を行う
/// </summary>
public class BuffStatusIconHandler : MonoBehaviour
{
    /// <summary> バフ/デバフのアイコン </summary>
    public UISprite icon;
    /// <summary> スキルID </summary>
    public int skillId;
    /// <summary> スキル情報 </summary>
    public design.tbl_skill skillInfo;
}
