/*
 * Signs an XML file with an RSA key read from a PEM file, using arguments input path, key path,
 * XPath and store tag, and prints the result.
 */
#:project ../src/XadesNetLib

using System.Security.Cryptography;
using XadesNetLib.XmlDsig.Operations.Signers;

var key = RSA.Create();
key.ImportFromPem(File.ReadAllText(args[1]));
Console.WriteLine(new XmlDsigXpathSignOperation().Sign(args[0], key, args[2], args[3]).OuterXml);
