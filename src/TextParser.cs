using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class TextParser
{
    private struct _stLine
    {
        public List<string> LszRowItem;
    };
   
    List<_stLine> m_LstItemData = new List<_stLine>();

    //열단위 리턴
    public int GetRowCount()
    {
        // Item count of the first stored line. Throws when no line is stored.
        return m_LstItemData[0].LszRowItem.Count;
    }

    //행단위 리턴
    public int GetLineCount()
    {
        return m_LstItemData.Count;
    }

    public bool ReadTextTable(string szFullName)
    {
        if (szFullName == null)
        {
            Util.Log("(Error) =======> EsDataBase::ReadTextTable <" + szFullName + "> Not Read");
            return false;
        }

        m_LstItemData.Clear();

        Object pObj = Resource.Data.Load(szFullName);

        if (null == pObj)
        {
            Util.LogError("if(null == pObj)- " + szFullName);
            return false;
        }

        TextAsset ta = pObj as TextAsset;
        TextReader tr = new StringReader(ta.text);

        string[] strHeader = null;
        // Lines up to and including the first whose first field is "~" are header, and that line's
        // fields name the columns. If there is none, ReadLine runs out, the error is logged and
        // false is returned.
        while(true)
        {
            try
            {
                strHeader = tr.ReadLine().Split('\t');
                if (strHeader[0].Equals("~")) break;
            }
            catch (System.Exception)
            {
                Util.LogError("Table Error- " + szFullName);
                return false;
            }
        }

        // Columns whose header starts with "_" are excluded. Null when there are none.
        string[] isolationField = isolation(strHeader);

        while (true)
        {
            string szLine = tr.ReadLine();
            if (szLine == null) break;
            
            string[] token = szLine.Split('\t');
            // Lines whose first field is "//" are comments.
            if (token[0] == "//") continue;

            _stLine st;
            st = new _stLine();
            st.LszRowItem = new List<string>();
            // Counts every token, including skipped ones, so it stays aligned with header indices.
            int uiRealColumn = 0;
            bool isolate = false;
            foreach (string val in token)
            {
                if (isolationField != null)
                    isolate = isolationCheck(isolationField, uiRealColumn);

                // An empty first cell (the "~" column) is dropped too. Other empty cells are kept
                // as empty values, so row items line up with the kept header columns.
                if ((val == string.Empty && uiRealColumn == 0) || isolate) 
                {
                    isolate = false;
                    uiRealColumn++;
                    continue;
                }
                // Surrounding quotes are removed and a literal backslash-n becomes a newline.
                st.LszRowItem.Add(val.Trim(new char[] { '"' }).Replace("\\n", "\n"));
                uiRealColumn++;
            }
            // Rows whose kept values are all empty are not stored.
            if(st.LszRowItem.Exists(v => v != string.Empty))
                m_LstItemData.Add(st);
        }

        tr.Close();

        return true;
    }

    public bool isolationCheck(string[] isolate, int index)
    {
        for (int i = 0; i < isolate.Length; ++i)
        {
            if (index == int.Parse(isolate[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns header indices as strings: "id\t_memo\tname\t_note" gives {"1","3"}.
    /// </summary>
    public string[] isolation(string[] val)
    {
        string isolate = null;
        for (int i = 0; i < val.Length; ++i)
        {
            if (val[i].StartsWith("_"))
            {
                isolate += i + ",";
                continue;
            }
        }
        if (isolate == null) return null;
        return isolate.TrimEnd(',').Split(',');
    }

    public string GetItemValue(int uiLine, int uiRow)
    {
        // Out-of-range indices give an empty string instead of throwing.
        if (uiLine < 0 || uiRow < 0)
            return string.Empty;
        if (uiLine >= m_LstItemData.Count)
            return string.Empty;
        if (uiRow >= m_LstItemData[uiLine].LszRowItem.Count)
            return string.Empty;

        return m_LstItemData[uiLine].LszRowItem[uiRow];
    }
}
