/*
 * Signs an XML file in a fixed order: load, add a reference, compute, then let a subclass place
 * the signature. Subclasses decide what gets referenced and where the Signature element ends up.
 */
#region Using Directives

using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

#endregion

namespace XadesNetLib.XmlDsig.Operations.Signers
{
    public abstract class XmlDsigSignOperation
    {
        public XmlDocument Sign(string inputPath, AsymmetricAlgorithm signingKey, string xpathToNodeToSign, string nodeStoreSignatureTag)
        {
            // Whitespace is kept so the bytes digested here match the document a verifier reloads.
            var document = new XmlDocument { PreserveWhitespace = true };
            document.Load(inputPath);

            var signedXml = new SignedXml(document) { SigningKey = signingKey };
            // The reference must exist before ComputeSignature, which digests every added
            // reference.
            CreateAndAddReferenceTo(signedXml, document, inputPath, xpathToNodeToSign);
            signedXml.ComputeSignature();

            // The Signature element from GetXml is not yet in the document; the subclass inserts
            // it.
            return BuildFinalSignedXmlDocument(document, signedXml.GetXml(), nodeStoreSignatureTag);
        }

        protected abstract void CreateAndAddReferenceTo(SignedXml signedXml, XmlDocument document, string inputPath, string xpathToNodeToSign);

        protected abstract XmlDocument BuildFinalSignedXmlDocument(XmlDocument inputXml, XmlElement signatureXml, string nodeStoreSignatureTag);
    }
}
