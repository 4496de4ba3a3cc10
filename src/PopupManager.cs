/**
* @filename	: PopupManager.cs
*
* @brief	: Popup을 관리하는 Manager이며 
* 			  Popup 종류에 따라서 OpenPopup함수나, OpenIconPopup 함수로 호출하면 된다.
*
* @date		: 2013 - 3 - 20
*/

using UnityEngine;
using System.Collections.Generic;

using Common;
using Client.Enum;
using Client.Structure;

// Popup List
// 1. NormalPopup
public class PopupManager : Singleton<PopupManager>
{
    /// <summary>
    /// Pending popups in the order they were opened. Entries tied to a scene are skipped, not
    /// dropped, until that scene is current.
    /// </summary>
    List<PopupData> popContainer = new List<PopupData>();
    Dictionary<PopupType, string> resourceDict = new Dictionary<PopupType, string>();

    /// <summary>
    /// The popup on screen now. Null means none is showing, and PopupCheck will build the next one
    /// from the queue.
    /// </summary>
    public PopupData CurPopupInfo { get; set; }

    #region MonoBehaviour Function
    void Awake()
    {
        // The manager and its queue survive scene loads. OnChangeCompleteScene clears the current
        // entry after a load.
        DontDestroyOnLoad(this);
        popContainer.Clear();
        CurPopupInfo = null;
        resourceDict.Clear();
    }
    #endregion

    #region Popup Checker
    /// <summary>
    /// 현재 Popup이 있는지 검사하고, 없으면 큐에 대기중인 Popup을 실행한다.
    /// </summary>
    public void PopupCheck()
    {        
        Util.Log("PopupCheck");
        // If no popup is showing, build the next one. If the current popup's object exists but is
        // inactive, show it again instead of building a new one. If it is shown, the queued popups
        // wait for ClosePopup. If it has no object, or a destroyed one (Unity compares it equal to
        // null), the current entry is let go and the next queued popup is built.
        if (null == CurPopupInfo)
        {
            MakePopupObject();
            return;
        }

        if (null != CurPopupInfo.Obj && CurPopupInfo.Obj.activeSelf == false)
        {
            Util.Log("ReActive Prev Popup.");
            CurPopupInfo.Obj.SetActive(true);
            Singleton<InputManager>.Instance.Refresh();
        }
        else if (null == CurPopupInfo.Obj)
        {
            CurPopupInfo = null;
            MakePopupObject();
        }

        Util.Log("Has CurPopup!!");
    }
    #endregion

    #region Open Popup
    /// <summary>
    /// 기본형 Popup 함수
    /// </summary>
    /// <param name="msg">표시할 메시지</param>
    /// <param name="type">팝업 시트 종류</param>
    /// <param name="okDel">확인 버튼의 콜백 함수 ( 바인딩하려는 위젯에 Delegate 함수만을 설정하면 된다. )</param>
    /// <param name="cancelDel">취소 버튼의 콜백 함수 ( 바인딩하려는 위젯에 Delegate 함수만을 설정하면 된다. )</param>                   
    public void OpenPopup(string msg, PopupType type, VoidDelegate okDel = null, VoidDelegate cancelDel = null)
    {
        PopupData data = new PopupData();

        data.Msg = msg;
        data.Type = type;
        data.OkBtnDel = okDel;
        data.CancelBtnDel = cancelDel;

        // Queued at the back. PopupCheck decides what is shown now.
        popContainer.Add(data);
        PopupCheck();
    }

    /// <summary>
    /// 단순 메시지 팝업과 버튼 두개를 가지고 있는 2버튼 팝업에서 사용되는 Open 함수
    /// </summary>
    /// <param name="msg">표시할 메시지</param>
    /// <param name="type">팝업 시트 종류</param>
    /// <param name="atlas">아이콘을 보여줄때 표시할 아틀라스</param>
    /// <param name="iconName">보여줄 아이콘의 이름</param>
    /// <param name="okDel">확인 버튼의 콜백 함수 ( 바인딩하려는 위젯에 Delegate 함수만을 설정하면 된다. )</param>
    /// <param name="cancelDel">취소 버튼의 콜백 함수 ( 바인딩하려는 위젯에 Delegate 함수만을 설정하면 된다. )</param>                   
	public void OpenIconPopup(string msg, PopupType type, UIAtlas atlas, string iconName, 
						VoidDelegate okDel = null, VoidDelegate cancelDel = null, string sceneName = null )
	{
		PopupData data = new PopupData();

		data.Msg = msg;
        data.UseImage = true;
		data.Atlas = atlas;
		data.IconName = iconName;

		data.Type = type;
		data.OkBtnDel = okDel;
		data.CancelBtnDel = cancelDel;
		// Keeps this popup queued until StateManager's current state has this SceneName. Null or
		// empty means any scene.
		data.OpenScene = sceneName;

		popContainer.Add(data);
		PopupCheck();
	}

