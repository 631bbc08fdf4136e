/*
 * Checks that licences not signed by the configured key are refused, both when parsed directly
 * through LicenseHandler and when pasted into the Activation dialog. LicenseXml serialises a
 * MyLicense with both features on, and Base64 turns it into a licence string. Parse also asserts
 * that no licence object comes back. Box rebuilds the "header: text" a message box shows in the
 * current language, so the dialog's messages can be compared exactly.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CYVATRA.Dialogs;
using CYVATRA.License;
using QLicense;
using SharedLicense;
using Xunit;

using MessageCode = CYVATRA.Dialogs.Messages.MessageCode;

namespace CYVATRA.Tests
{
    public class LicenseTests
    {
        private static XmlDocument LicenseXml()
        {
            var doc = new XmlDocument();
            doc.LoadXml(Preferences.ObjectToXml(new MyLicense { EnableMultidevice = true, EnableTemplates = true }));
            return doc;
        }

        private static string Base64(XmlDocument doc)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(doc.OuterXml));
        }

        private static LicenseStatus Parse(string text, out string msg)
        {
            LicenseStatus status;
            var lic = LicenseHandler.ParseLicenseFromBASE64String(typeof(MyLicense), text, Preferences.Instance.getLicenseKey(), out status, out msg);
            // Every refusal must return null as well as the INVALID status.
            Assert.Null(lic);
            return status;
        }

        private static string Box(MessageCode code)
        {
            var m = Messages.Instance.getMessage(code);
            int lang = Preferences.Instance.GetLangId();
            return m.header[lang] + ": " + m.text[lang];
        }

        [Fact]
        public void ParseRefusesOtherKeyUnsignedAndGarbage()
        {
            // Signed well, but by a key made here and thrown away, not the certificate's.
            var doc = LicenseXml();
            // A throwaway 2048-bit key gives a signature that is valid in itself but cannot match
            // the certificate key passed to the parser.
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                var signed = new SignedXml(doc) { SigningKey = rsa };
                // The empty URI references the whole document, and the enveloped transform leaves
                // the signature element out of what is signed, so it can be appended below.
                var reference = new Reference("");
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signed.AddReference(reference);
                signed.ComputeSignature();
                doc.DocumentElement.AppendChild(doc.ImportNode(signed.GetXml(), true));
            }
            string msg;
            Assert.Equal(LicenseStatus.INVALID, Parse(Base64(doc), out msg));
            // Refused at the signature check, so the licence itself was read.
            Assert.Equal("The licence signature is not valid", msg);

            Assert.Equal(LicenseStatus.INVALID, Parse(Base64(LicenseXml()), out msg));
            Assert.Equal("The licence is not signed", msg);
            // Text that is not Base64 is refused too; its message is not checked.
            Assert.Equal(LicenseStatus.INVALID, Parse("not a licence", out msg));
        }

        [Fact]
        public void ActivationRefusesEmptyAndWrongCodesAndWritesNothing()
        {
            string path = Preferences.Instance.GetLicensePath();
            // The test needs no licence file to exist beforehand, so it fails on a machine that
            // already holds one.
            Assert.False(File.Exists(path));
            using (var boxes = new MessageBoxes())
            using (var form = new Activation { CertificatePublicKeyData = Preferences.Instance.getLicenseKey() })
            {
                form.Show();
                var code = form.Controls.OfType<TextBox>().Single();
                // The first click is made with the code box empty and the second with an unsigned
                // licence; the two messages must come in that order.
                form.AcceptButton.PerformClick();
                code.Text = Base64(LicenseXml());
                form.AcceptButton.PerformClick();

                Assert.Equal(new[] { Box(MessageCode.INFO_LICENSE_EMPTY), Box(MessageCode.INFO_LICENSE_WRONG) }, boxes.Shown);
                // The dialog stays open, without an OK result, so the user can try another code.
                Assert.True(form.Visible);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
            Assert.False(File.Exists(path));
            // Neither the configured path nor license.lic in the licence folder may appear after
            // refused codes.
            Assert.False(File.Exists(Path.Combine(Preferences.Instance.GetLicenseDir(), "license.lic")));
        }
    }
}
