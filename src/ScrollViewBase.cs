/*
 * Base class for paged scroll lists built on UIDraggablePanel2. InitScroll resets the page
 * counters and registers the three callbacks. Reaching either end of the list moves the matching
 * counter and asks the subclass to load that page through OnHeadEnd or OnTailEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Structure;
using Client.Enum;

public abstract class ScrollViewBase : MonoBehaviour
{
	#region Fields

    private const int defalutPage = 0;
    public UIDraggablePanel2 scrollRoot;
	public GameObject listItemScr;

	/// <summary>
	/// Records which end the latest page request came from: head sets it true, tail sets it false.
	/// </summary>
	private bool addItemHead = false;
    public PageInfo pageInfo = new PageInfo();
    /// <summary>
    /// Lowest head page still allowed to load. ResetPageInfo sets LastHeadPage to 0, and 0 &lt; 1
    /// returns early, so with the default of 1 head loading is blocked after a reset.
    /// </summary>
    public int lastHeadPage = 1;

	#endregion Fields 

	#region Methods

	#region Public Methods

    public virtual void InitScroll(List<object> indexList, GameObject prefab)
    {
        ResetPageInfo();

        scrollRoot.TemplatePrefab = prefab;
        scrollRoot.Init(indexList
                        , OnItemChangeCallback
                        , OnHeadEndCallback
                        , OnTailEndCallback);
        
    }

    public void ResetPageInfo()
    {
        pageInfo.LastHeadPage = defalutPage;
        pageInfo.LastTailPage = defalutPage;
        pageInfo.ReceivePage = defalutPage;
    }
    
    public void RefreshCurrentList()
    {
        scrollRoot.RefreshCurrentList();
    }

	public void OnItemChangeCallback(UIListItem item, object index)
	{
        OnItemChange(item, index);    		
	}

	/// <summary>
	/// For example, with lastHeadPage 1 and LastHeadPage 3, this requests page 2. At 1 it requests
	/// page 0, and after that the guard stops further head loads.
	/// </summary>
	public void OnHeadEndCallback()
	{
        if (pageInfo.LastHeadPage < lastHeadPage)
            return;

        --pageInfo.LastHeadPage;
		addItemHead = true;

		scrollRoot.EnableHeadLoading();
        OnHeadEnd(pageInfo.LastHeadPage);
	}

	public void OnTailEndCallback()
	{
        // No upper bound is applied here. After a reset the first tail request is page 1, and the
        // subclass decides when to stop.
        ++pageInfo.LastTailPage;
		addItemHead = false;

		scrollRoot.EnableTailLoading();
        OnTailEnd(pageInfo.LastTailPage);
	}

    public void RemoveItem(UIListItem item)
    {
        scrollRoot.RemoveItem(item);
    }

    public void ResetChild()
    {

        scrollRoot.Reset();
    }
	#endregion Public Methods 

    public abstract void OnItemChange(UIListItem item, object index);
    public abstract void OnHeadEnd(int prevPage);
    public abstract void OnTailEnd(int nextPage);

	#endregion Methods 
}
