/*
 * Wraps a tip panel: the constructor finds its Message label and OKButton children, callers set
 * the id and text, and clicking OK hides the panel.
 */
using UnityEngine;

//游戏员提示
public class TipUI
{
private GameObject m_pContainer;

private UILabel m_pMsg = null;
private GameObject m_pOkBtn = null;

/// <summary>
/// Stays -1 until SetId is called.
/// </summary>
private int m_iId = -1;


public TipUI(GameObject pContainer)
{
m_pContainer = pContainer;

m_pMsg = Find.FindChildComponentLabel(m_pContainer , "Message");
m_pOkBtn = Find.FindChildObject(m_pContainer , "OKButton");

}


public void SetVisible(bool Is)
{
m_pContainer.SetActive(Is);
}

public bool IsVisible()
{
// False while a parent is inactive, even after SetVisible(true).
return m_pContainer.activeInHierarchy;
}


public void SetId(int iId)
{
m_iId = iId;
}
public int GetId()
{
return m_iId;
}
public void SetMessage(string pMsg)
{
m_pMsg.text = pMsg;
}

public void OnClick(GameObject over)
{
if(over == m_pOkBtn)
{
SetVisible(false);
}


}











}
