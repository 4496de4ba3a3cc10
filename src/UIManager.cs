using System.Collections.Generic;
using UnityEngine;

// Loads UI roots from their prefabs, finds them by type and closes open popup UIs from the top.
public class UIManager : Singleton<UIManager>
{
	void Awake() { DontDestroyOnLoad(gameObject); }

	static readonly UIType[] popupTypes = { UIType.ItemOptionChangeResult, UIType.ItemReinforceResult, UIType.BoxOpenResult, UIType.DefeatMessage };

	Dictionary<UIType, GameObject> roots = new Dictionary<UIType, GameObject>();
	List<UIType> openPopups = new List<UIType>();

	// Null when the root was never loaded or went with its scene.
	public GameObject GetUIRoot(UIType type)
	{
		GameObject root;
		return roots.TryGetValue(type, out root) && root != null ? root : null;
	}

	public T GetUIRoot<T>(UIType type) where T : Component
	{
		GameObject root = GetUIRoot(type);
		return root != null ? root.GetComponent<T>() : null;
	}

	public bool ExistUI(UIType type)
	{
		return GetUIRoot(type) != null;
	}

	public void ShowUI(UIType type)
	{
		GameObject root = GetUIRoot(type);
		if (root == null)
		{
			root = Instantiate(Resources.Load("UI/" + type)) as GameObject;
			root.name = type.ToString();
			roots[type] = root;
		}
		root.SetActive(true);
		if (System.Array.IndexOf(popupTypes, type) >= 0)
		{
			openPopups.Remove(type);
			openPopups.Add(type);
		}
	}

	public void HideUI(UIType type)
	{
		openPopups.Remove(type);
		GameObject root = GetUIRoot(type);
		if (root != null)
			root.SetActive(false);
	}

	// Hides the popup UI opened last that is still showing; false when there is none.
	public bool ClosePopupUI()
	{
		for (int i = openPopups.Count - 1; i >= 0; i--)
		{
			UIType type = openPopups[i];
			GameObject root = GetUIRoot(type);
			if (root != null && root.activeSelf)
			{
				HideUI(type);
				Singleton<InputManager>.Instance.Refresh();
				return true;
			}
			openPopups.RemoveAt(i);
		}
		return false;
	}
}
