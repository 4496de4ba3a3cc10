// Client parameters: rows <row name=".." value=".."/> of Table/param.xml, read on first use
// through ManagerBase; a missing one is 0.
using System.Collections.Generic;
using System.Xml;
using Client.Data.Table;

public class ParamData : Singleton<ParamData>
{
    Dictionary<string, int> values;

    public int loadingTextureCount { get { return Get("loadingTextureCount"); } }

    int Get(string name)
    {
        if (values == null)
        {
            values = new Dictionary<string, int>();
            XmlTable table = new XmlTable();
            if (table.InitScript("Table/param"))
                foreach (XmlElement row in table.Rows)
                    values[row.GetAttribute("name")] = int.Parse(row.GetAttribute("value"));
        }
        int value;
        values.TryGetValue(name, out value);
        return value;
    }
}
