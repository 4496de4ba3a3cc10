// Game-wide helpers: string and common-value tables, table value units, objects, icons, logs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Common;
using Client.Enum;
using Client.Data.Table;
using design;

public static class Util
{
	const string STRING_TABLE = "Table/String";
	const string COMMON_VALUE_TABLE = "Table/tbl_common_value";
	// Table values keep percents as millionths of a unit: 15000000 is 15 %, 115000000 is a rate of 1.15.
	const double PERCENT_UNIT = 1000000.0;
	// String ids of text built from an enum value: base + (int)value.
	const int COMBAT_STRING_BASE = 7000;
	const int MODULE_TYPE_STRING_BASE = 7100;
	const int OPTION_TYPE_STRING_BASE = 7200;
	const int SKILL_DESCRIPTION_STRING_BASE = 7300;

	// Texts of the current language by id; rows of Table/String: <s id=".." Korean=".." English=".."/>.
	static Dictionary<string, string> strings;
	// Rows of Table/tbl_common_value: id (the ECommonValue) and value.
	static Dictionary<string, int> commonValues;
	static GameObject shop;

	// Also the user's language; the first GetString without it follows the system language.
	public static void SetLanguage(ELanguage language)
	{
		strings = new Dictionary<string, string>();
		XmlTable table = new XmlTable();
		if (!table.InitScript(STRING_TABLE))
			LogError("String table not loaded : " + STRING_TABLE);
		string column = language.ToString();
		foreach (XmlElement row in table.Rows)
			if (row.HasAttribute(column))
				strings[row.GetAttribute("id")] = row.GetAttribute(column);
		Singleton<UserInfo>.Instance.Language = language;
	}

	// An id missing from the table is returned as it is.
	public static string GetString(string id)
	{
		if (string.IsNullOrEmpty(id))
			return string.Empty;
		if (strings == null)
			SetLanguage(Application.systemLanguage == SystemLanguage.Korean ? ELanguage.Korean : ELanguage.English);
		string text;
		if (strings.TryGetValue(id, out text))
			return text;
		Log("String not found : " + id);
		return id;
	}

	public static string GetString(long id)
	{
		return GetString(id.ToString());
	}

	public static int GetCommonValue(ECommonValue key)
	{
		if (commonValues == null)
		{
			commonValues = new Dictionary<string, int>();
			TextParser parser = new TextParser();
			parser.ReadTextTable(COMMON_VALUE_TABLE);
			for (int i = 0; i < parser.GetLineCount(); ++i)
				commonValues[parser.GetItemValue(i, 0)] = int.Parse(parser.GetItemValue(i, 1));
		}
		int value;
		if (commonValues.TryGetValue(((int)key).ToString(), out value))
			return value;
		LogError("Common value not found : " + key);
		return 0;
	}

	public static Color GetColor(int r, int g, int b)
	{
		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}

	public static float GetRate(long value)
	{
		return (float)(value / (PERCENT_UNIT * 100));
	}

	// Whole percent, halves rounded up: 12500000 gives 13.
	public static uint GetPercent(long value)
	{
		return (uint)Math.Round(value / PERCENT_UNIT, MidpointRounding.AwayFromZero);
	}

	// Table times are milliseconds.
	public static float GetSec(long milliseconds)
	{
		return milliseconds / 1000f;
	}

	// Puts child under parent at its origin with unit scale, on the parent's layer.
	public static void ChangeParent(GameObject parent, GameObject child)
	{
		Transform t = child.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		ChangeLayer(child, parent.layer);
	}

	public static void ChangeLayer(GameObject go, int layer)
	{
		ObjectUtil.SetLayer(go, layer);
	}

	// On the object itself or its first descendant that has one.
	public static T FindComponent<T>(GameObject go) where T : Component
	{
		T component = go.GetComponentInChildren<T>();
		AssertIf(component != null, typeof(T).Name + " not in " + go.name);
		return component;
	}

