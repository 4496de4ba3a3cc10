/*
 * Init loads three ending textures, press and release change the position tween's speed, and
 * closing hides this object and then has the town message UI, if present, check event messages.
 */
using UnityEngine;
using Client.Enum;

public class EndingScrollHandler : MonoBehaviour 
{
    public UITexture tex1;
    public UITexture tex2;
    public UITexture tex3;
    public TweenPosition tweenPos;
    public GameObject closeBtn;
    public GameObject bg;

    public void Init()
    {
        Util.SetUITexture(tex1, TextureType.Ending, "end1");
        Util.SetUITexture(tex2, TextureType.Ending, "end2");
        Util.SetUITexture(tex3, TextureType.Ending, "end3");
    }

    public void OnPressScroll()
    {
        // Five seconds is a tenth of the release duration, so the scroll moves ten times faster
        // while held.
        tweenPos.duration = 5.0f;
    }

    public void OnReleaseScroll()
    {
        tweenPos.duration = 50.0f;
    }

    public void OnClickCloseBtn()
    {
        gameObject.SetActive(false);

        // The check skips CheckEventMessage when no town message root exists.
        if (Singleton<UIManager>.Instance.GetUIRoot(UIType.TownMessageHandler) != null)
        {
            Singleton<UIManager>.Instance.GetUIRoot<TownMessageHandler>(UIType.TownMessageHandler).CheckEventMessage();
        }
    }
}