    /// <summary>
    /// 오픈하려는 팝업창에 다른 Texture 폴더의 리소스를 넘겨주어야 할때 사용하는 함수.
    /// </summary>
    /// <param name="msg">오픈하려는 팝업창에 보일 Message 스트링</param>
    /// <param name="type">팝업창 종류</param>
    /// <param name="textureType">넘겨주고자 하는 Texture Object Type</param>
    /// <param name="iconName">넘와주고자 하는 UIAtlas의 Sprite Name</param>
    /// <param name="okDel">오픈하려는 팝업창의 OK 버튼 Delegate. 팝업창 Close는 PopupHandler에서 Default로 지원한다.</param>
    /// <param name="cancelDel">오픈하려는 팝업창의 Cancel 버튼 Delegate. 팝업창 Close는 PopupHandler에서 Default로 지원한다.</param>
	public void OpenTextuerIconPopup(string msg, PopupType type, TextureType textureType, string iconName,
						VoidDelegate okDel = null, VoidDelegate cancelDel = null )
	{
		PopupData data = new PopupData();

		data.Msg = msg;
		data.UseTextuerImage = true;
		data.TextureType = textureType;
		data.IconName = iconName;

		data.Type = type;
		data.OkBtnDel = okDel;
		data.CancelBtnDel = cancelDel;

		popContainer.Add(data);
		PopupCheck();
	}

    ///<summary>
    ///	특화 소모 분말류 사용시 오픈. ( 타이틀, 텍스츄어, 조건1, 조건2, 사용 버튼, 취소 버튼이 있음 )
    ///</summary>
    public void OpenElixirUsePopup(uint itemId, VoidDelegate okDel)
    {
        PopupData data = new PopupData();
        data.OkBtnDel = okDel;

        //   Item Table에서 아이템 데이터 가져오기
        design.tbl_item item = DesignData.Instance.FindItem(itemId);Dictionary<uint, design.tbl_item_effect> itemEffect = DesignData.Instance.DataItemEffect;
		// If the item is not found, nothing is queued, but PopupCheck still runs below.
		if( Util.AssertIf( item != null, string.Empty ) )
		{
            // 타이틀
            data.Title = Util.GetString(item.name);

            // 부가 하단 설명
            data.Msg = Util.GetString("3330");

            // 텍스츄어
            data.Type = PopupType.ElixarUse;
            data.TextureType = Util.GetTextureType((EItemType)item.item_type);
            data.IconName = item.icon;

            //   Item Effect 테이블에서 조건 1, 2 가져오기
            if (itemEffect.ContainsKey(item.effect_id) == false) { return; }
            // Reached only when the effect row exists. A missing row returns above with nothing
            // queued and no PopupCheck. effect_value needs at least one element.
            design.tbl_item_effect effect = itemEffect[item.effect_id];uint val1 = effect.effect_value[0];
            string detailBase = Util.GetString(item.detail);

            // Values above 1000000 are shown as a percent plus a duration. Smaller values fill the
            // detail text as they are.
            if (val1 > 1000000)
            {
                // effect_time is read as milliseconds. For example, 7200000 gives TotalHours 2. It
                // must stay below 2147483648 for the cast to int.
                System.TimeSpan TimeVal1 = new System.TimeSpan(0, 0, 0, 0, (int)item.effect_time);
                data.Descript = string.Format(detailBase, Util.GetPercent(val1), TimeVal1.TotalHours);
            }
            else { data.Descript = string.Format(detailBase, val1); }

            popContainer.Add(data);
        }
        // Runs even when nothing was queued, so an already queued popup can still appear.
        PopupCheck();
    }

    /// <summary>
    /// PopupData Structure로 바로 Enqueue할때 사용하는 Open 함수.
    /// </summary>
    /// <param name="data">큐에 등록하고 싶은 PopupData Structure</param>
    public void OpenPopup(PopupData data)
    {
        popContainer.Add(data);
        PopupCheck();
    }
    #endregion

    /// <summary>
    /// Takes the first queued entry that has no OpenScene or whose OpenScene matches the current
    /// scene. If none qualifies, it returns and CurPopupInfo keeps whatever value the caller left.
    /// </summary>
    private void MakePopupObject()
    {
        if (popContainer.Count == 0) { return; }

        PopupData selectedData = null;
        for(int i =0; i< popContainer.Count; i++)
        {
            if(string.IsNullOrEmpty(popContainer[i].OpenScene))
            {
                selectedData = popContainer[i];
                break;
            }

            if (popContainer[i].OpenScene.Equals(Singleton<StateManager>.Instance.CurrentState.SceneName))
            {
                selectedData = popContainer[i];
                break;
            }
        }

        if(selectedData == null)
        {
            return;
        }

        // Removed before building, so the same entry cannot be shown twice.
        popContainer.Remove(selectedData);
        CurPopupInfo = selectedData;

        // A type not listed here stays current with no Obj. The next PopupCheck then discards it.
        switch (selectedData.Type)
        {
            case PopupType.OneBtn:
            case PopupType.TwoBtn:
                SetNormalPopup(selectedData.Type);
                break;

            case PopupType.LearnSkill:
            case PopupType.ForgeUnlock:
            case PopupType.TowerUnlock:
            case PopupType.ElixarUse:
                SetUnlockPopup(selectedData.Type);
                break;
        }

        Singleton<InputManager>.Instance.Refresh();
    }

