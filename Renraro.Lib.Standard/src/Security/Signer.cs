/*
 * Signs and verifies license XML with an enveloped XML digital signature, using RSA keys through
 * System.Security.Cryptography.Xml. Sign appends a Signature element to the document root that
 * covers the whole document. Authenticate finds that single element again and checks it against a
 * key, throwing when it does not match.
 */
using System;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Security.Cryptography;
using Renraro.Security;

namespace Renraro.Security
{
    public class Signer
    {
        public Signer(){}

        /// <summary>
        /// The private key must be in the RSA XML key format that FromXmlString reads. The document
        /// is modified in place.
        /// </summary>
        public static void Sign(XmlDocument document, string privateKey)
        {
            RSA key = RSA.Create();
            key.FromXmlString(privateKey);

            Sign(document, key);
        }

        public static void Sign(XmlDocument document, RSA key)
        {
            SignedXml signedXml = new SignedXml(document);
            signedXml.SigningKey = key;
            signedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
            signedXml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315"; // Need C14N as there will be white spaces

            // The empty URI references the whole document. The enveloped transform strips the
            // Signature element itself before hashing, so signing and verifying hash the same
            // content.
            Reference reference = new Reference("");//As we sign whole xml content.
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform(false)); //Add enveloped signature transform for above reference (as we embedding the signature as well inside xml data)
            signedXml.AddReference(reference);

            signedXml.ComputeSignature();

            // Appended only after ComputeSignature, so the signature element is never part of what
            // it signs.
            document.DocumentElement.AppendChild(signedXml.GetXml());
        }

        public static void Authenticate(XmlDocument document, RSA key)
        {
            SignedXml signedXml = new SignedXml(document);
            signedXml.LoadXml(getSignature(document));

            if (!signedXml.CheckSignature(key))
            {
                throw new Exception("The signature of the certificate in the licence is not valid");
            }                
        }

        private static XmlElement getSignature(XmlDocument document)
        {
            XmlNodeList nodeList = document.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#");
            // Exactly one Signature element in the XML-DSig namespace must exist. Zero or several
            // yield null.
            if (nodeList.Count == 1)
            {
                return nodeList[0] as XmlElement;
            }
            else
            {
                return null;
            }
        }
    }
}
