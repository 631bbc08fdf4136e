// Stand-in for the QLicense library (outside code that no package registry serves): only the members this program calls, written from its callers.

using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace QLicense
{
    /// <summary>
    /// Reads a licence: base64 of UTF-8 XML carrying an enveloped XML-DSig signature made with the
    /// private key of the given certificate. Only verification is offered; no licences are made here.
    /// </summary>
    public static class LicenseHandler
    {
        /// <summary>
        /// Returns the licence as licenseObjType with status VALID, or null with status INVALID and
        /// a message saying why. Never throws for bad input.
        /// </summary>
        public static LicenseEntity ParseLicenseFromBASE64String(Type licenseObjType, string licenseString, byte[] certPubKeyData, out LicenseStatus licStatus, out string validationMsg)
        {
            licStatus = LicenseStatus.INVALID;

            if (licenseObjType == null || !typeof(LicenseEntity).IsAssignableFrom(licenseObjType))
            {
                validationMsg = "The licence type is not a LicenseEntity";
                return null;
            }

            AsymmetricAlgorithm key;
            try
            {
                key = new X509Certificate2(certPubKeyData).PublicKey.Key;
            }
            catch (Exception)
            {
                validationMsg = "The verification certificate could not be loaded";
                return null;
            }

            string xml;
            try
            {
                xml = Encoding.UTF8.GetString(Convert.FromBase64String(licenseString)).TrimStart('\uFEFF');
            }
            catch (Exception)
            {
                validationMsg = "The licence is not valid base64 text";
                return null;
            }

            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.XmlResolver = null;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                {
                    doc.Load(reader);
                }
            }
            catch (Exception)
            {
                validationMsg = "The licence is not well-formed XML";
                return null;
            }

            XmlNodeList signatures = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count == 0)
            {
                validationMsg = "The licence is not signed";
                return null;
            }
            if (signatures.Count > 1)
            {
                validationMsg = "The licence has more than one signature";
                return null;
            }
            XmlElement signature = (XmlElement)signatures[0];

            try
            {
                SignedXml signedXml = new SignedXml(doc);
                signedXml.LoadXml(signature);

                // The one reference must be the whole document, so no part of it is left unsigned.
                if (signedXml.SignedInfo.References.Count != 1 || ((Reference)signedXml.SignedInfo.References[0]).Uri != "")
                {
                    validationMsg = "The licence signature does not cover the whole licence";
                    return null;
                }
                if (!signedXml.CheckSignature(key))
                {
                    validationMsg = "The licence signature is not valid";
                    return null;
                }
            }
            catch (Exception)
            {
                validationMsg = "The licence signature could not be checked";
                return null;
            }

            signature.ParentNode.RemoveChild(signature);

            LicenseEntity license;
            try
            {
                XmlSerializer serializer = new XmlSerializer(licenseObjType);
                using (XmlReader reader = new XmlNodeReader(doc))
                {
                    license = serializer.Deserialize(reader) as LicenseEntity;
                }
            }
            catch (Exception)
            {
                license = null;
            }
            if (license == null)
            {
                validationMsg = "The licence content could not be read";
                return null;
            }

            licStatus = LicenseStatus.VALID;
            validationMsg = "The licence is valid";
            return license;
        }
    }
}
