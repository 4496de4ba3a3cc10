/*
 * Checks Util's text lookups: the active language chooses the text, an unknown id or format string
 * comes back unchanged, null gives an empty string, and every id built from a range, enum or
 * design table resolves in each language.
 */
using System;
using Client.Data.Table;
using Common;
using design;
using UnityEngine;
using Xunit;

public class BaseTests
{
	[Fact]
	public void GetStringFollowsLanguageAndReturnsAnUnknownIdAsItIs()
	{
		EngineHost.Reset();
		Util.SetLanguage(ELanguage.Korean);
		Assert.Equal("설계도", Util.GetString("2092"));
		Assert.Equal(ELanguage.Korean, Singleton<UserInfo>.Instance.Language);
		Util.SetLanguage(ELanguage.English);
		Assert.Equal("Blueprint", Util.GetString(2092u));
		Assert.Equal("Loading...", Util.GetString("254"));
		// X {0} is not an id, so it returns as is and still formats.
		Assert.Equal("X 3", string.Format(Util.GetString("X {0}"), 3));
		Assert.Equal(string.Empty, Util.GetString(null));
	}

	// Every id src builds from a range or reads from a design table has a text in both languages.
	[Fact]
	public void StringTableHoldsEveryAskedId()
	{
		EngineHost.Reset();
		foreach (ELanguage language in Enum.GetValues(typeof(ELanguage)))
		{
			Util.SetLanguage(language);
			// A lookup equal to its own id means a missing text; loading ids run from 201 up to
			// 200 plus loadingTextureCount.
			for (int i = 1; i <= Singleton<ParamData>.Instance.loadingTextureCount; i++)
				Assert.NotEqual((200 + i).ToString(), Util.GetString((200 + i).ToString()));
			foreach (COMBATSTRING_INDEX index in Enum.GetValues(typeof(COMBATSTRING_INDEX)))
				Assert.NotEqual((7000 + (int)index).ToString(), Util.GetCombatString(index));
			// Option type texts are "720" followed by the type number, so type 3 looks up 7203.
			foreach (EOptionType type in Enum.GetValues(typeof(EOptionType)))
				Assert.NotEqual("720" + (int)type, Util.GetTextTypeString(Client.Enum.TextType.OptionType, (sbyte)type));
			foreach (tbl_item item in TableReader.Load<tbl_item>("Table/tbl_item").Values)
				Assert.NotEqual(item.name.ToString(), Util.GetString(item.name));
			foreach (tbl_monster monster in TableReader.Load<tbl_monster>("Table/tbl_monster").Values)
				Assert.NotEqual(monster.name.ToString(), Util.GetString(monster.name));
			foreach (tbl_skill skill in TableReader.Load<tbl_skill>("Table/tbl_skill").Values)
				Assert.DoesNotContain("{0}", Util.GetSkillDescription(skill));
		}
	}
}
