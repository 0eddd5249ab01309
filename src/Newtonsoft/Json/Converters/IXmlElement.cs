/*
 * XML element node that can attach attribute nodes and look up a namespace's prefix.
 */
namespace Newtonsoft.Json.Converters
{
    internal interface IXmlElement : IXmlNode
    {
        void SetAttributeNode(IXmlNode attribute);

        string GetPrefixOfNamespace(string namespaceURI);
    }
}
