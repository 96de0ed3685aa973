/*
 * Signs the portion of a document picked out by an element name and stores the signature inside a
 * named element. The reference covers the whole document, narrowed by an XPath transform to that
 * element's subtree, and an enveloped-signature transform excludes the signature itself.
 */
#region Using Directives

using XadesNetLib.Common.Exceptions;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

#endregion

namespace XadesNetLib.XmlDsig.Operations.Signers
{
    public class XmlDsigXpathSignOperation : XmlDsigSignOperation
    {
        protected override void CreateAndAddReferenceTo(SignedXml signedXml, XmlDocument document, string inputPath, string xpathToNodeToSign)
        {
            if (signedXml == null)
            {
                throw new InvalidParameterException("Signed Xml cannot be null");
            }

            if (xpathToNodeToSign == null)
                xpathToNodeToSign = "";

            // An empty URI refers to the whole containing document, which the transforms below
            // narrow.
            var reference = new Reference("");

            // For "Invoice", this gives "ancestor-or-self::Invoice", which keeps each node that is
            // an Invoice element or lies inside one.
            var xpath = "ancestor-or-self::" + xpathToNodeToSign;

            reference.AddTransform(CreateXPathTransform(xpath));
            // The signature is later placed inside the target element, so its own content must be
            // left out of the digest.
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());

            signedXml.AddReference(reference);
        }

        protected override XmlDocument BuildFinalSignedXmlDocument(XmlDocument inputXml, XmlElement signatureXml, string nodeStoreSignatureTag)
        {
            // Only the first element whose qualified name matches receives the signature.
            var targetNode = inputXml.GetElementsByTagName(nodeStoreSignatureTag).Item(0);

            if (targetNode == null)
                throw new InvalidParameterException("Signature store tag not found");
            targetNode.AppendChild(inputXml.ImportNode(signatureXml, true));

            return inputXml;
        }

    
        private static XmlDsigXPathTransform CreateXPathTransform(string xpath)
        {
            var xmlDocument = new XmlDocument();
            // Create an XmlElement for the XPath transform.
            XmlElement xPathElem = xmlDocument.CreateElement("XPath");
            // Set the XPath expression.
            xPathElem.InnerText = xpath;
            // Create a new XmlDsigXPathTransform and pass it the XML.
            var transform = new XmlDsigXPathTransform();
            // The node list holds just the XPath element, whose text becomes the transform's
            // expression.
            transform.LoadInnerXml(xPathElem.SelectNodes("."));

            return transform;
        }
    }
}
