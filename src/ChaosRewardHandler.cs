/*
 * Base for chaos reward panels: Init schedules OnClickOK after 7 seconds, and disabling cancels
 * that timer. OK plays a one-second fade, waits 0.3 seconds, then calls the virtual OnReturn that
 * subclasses extend.
 */
using System.Collections;

using UnityEngine;

using Client;

public class ChaosRewardHandler : MonoBehaviour
{
    public ChaosRewardHandler()
    {

    }

    public virtual void Init()
    {
        Invoke("OnClickOK", 7.0f);
    }

    void OnDisable()
    {
        CancelInvoke("OnClickOK");
    }

    public void OnClickOK()
    {
        StartCoroutine(ShowFade());
    }

    IEnumerator ShowFade()
    {
        Singleton<FadeInFadeOut>.Instance.PlayFadeInOut(null, 1.0f);
        yield return StartCoroutine(WaitTime());
    }

    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(0.3f);
        OnReturn();
    }

    public virtual void OnReturn()
    {
        this.gameObject.SetActive(false);
    }
}