    /// <summary>
    /// Returns false when no popup is showing, so the caller can handle the key itself. Otherwise
    /// it runs the close path chosen in SetNormalPopup or SetUnlockPopup.
    /// </summary>
    public bool EscapePopup()
    {
        if (null == CurPopupInfo) { return false; }

        CurPopupInfo.CloseCallBack();
        Singleton<InputManager>.Instance.Refresh();

        return true;
    }

    /// <summary>
    /// Call this only while a popup is current. It destroys that popup, then shows the next
    /// eligible queued one.
    /// </summary>
    public void ClosePopup()
    {
        GameObject.Destroy(CurPopupInfo.Obj);
        CurPopupInfo = null;
        MakePopupObject();
    }

    #region Popup Set Function
    //   OneBtn, TwoBtn인 경우의 SET
    private PopupHandler SetNormalPopup(PopupType type)
    {
        GameObject popup = Instantiate(Singleton<LoadingManager>.Instance.SystemDialog) as GameObject;
        PopupHandler handler = popup.GetComponent<PopupHandler>();
        handler.message.text = CurPopupInfo.Msg;
        handler.okBtnDel = CurPopupInfo.OkBtnDel;
        handler.cancelBtnDel = CurPopupInfo.CancelBtnDel;
        // Two-button popups close through cancel by default. One-button popups close through OK.
        CurPopupInfo.CloseCallBack = handler.OnclickCancelBtn;

        if (type == PopupType.OneBtn)
        {
            handler.UseOneButton();
            CurPopupInfo.CloseCallBack = handler.OnClickOkBtn;
        }

        if (CurPopupInfo.UseImage)
        {
            handler.ShowIcon(CurPopupInfo.Atlas, CurPopupInfo.IconName);
        }

		// This flag is checked separately from UseImage, so if both are set, both icons are shown.
		if (CurPopupInfo.UseTextuerImage)
        {
            handler.ShowTextureIcon(CurPopupInfo.TextureType, CurPopupInfo.IconName);
		}

        CurPopupInfo.Obj = popup;

        return handler;
    }

    //	unlock 패턴하의 Popup SET
    private void SetUnlockPopup(PopupType type)
    {
        GameObject popup = Instantiate(Singleton<LoadingManager>.Instance.SystemDialog_Unlock) as GameObject;
        UnlockPopupHandler handler = popup.GetComponent<UnlockPopupHandler>();
        // Title is filled here but stays hidden except for ForgeUnlock and ElixarUse.
        handler.title.text = CurPopupInfo.Title;
        handler.itemName.text = CurPopupInfo.Msg;
        handler.okBtnDel = CurPopupInfo.OkBtnDel;
        // Closes through OK by default. ElixarUse switches this to cancel below.
        CurPopupInfo.CloseCallBack = handler.OnClickOkBtn;

        // The background and title start hidden. Each type turns on only what it uses.
        handler.iconBackground.enabled = false;
        handler.title.gameObject.SetActive(false);

        if (type == PopupType.ForgeUnlock)
        {
            handler.context.text = Util.GetString("4152");
            Util.SetUITexture(handler.iconTexture, CurPopupInfo.TextureType, CurPopupInfo.IconName);
            handler.iconTexture.MakePixelPerfect();
            handler.title.gameObject.SetActive(true);
            handler.UseOneButton();
        }
        else if (type == PopupType.TowerUnlock)
        {
            handler.context.text = Util.GetString("3326");
            handler.SetIcon(CurPopupInfo.Atlas, CurPopupInfo.IconName);
            handler.UseOneButton();
        }
        else if (type == PopupType.LearnSkill)
        {
            handler.context.text = Util.GetString("1143");
            handler.iconBackground.enabled = true;
            handler.iconBackground.spriteName = "skill_bg";
            handler.SetIcon(CurPopupInfo.Atlas, CurPopupInfo.IconName);
            handler.UseOneButton();
        }
        else if (type == PopupType.ElixarUse)
        {
            // ElixarUse keeps both buttons. Descript goes in the item name label and Msg in the
            // context label.
            handler.title.gameObject.SetActive(true);
            handler.title.text = CurPopupInfo.Title;
            handler.itemName.text = CurPopupInfo.Descript;
            handler.context.text = CurPopupInfo.Msg;
            Util.SetUITexture(handler.iconTexture, CurPopupInfo.TextureType, CurPopupInfo.IconName);
            handler.iconTexture.MakePixelPerfect();
            CurPopupInfo.CloseCallBack = handler.OnClickCancelBtn;
        }

        CurPopupInfo.Obj = popup;
    }
    #endregion

    /// <summary>
    /// The current entry is cleared without destroying anything. Rechecking the queue also lets
    /// popups bound to the new scene appear.
    /// </summary>
    public void OnChangeCompleteScene()
    {
        CurPopupInfo = null;
        PopupCheck();
    }
}
