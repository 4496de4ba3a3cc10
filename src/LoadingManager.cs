/*
 * Shows a loading overlay with a random picture and a matching tooltip, and cycles a caption while
 * it is shown; Show sets the flag that keeps the caption loop running and Hide clears it.
 */
using UnityEngine;
using System.Collections;
using Client.Enum;

public class LoadingManager : Singleton<LoadingManager>
{
    public UITexture loadingImage;
    public UILabel loadingLabel;
    public UILabel tooltipLabel;
    public GameObject anchor;

    private string loadingLevelName = string.Empty;
    private AsyncOperation m_async;
    /// <summary>
    /// Hide clears this, so the caption coroutine exits once its current 0.3 second wait ends.
    /// </summary>
    private bool m_LoadingStart = false;

    public GameObject SystemDialog;
    public Object SystemDialog_Unlock;
    public void Show()
    {
        m_LoadingStart = true;
        anchor.SetActive(true);

        StartCoroutine(LoadingMsgPrint());

        int random = NGUITools.RandomRange(1, Singleton<ParamData>.Instance.loadingTextureCount);
        Util.SetUITexture(loadingImage, TextureType.Loading, "LOADING_" + random);
        // The tooltip key is the picture number plus 200, so LOADING_3 pairs with key "203".
        tooltipLabel.text = "" + Util.GetString((random + 200).ToString());
    }

    public void Hide()
    {
        m_LoadingStart = false;
        anchor.SetActive(false);
    }

    IEnumerator LoadingMsgPrint()
    {
        int clientStringIndex = 251;

        while(m_LoadingStart)
        {
            loadingLabel.text = Util.GetString(clientStringIndex.ToString());
            yield return new  WaitForSeconds(0.3f);
            ++clientStringIndex;
            // Caption keys run 251 through 255, one every 0.3 seconds, then wrap back to 251.
            if(clientStringIndex >= 256)
            {
                clientStringIndex = 251;
            }
        }
    }

    void Awake()
    {
        LoadingManager instance = Singleton<LoadingManager>.Instance;
        anchor.SetActive(false);
        // Keeps the overlay alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
}