	public static GameObject FindGameObject(GameObject go, string name)
	{
		GameObject found = ObjectUtil.FindChildObject(go, name);
		AssertIf(found != null, name + " not in " + go.name);
		return found;
	}

	// Texture files live in Resources/Textures/<TextureType>/.
	public static void SetUITexture(UITexture texture, TextureType type, string name)
	{
		SetUITexture(texture, "Textures/" + type + "/" + name);
	}

	public static void SetUITexture(UITexture texture, EItemType type, string icon)
	{
		SetUITexture(texture, GetTextureType(type), icon);
	}

	// The icon of the item with this table id.
	public static void SetUITexture(UITexture texture, uint itemId)
	{
		tbl_item item = Singleton<DesignData>.Instance.FindItem(itemId);
		if (AssertIf(item != null, "No item " + itemId))
			SetUITexture(texture, (EItemType)item.item_type, item.icon);
	}

	// A missing texture leaves the widget empty rather than showing the previous picture.
	public static void SetUITexture(UITexture texture, string path)
	{
		if (texture == null)
			return;
		Texture tex = Resource.Data.Load(path) as Texture;
		AssertIf(tex != null, "No texture " + path);
		texture.mainTexture = tex;
	}

	// Downloads the picture at url into texture, then calls onLoad with the texture (null when it failed).
	public static void SetUITextureDownload(UITexture texture, string url, Action<object> onLoad)
	{
		texture.StartCoroutine(Download(texture, url, onLoad));
	}

	static IEnumerator Download(UITexture texture, string url, Action<object> onLoad)
	{
		WWW www = new WWW(url);
		yield return www;
		bool ok = string.IsNullOrEmpty(www.error);
		if (ok)
			texture.mainTexture = www.texture;
		else
			LogError("Download failed : " + url + " " + www.error);
		if (onLoad != null)
			onLoad(ok ? texture : null);
	}

	// Fits the texture's longer side to size, keeping its proportions.
	public static void SetIconSize(UITexture texture, float size)
	{
		Texture tex = texture.mainTexture;
		if (tex == null || tex.width <= 0 || tex.height <= 0)
		{
			texture.SetDimensions((int)size, (int)size);
			return;
		}
		float scale = size / Mathf.Max(tex.width, tex.height);
		texture.SetDimensions(Mathf.RoundToInt(tex.width * scale), Mathf.RoundToInt(tex.height * scale));
	}

	public static TextureType GetTextureType(EItemType type)
	{
		return type == EItemType.Material ? TextureType.Material : TextureType.Item;
	}

	public static void SetMonsterTypeIcon(UISprite sprite, EMonsterAttributeType type)
	{
		GameSystemUtil.AtlasChange(sprite, "icon_attribute_" + type.ToString().ToLower(), true);
	}

	public static void SetMonsterCardBackGround(UISprite sprite, EMonsterCardGradeType grade)
	{
		GameSystemUtil.AtlasChange(sprite, "card_bg_" + grade.ToString().ToLower(), true);
	}

	public static void ChangeItemTypeIcon(tbl_item item, UISprite sprite)
	{
		GameSystemUtil.AtlasChange(sprite, "icon_item_" + ((EItemType)item.item_type).ToString().ToLower(), true);
	}

	public static string GetItemGradeIconName(EGradeType grade)
	{
		return "icon_grade_" + grade.ToString().ToLower();
	}

	// Name of a module (main option) or option (sub option) type.
	public static string GetTextTypeString(TextType type, sbyte value)
	{
		int baseId = type == TextType.ModuleType ? MODULE_TYPE_STRING_BASE : OPTION_TYPE_STRING_BASE;
		return GetString(baseId + value);
	}

	// Main options are whole percents, shown with the item's maximum: "12% / 20%".
	public static string GetMainOptintValueString(EModuleType type, int value, int max)
	{
		return value + "% / " + max + "%";
	}

