// Reads a tab-separated design table through TextParser: the cells of a row fill the row type's
// public fields in declaration order ("1,2" for a list field); rows are keyed by the first field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Client.Data.Table
{
    public static class TableReader
    {
        // A row whose cell count differs from the field count (an empty last cell reads as a missing
        // one), or with a value that doesn't parse, is left out; of two rows with one key the first
        // is kept. Each is logged.
        public static Dictionary<uint, T> Load<T>(string path) where T : new()
        {
            Dictionary<uint, T> rows = new Dictionary<uint, T>();
            TextParser parser = new TextParser();
            if (!parser.ReadTextTable(path))
                return rows;

            FieldInfo[] fields = typeof(T).GetFields();
            for (int line = 0; line < parser.GetLineCount(); line++)
            {
                string where = path + " row " + (line + 1) + ": ";
                if (parser.GetItemValue(line, fields.Length - 1) == string.Empty || parser.GetItemValue(line, fields.Length) != string.Empty)
                {
                    Util.LogError(where + "wrong cell count");
                    continue;
                }

                T row = new T();
                try
                {
                    for (int i = 0; i < fields.Length; i++)
                        fields[i].SetValue(row, Parse(parser.GetItemValue(line, i), fields[i].FieldType));
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    Util.LogError(where + e.Message);
                    continue;
                }

                if (!rows.TryAdd(Convert.ToUInt32(fields[0].GetValue(row)), row))
                    Util.LogError(where + "repeated key");
            }
            return rows;
        }

        static object Parse(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type.IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (string item in text.Split(','))
                    list.Add(Parse(item, type.GetGenericArguments()[0]));
                return list;
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
