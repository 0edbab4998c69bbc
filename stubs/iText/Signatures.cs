// Stand-in for iText 7's signatures module (iText.Signatures), which NuGet does not serve here:
// only the members CalroVik calls, handing the work on to iTextSharp.LGPLv2.Core (PdfStamper's
// signature appearance and MakeSignature.SignDetached) and BouncyCastle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iText.IO.Image;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Xobject;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Lgpl = iTextSharp.text;

namespace iText.Signatures
{
    public interface IExternalSignature : Lgpl.pdf.security.IExternalSignature
    {
    }

    /// <summary>Signs with a private key held in memory.</summary>
    public class PrivateKeySignature : IExternalSignature
    {
        readonly ICipherParameters pk;
        readonly string hashAlgorithm;
        readonly string encryptionAlgorithm;

        public PrivateKeySignature(ICipherParameters pk, string hashAlgorithm)
        {
            this.pk = pk;
            this.hashAlgorithm = hashAlgorithm;
            encryptionAlgorithm = pk is RsaKeyParameters ? "RSA" : pk is ECPrivateKeyParameters ? "ECDSA" : "DSA";
        }
        public string GetHashAlgorithm() => hashAlgorithm;
        public string GetEncryptionAlgorithm() => encryptionAlgorithm;
        public byte[] Sign(byte[] message)
        {
            ISigner signer = SignerUtilities.GetSigner(hashAlgorithm.Replace("-", "") + "with" + encryptionAlgorithm);
            signer.Init(true, pk);
            signer.BlockUpdate(message, 0, message.Length);
            return signer.GenerateSignature();
        }
    }

    /// <summary>Names the digest provider; the digests themselves are BouncyCastle's, computed while signing.</summary>
    public interface IExternalDigest
    {
    }

    public class BouncyCastleDigest : IExternalDigest
    {
    }

    public interface ICrlClient : Lgpl.pdf.security.ICrlClient
    {
    }

    public interface IOcspClient : Lgpl.pdf.IOcspClient
    {
    }

    public interface ITSAClient : Lgpl.pdf.ITsaClient
    {
    }

    /// <summary>Asks the TSA at url for RFC 3161 tokens, with basic credentials when a user is given.</summary>
    public class TSAClientBouncyCastle : Lgpl.pdf.TsaClientBouncyCastle, ITSAClient
    {
        public TSAClientBouncyCastle(string url, string username, string password) : base(url, username, password)
        {
        }
    }

    public class SignatureUtil
    {
        readonly Lgpl.pdf.AcroFields fields;
        public SignatureUtil(PdfDocument document)
        {
            fields = document.reader.AcroFields;
        }
        /// <summary>The signature fields that hold no signature yet.</summary>
        public IList<string> GetBlankSignatureNames() => fields.GetBlankSignatureNames();
    }

    /// <summary>
    /// The look of a signature. The description modes write text (and the signature graphic) on
    /// layer 2; a caller that draws on GetLayer2() itself, as for a graphic, keeps its drawing.
    /// </summary>
    public class PdfSignatureAppearance
    {
        public enum RenderingMode
        {
            DESCRIPTION,
            NAME_AND_DESCRIPTION,
            GRAPHIC_AND_DESCRIPTION,
            GRAPHIC
        }

        internal readonly Lgpl.pdf.PdfSignatureAppearance sap;
        readonly Lgpl.pdf.PdfReader reader;
        internal string fieldName;
        bool placed;
        bool layer2Drawn;
        Rectangle pageRect;
        int pageNumber = 1;
        RenderingMode renderingMode = RenderingMode.DESCRIPTION;
        string layer2Text;
        float layer2FontSize;
        string reasonCaption = "Reason: ";
        string locationCaption = "Location: ";

        internal PdfSignatureAppearance(Lgpl.pdf.PdfSignatureAppearance sap, Lgpl.pdf.PdfReader reader)
        {
            this.sap = sap;
            this.reader = reader;
            sap.Acro6Layers = true;
        }

        public PdfSignatureAppearance SetReason(string reason) { sap.Reason = reason; return this; }
        public PdfSignatureAppearance SetLocation(string location) { sap.Location = location; return this; }
        public PdfSignatureAppearance SetContact(string contact) { sap.Contact = contact; return this; }
        public PdfSignatureAppearance SetPageRect(Rectangle rect) { pageRect = rect; return this; }
        public PdfSignatureAppearance SetPageNumber(int page) { pageNumber = page; return this; }
        public PdfSignatureAppearance SetRenderingMode(RenderingMode mode) { renderingMode = mode; return this; }
        public PdfSignatureAppearance SetLayer2Text(string text) { layer2Text = text; return this; }
        public PdfSignatureAppearance SetLayer2FontSize(float size) { layer2FontSize = size; return this; }
        public PdfSignatureAppearance SetReasonCaption(string caption) { reasonCaption = caption; return this; }
        public PdfSignatureAppearance SetLocationCaption(string caption) { locationCaption = caption; return this; }
        public PdfSignatureAppearance SetSignatureGraphic(ImageData image) { sap.SignatureGraphic = image.Image; return this; }

        /// <summary>The field's rectangle on its page.</summary>
        public Rectangle GetPageRect()
        {
            Place();
            var r = sap.PageRect;
            return new Rectangle(r.Left, r.Bottom, r.Width, r.Height);
        }