	// Sub options are millionths of a percent: 15000000 shows "+15%".
	public static string GetSubOptintValueString(tbl_item item, EOptionType type, long value)
	{
		return "+" + GetPercent(value) + "%";
	}

	public static string GetCombatString(COMBATSTRING_INDEX index)
	{
		return GetString(COMBAT_STRING_BASE + (int)index);
	}

	// Critical hits and misses stand out in their own sizes.
	public static int GetCombatStringSize(COMBATSTRING_INDEX index)
	{
		switch (index)
		{
			case COMBATSTRING_INDEX.CRITICAL: return 40;
			case COMBATSTRING_INDEX.MISS: return 34;
			default: return 28;
		}
	}

	// The skill's text (string 7300 + id) with its level filled in for {0}.
	public static string GetSkillDescription(tbl_skill skill)
	{
		return string.Format(GetString(SKILL_DESCRIPTION_STRING_BASE + skill.id), skill.level);
	}

	// Re-binds every material under go to the shader of the same name in this build.
	public static void InitShader(GameObject go)
	{
		if (go == null)
			return;
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
			foreach (Material material in renderer.sharedMaterials)
				if (material != null && material.shader != null)
					material.shader = Shader.Find(material.shader.name);
	}

	// Opens the shop (Resources UI/Shop, kept once loaded) showing only the child named after the type.
	public static void ShowShop(EShopType type)
	{
		if (shop == null)
		{
			UnityEngine.Object prefab = Resource.Data.Load("UI/Shop");
			if (!AssertIf(prefab != null, "No shop UI"))
				return;
			shop = (GameObject)UnityEngine.Object.Instantiate(prefab);
		}
		shop.SetActive(true);
		foreach (Transform tab in shop.transform)
			tab.gameObject.SetActive(tab.name == type.ToString());
	}

	// Opens the equipment screen on the tab; EQUIPMENT is its item list.
	public static void ShopEquipment(INVEN_TAP_TYPE tab)
	{
		Singleton<UIManager>.Instance.ShowUI(UIType.Equipment);
		EquipmentHandler handler = Singleton<UIManager>.Instance.GetUIRoot<EquipmentHandler>(UIType.Equipment);
		if (tab == INVEN_TAP_TYPE.EQUIPMENT && handler != null)
			handler.InitInvenItemList();
	}

	// The live character follows the battle ability: its max HP, and current HP no higher.
	public static void RefreshUserBattleAbility()
	{
		UserInfo user = Singleton<UserInfo>.Instance;
		user.LiveChar.MaxHP = user.BattleAbility.MaxHP;
		user.LiveChar.CurrentHP = Mathf.Min(user.LiveChar.CurrentHP, user.LiveChar.MaxHP);
	}

	// The battle screen of the current state, or null outside battle.
	public static BattleManagerBase GetBattleManager()
	{
		if (!Singleton<StateManager>.IsState || !Singleton<UIManager>.IsState)
			return null;
		switch (Singleton<StateManager>.Instance.CurrentState.ID)
		{
			case StateID.DUNGEON:
			case StateID.TOWER_BATTLE:
				return Singleton<UIManager>.Instance.GetUIRoot<DungeonBattleManager>(UIType.Dungeon);
			case StateID.CHAOS_BATTLE:
				return Singleton<UIManager>.Instance.GetUIRoot<ChaosBattleManager>(UIType.Chaos);
		}
		return null;
	}

	public static void Log(string msg)
	{
		Debug.Log(msg);
	}

	public static void LogError(string msg)
	{
		Debug.LogError(msg);
	}

	public static void LogAnim(string msg)
	{
		Debug.Log("[Anim] " + msg);
	}

	// Returns the condition; a false one is logged as an error with msg.
	public static bool AssertIf(bool condition, string msg)
	{
		if (!condition)
			LogError("Assert : " + msg);
		return condition;
	}

	public static void Quit()
	{
		Application.Quit();
	}
}
