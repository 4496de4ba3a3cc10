/*
 * Loads an XML document from a file path or from a string, and keeps it together with its root
 * element. Each load first clears the previous document and root through Reset. Root's setter logs
 * when it is given null.
 */
using System.IO;
using System.Xml;

public class XmlParser
{
    public XmlDocument xmldoc = null;
    public XmlElement root = null;

    public XmlElement Root
    {
        get
        {
            return root;
        }
        set
        {
            root = value;
            if(root == null)
            {
                Util.Log("Root Element is Null");
            }
        }
    }

    public bool IsDocumentNull 
    {
        get 
        {
            if(xmldoc == null)
            {
                return true;
            }

            return false;
        }
    }

    public void Reset()
    {
        xmldoc = null;
        root = null;
    }

    public bool CreateXml(string path)
    {
        Reset();
        
        xmldoc = new XmlDocument();
        // A null XmlResolver keeps Load from resolving external resources such as external DTDs or
        // entities.
        xmldoc.XmlResolver = null;
        xmldoc.Load(path);
        
        if (IsDocumentNull)
        {
            return false;
        }

        // DocumentElement is the top-level element. Root's setter logs if the document has none.
        Root = xmldoc.DocumentElement;
        
        return true;
    }

    public bool CreateXmlByString(string data)
    {
        Reset();

        xmldoc = new XmlDocument();
        xmldoc.XmlResolver = null;
        xmldoc.Load(new StringReader(data));
        
        if (IsDocumentNull)
        {
            return false;
        }

        Root = xmldoc.DocumentElement;

        return true;
    }
}