        /// <summary>The layer drawn over the field, in the field's own space (0, 0, width, height).</summary>
        public PdfFormXObject GetLayer2()
        {
            Place();
            layer2Drawn = true;
            return new PdfFormXObject(sap.GetLayer(2));
        }

        /// <summary>Puts the signature on the named blank field, or on a new field at the page rect.</summary>
        internal void Place()
        {
            if (placed)
            {
                return;
            }
            if (fieldName != null && reader.AcroFields.GetBlankSignatureNames().Contains(fieldName))
            {
                sap.SetVisibleSignature(fieldName);
            }
            else if (pageRect != null)
            {
                sap.SetVisibleSignature(new Lgpl.Rectangle(pageRect.GetX(), pageRect.GetY(),
                    pageRect.GetX() + pageRect.GetWidth(), pageRect.GetY() + pageRect.GetHeight()), pageNumber, fieldName);
            }
            placed = true;
        }

        /// <summary>Writes the description of the signer unless layer 2 was drawn by the caller.</summary>
        internal void Describe(X509Certificate signer)
        {
            if (layer2Drawn)
            {
                return;
            }
            string name = signer.SubjectDN.GetValueList(X509Name.CN).FirstOrDefault() ?? signer.SubjectDN.ToString();
            sap.Render = renderingMode == RenderingMode.NAME_AND_DESCRIPTION ? Lgpl.pdf.PdfSignatureAppearance.SignatureRender.NameAndDescription
                : renderingMode == RenderingMode.GRAPHIC_AND_DESCRIPTION ? Lgpl.pdf.PdfSignatureAppearance.SignatureRender.GraphicAndDescription
                : Lgpl.pdf.PdfSignatureAppearance.SignatureRender.Description;
            sap.Layer2Text = layer2Text ?? "Digitally signed by " + name + "\nDate: " + sap.SignDate.ToString("yyyy.MM.dd HH:mm:ss zzz")
                + (string.IsNullOrEmpty(sap.Reason) ? "" : "\n" + reasonCaption + sap.Reason)
                + (string.IsNullOrEmpty(sap.Location) ? "" : "\n" + locationCaption + sap.Location);
            if (layer2FontSize > 0)
            {
                sap.Layer2Font = new Lgpl.Font(Lgpl.Font.HELVETICA, layer2FontSize);
            }
            if (layer2FontSize > 0 && renderingMode == RenderingMode.NAME_AND_DESCRIPTION)
            {
                // The library would draw the description at the name's fitted size: draw both halves here.
                var n2 = sap.GetLayer(2);
                var r = sap.Rect;
                var nameFont = new Lgpl.Font(Lgpl.Font.HELVETICA);
                nameFont.Size = Lgpl.pdf.PdfSignatureAppearance.FitText(nameFont, name, new Lgpl.Rectangle(r.Width / 2 - 4, r.Height - 4), -1, 0);
                Column(n2, name, nameFont, 2, r.Width / 2 - 2, r.Height - 2);
                Column(n2, sap.Layer2Text, sap.Layer2Font, r.Width / 2 + 2, r.Width - 2, r.Height - 2);
            }
        }

        static void Column(Lgpl.pdf.PdfTemplate layer, string text, Lgpl.Font font, float left, float right, float top)
        {
            var ct = new Lgpl.pdf.ColumnText(layer);
            ct.SetSimpleColumn(new Lgpl.Phrase(text, font), left, 2, right, top, font.Size, Lgpl.Element.ALIGN_LEFT);
            ct.Go();
        }
    }

    public class PdfSigner
    {
        public enum CryptoStandard
        {
            CMS,
            CADES
        }

        readonly PdfDocument document;
        readonly PdfSignatureAppearance appearance;

        public PdfSigner(PdfReader reader, Stream outputStream, StampingProperties properties)
        {
            var stamper = Lgpl.pdf.PdfStamper.CreateSignature(reader.reader, outputStream, '\0', null, properties.append);
            appearance = new PdfSignatureAppearance(stamper.SignatureAppearance, reader.reader);
            document = new PdfDocument(reader);
        }

        /// <summary>An existing blank field to sign, or the name of the new field.</summary>
        public void SetFieldName(string fieldName)
        {
            appearance.fieldName = fieldName;
        }
        public string GetNewSigFieldName() => appearance.sap.GetNewSigName();
        public PdfSignatureAppearance GetSignatureAppearance() => appearance;
        public PdfDocument GetDocument() => document;

        /// <summary>Signs (CMS, detached) and writes the document to the output stream.</summary>
        public void SignDetached(IExternalDigest externalDigest, IExternalSignature externalSignature, X509Certificate[] chain,
            ICollection<ICrlClient> crlList, IOcspClient ocspClient, ITSAClient tsaClient, int estimatedSize, CryptoStandard sigtype)
        {
            appearance.Place();
            appearance.Describe(chain[0]);
            Lgpl.pdf.security.MakeSignature.SignDetached(appearance.sap, externalSignature, chain,
                crlList?.Cast<Lgpl.pdf.security.ICrlClient>().ToList(), ocspClient, tsaClient, estimatedSize,
                sigtype == CryptoStandard.CMS ? Lgpl.pdf.security.CryptoStandard.Cms : Lgpl.pdf.security.CryptoStandard.Cades);
        }
    }
}
