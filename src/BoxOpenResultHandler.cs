/*
 * Shows a box-opening result as a popup with an item icon sized to 150 and a line of text. The
 * text is chosen by box type or passed in as a message, and OnAnimFinish hides the popup again.
 */
using UnityEngine;
using design;
using Common;

public class BoxOpenResultHandler : MonoBehaviour {
    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Member
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public UITexture iconTexture;
    public UILabel textLabel;

    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Constructor & Destructor & InitializeObserver
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public void Show(EBoxType type, tbl_item itemData)
    {
        this.gameObject.SetActive(true);
        // The icon is re-enabled here because the message overload may have hidden it.
        this.iconTexture.gameObject.SetActive(true);

        Util.SetUITexture(this.iconTexture, itemData.id);
        Util.SetIconSize(this.iconTexture, 150);

        // Gold and Potion show fixed localized text and ignore the item name, and Item shows the
        // item's own name. Any other box type leaves the label's previous text while the icon
        // still updates.
        switch (type)
        {
            case EBoxType.Gold:
                this.textLabel.text = Util.GetString("2073");
                break;
            case EBoxType.Potion:
                this.textLabel.text = Util.GetString("2074");
                break;
            case EBoxType.Item:
                textLabel.text = Util.GetString(itemData.name);
                break;
        }
    }

    /// <summary>
    /// A null item hides the icon until an item is shown again.
    /// </summary>
    public void Show(string msg, tbl_item itemData = null)
    {
        this.gameObject.SetActive(true);
        if(itemData == null)
        {
            this.iconTexture.gameObject.SetActive(false);
            this.textLabel.text = msg;
        }
        else
        {
            this.iconTexture.gameObject.SetActive(true);
            this.textLabel.text = msg;
            Util.SetUITexture(this.iconTexture, itemData.id);
            Util.SetIconSize(this.iconTexture, 150);
        }
    }

    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Operation Function
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public void OnAnimFinish()
    {
        // Only deactivates the popup; icon visibility and label text stay as they were until the
        // next Show.
        this.gameObject.SetActive(false);
    }


}
