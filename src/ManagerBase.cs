/*
 * Loads a text resource named by the table name, parses it as XML and passes the parsed document
 * to OnExecute, which subclasses override to read their data. InitScript is the entry point. It
 * returns false when the resource is missing or fails to parse.
 */
using UnityEngine;

public class ManagerBase
{
    public string TableName;

    protected TextParser m_kTextParser = new TextParser();

    public ManagerBase()
    {
    }

    public bool InitScript(string tableName)
    {
        TableName = tableName;
        return Execute();
    }

    protected virtual bool Execute()
    {
        if (TableName == string.Empty)
        {
            Util.Log("Data Path is null");
            // An empty table name counts as success without loading anything.
            return true;
        }
        else
        {
            TextAsset xmlText = Resource.Data.Load(TableName) as TextAsset;
            if (xmlText != null)
            {
                if (XmlParse(xmlText.text) == false)
                {
                    Util.Log("Parse Failed : " + TableName);
                    return false;
                }
            }
            else
            {
                Util.Log("Data is Null : " + TableName);
                return false;
            }
        }

        return true;
    }

    private bool XmlParse(string xmlTextData)
    {
        XmlParser parser = new XmlParser();
        bool bResult = parser.CreateXmlByString(xmlTextData);

        if (bResult == true)
        {
            // OnExecute runs only after a successful parse. The parser is reset afterwards either
            // way, so subclasses must not keep it.
            OnExecute(parser);
        }

        parser.Reset();

        return bResult;
    }

    protected virtual void OnExecute(XmlParser parser)
    {
        Util.Log("Override Method : OnExecute");
    }
}
