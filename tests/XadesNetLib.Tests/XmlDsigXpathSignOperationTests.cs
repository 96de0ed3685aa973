#region Using Directives

using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using XadesNetLib.XmlDsig.Operations.Signers;
using Xunit;

#endregion

namespace XadesNetLib.Tests
{
    /// <summary>
    /// Signs element a of a temp file into the store element, then checks that the signature covers
    /// only the selected node.
    /// </summary>
    public class XmlDsigXpathSignOperationTests
    {
        [Fact]
        public void SignsTheXpathNodeIntoTheStoreNode()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "<root><a>1</a><b>2</b><store/></root>");
            var key = RSA.Create();
            var document = new XmlDsigXpathSignOperation().Sign(path, key, "a", "store");

            var signedXml = new SignedXml(document);
            // SignedXml rejects the XPath transform during verification unless it is listed here.
            signedXml.SafeCanonicalizationMethods.Add(SignedXml.XmlDsigXPathTransformUrl);
            signedXml.LoadXml((XmlElement)document.SelectSingleNode("//store/*"));

            Assert.True(signedXml.CheckSignature(key));
            // Changing b leaves the signature valid, so b is outside the signed content.
            document.SelectSingleNode("//b").InnerText = "3";
            Assert.True(signedXml.CheckSignature(key));
            // Changing a breaks the digest.
            document.SelectSingleNode("//a").InnerText = "3";
            Assert.False(signedXml.CheckSignature(key));
            // No element c exists to hold the signature, so Sign throws.
            Assert.ThrowsAny<System.Exception>(() => new XmlDsigXpathSignOperation().Sign(path, key, "a", "c"));
        }
    }
}
