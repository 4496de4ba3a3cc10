// An XML table loaded through ManagerBase: the root's child elements are its rows.
using System.Collections.Generic;
using System.Xml;

namespace Client.Data.Table
{
    public class XmlTable : ManagerBase
    {
        public List<XmlElement> Rows = new List<XmlElement>();

        protected override void OnExecute(XmlParser parser)
        {
            Rows.Clear();
            foreach (XmlNode node in parser.Root.ChildNodes)
                if (node is XmlElement)
                    Rows.Add((XmlElement)node);
        }
    }
}
