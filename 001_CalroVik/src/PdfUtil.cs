using iText.IO.Font;
using iText.IO.Font.Constants;
using iText.IO.Image;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Signatures;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Certificates = System.Security.Cryptography.X509Certificates;

namespace CalroVik
{
    /// <summary>
    /// Signs the files of a request. Every signature is appended as an incremental update, so the
    /// earlier ones stay valid; a file that fails does not stop the others.
    /// </summary>
    public class PdfUtil
    {
        /// <summary>
        /// Receives progress lines.
        /// </summary>
        public Action<object> fnLog { get; set; }

        public List<PdfSignFileResult> sign_pdf(PdfSignRequest request, List<X509Certificate> chain)
        {
            ICipherParameters key = request.autoSelectCert ? LoadStoreCert(request.certInfo.issuerFilter, chain) : LoadCert(request.certInfo, chain);
            fnLog?.Invoke("证书：" + chain[0].SubjectDN);
            List<PdfSignFileResult> results = new List<PdfSignFileResult>();
            foreach (PdfSignFile file in request.files ?? new List<PdfSignFile>())
            {
                PdfSignFileResult result = new PdfSignFileResult() { srcFile = file.oriUrl, resultFile = file.saveUrl, tag = file.tag };
                try
                {
                    int count = SignFile(request, file, key, chain.ToArray());
                    result.success = true;
                    result.message = "签名成功：" + count + "处";
                }
                catch (Exception ex)
                {
                    result.message = ex.Message;
                }
                fnLog?.Invoke(file.oriUrl + "：" + result.message);
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Reads the PFX (a file or its Base64) and fills chain, signer first; parentCert completes
        /// a chain whose last certificate is not self-signed.
        /// </summary>
        private ICipherParameters LoadCert(PdfSignCertInfo certInfo, List<X509Certificate> chain)
        {
            if (!string.Equals(certInfo.type, "pfx", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("不支持的证书类型：" + certInfo.type);
            }
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            using (Stream s = new MemoryStream(ReadData(certInfo.content)))
            {
                store.Load(s, (certInfo.pwd ?? "").ToCharArray());
            }
            string alias = store.Aliases.First(a => store.IsKeyEntry(a));
            chain.AddRange(store.GetCertificateChain(alias).Select(c => c.Certificate));
            X509Certificate last = chain.Last();
            if (!string.IsNullOrEmpty(certInfo.parentCert) && !last.IssuerDN.Equivalent(last.SubjectDN))
            {
                chain.Add(new X509CertificateParser().ReadCertificate(ReadData(certInfo.parentCert)));
            }
            return store.GetKey(alias).Key;
        }

        /// <summary>
        /// Takes the first certificate with a private key in the current user's personal store
        /// whose issuer contains issuerFilter (when given).
        /// </summary>
        private ICipherParameters LoadStoreCert(string issuerFilter, List<X509Certificate> chain)
        {
            Certificates.X509Store store = new Certificates.X509Store(Certificates.StoreName.My, Certificates.StoreLocation.CurrentUser);
            store.Open(Certificates.OpenFlags.ReadOnly);
            Certificates.X509Certificate2 cert = store.Certificates.Cast<Certificates.X509Certificate2>()
                .FirstOrDefault(c => c.HasPrivateKey && (string.IsNullOrEmpty(issuerFilter) || c.Issuer.Contains(issuerFilter)));
            store.Close();
            if (cert == null)
            {
                throw new Exception("没有找到可用的本地证书");
            }
            chain.Add(DotNetUtilities.FromX509Certificate(cert));
            return DotNetUtilities.GetKeyPair(cert.PrivateKey).Private;
        }

        /// <summary>
        /// Signs the file's blank signature fields (with autoSignUdr; only signTag's when given)
        /// and then one new field per rect, and writes the result to saveUrl.
        /// </summary>
        private int SignFile(PdfSignRequest request, PdfSignFile file, ICipherParameters key, X509Certificate[] chain)
        {
            PdfSignPos pos = file.signPos ?? request.defaultSignPos ?? new PdfSignPos();
            byte[] pdf = ReadFile(file.oriUrl);
            List<string> fields = new List<string>();
            if (pos.autoSignUdr)
            {
                IList<string> blank = new SignatureUtil(new PdfDocument(new PdfReader(new MemoryStream(pdf)))).GetBlankSignatureNames();
                fields.AddRange(blank.Where(name => string.IsNullOrEmpty(pos.signTag) || name == pos.signTag));
            }
            List<PdfSignRect> rects = pos.signRects ?? new List<PdfSignRect>();
            if (fields.Count + rects.Count == 0)
            {
                throw new Exception("没有可签名的位置");
            }
            foreach (string name in fields)
            {
                pdf = Sign(pdf, request, key, chain, signer => signer.SetFieldName(name));
            }
            foreach (PdfSignRect r in rects)
            {
                pdf = Sign(pdf, request, key, chain, signer =>
                {
                    signer.SetFieldName(r.tag ?? pos.signTag ?? signer.GetNewSigFieldName());
                    signer.GetSignatureAppearance().SetPageRect(new Rectangle(r.rect[0], r.rect[1], r.rect[2], r.rect[3])).SetPageNumber(r.page);
                });
            }
            File.WriteAllBytes(file.saveUrl, pdf);
            return fields.Count + rects.Count;
        }

        private byte[] Sign(byte[] pdf, PdfSignRequest request, ICipherParameters key, X509Certificate[] chain, Action<PdfSigner> place)
        {
            using (MemoryStream output = new MemoryStream())
            {
                PdfSigner signer = new PdfSigner(new PdfReader(new MemoryStream(pdf)), output, new StampingProperties().UseAppendMode());
                place(signer);
                SetAppearance(signer, request.signAppearance ?? new PdfSignAppearance());
                IExternalSignature pks = new PrivateKeySignature(key, request.certInfo.hashAlgorithm);
                ITSAClient tsa = string.IsNullOrEmpty(request.tsaUrl) ? null : new TSAClientBouncyCastle(request.tsaUrl, request.tsaUser, request.tsaPwd);
                signer.SignDetached(new BouncyCastleDigest(), pks, chain, null, null, tsa, 0, PdfSigner.CryptoStandard.CMS);
                return output.ToArray();
            }
        }

        private void SetAppearance(PdfSigner signer, PdfSignAppearance sa)
        {
            PdfSignatureAppearance appearance = signer.GetSignatureAppearance()
                .SetReason(sa.reason).SetLocation(sa.location).SetContact(sa.contact);
            Rectangle box = appearance.GetPageRect();
            if (sa.customLayout != null)
            {
                DrawCustomLayout(new PdfCanvas(appearance.GetLayer2(), signer.GetDocument()), sa.customLayout, box);
                return;
            }
            PdfSignatureAppearance.RenderingMode mode = (PdfSignatureAppearance.RenderingMode)sa.renderingMode;
            if (mode == PdfSignatureAppearance.RenderingMode.GRAPHIC)
            {
                DrawImage(new PdfCanvas(appearance.GetLayer2(), signer.GetDocument()), new PdfWaterMarkParam()
                {
                    imageFileName = sa.imageUrl,
                    rect = new Rectangle(0, 0, box.GetWidth(), box.GetHeight()),
                    imageAlign = sa.imageAlign,
                    imageWidth = sa.imageWidth,
                    imageHeight = sa.imageHeight
                });
                return;
            }
            appearance.SetRenderingMode(mode).SetLayer2Text(sa.text).SetLayer2FontSize(sa.fontSize);
            if (sa.reasonCaption != null)
            {
                appearance.SetReasonCaption(sa.reasonCaption);
            }
            if (sa.locationCaption != null)
            {
                appearance.SetLocationCaption(sa.locationCaption);
            }
            if (mode == PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION)
            {
                appearance.SetSignatureGraphic(ImageDataFactory.Create(ReadFile(sa.imageUrl)));
            }
        }

        /// <summary>
        /// Draws the image in rect: at imageWidth x imageHeight (one of them alone keeps the
        /// aspect), or else as large as fits; across by imageAlign, centred upright.
        /// </summary>
        private void DrawImage(PdfCanvas canvas, PdfWaterMarkParam param)
        {
            ImageData image = ImageDataFactory.Create(ReadFile(param.imageFileName));
            Rectangle rect = param.rect;
            float ratio = image.GetWidth() / image.GetHeight();
            float w = param.imageWidth ?? (param.imageHeight * ratio) ?? Math.Min(rect.GetWidth(), rect.GetHeight() * ratio);
            float h = param.imageHeight ?? w / ratio;
            float x = rect.GetX() + (rect.GetWidth() - w) / 2;
            if (param.imageAlign == ImageAlign.LEFT)
            {
                x = rect.GetX();
            }
            else if (param.imageAlign == ImageAlign.RIGHT)
            {
                x = rect.GetX() + rect.GetWidth() - w;
            }
            canvas.AddImage(image, new Rectangle(x, rect.GetY() + (rect.GetHeight() - h) / 2, w, h), false);
        }

        /// <summary>
        /// Draws the columns side by side; a column without a width shares what the others leave.
        /// </summary>
        private void DrawCustomLayout(PdfCanvas canvas, AppearanceCustomLayout layout, Rectangle box)
        {
            List<CustomLayoutColumn> cols = layout.cols ?? new List<CustomLayoutColumn>();
            float fixedWidth = cols.Sum(c => c.width ?? 0);
            int free = cols.Count(c => c.width == null);
            float x = 0;
            foreach (CustomLayoutColumn col in cols)
            {
                float w = col.width ?? (box.GetWidth() - fixedWidth) / free;
                Rectangle area = new Rectangle(x, 0, w, box.GetHeight());
                if (!string.IsNullOrEmpty(col.imgUrl))
                {
                    DrawImage(canvas, new PdfWaterMarkParam() { imageFileName = col.imgUrl, rect = area });
                }
                if (!string.IsNullOrEmpty(col.text))
                {
                    DrawText(canvas, col, area);
                }
                x += w;
            }
        }

        /// <summary>
        /// Writes the column's lines centred upright in area; bold is stroked, italic slanted.
        /// </summary>
        private void DrawText(PdfCanvas canvas, CustomLayoutColumn col, Rectangle area)
        {
            float size = col.fontSize ?? 12;
            PdfFont font = PdfFontFactory.CreateFont(col.fontName ?? StandardFonts.HELVETICA, col.fontEncoding ?? PdfEncodings.WINANSI);
            System.Drawing.Color c = col.color ?? System.Drawing.Color.Black;
            Color color = new DeviceRgb(c.R, c.G, c.B);
            string[] lines = col.text.Replace("\r\n", "\n").Split('\n');
            float y = area.GetY() + (area.GetHeight() + lines.Length * size * 1.2f) / 2 - size;
            canvas.BeginText().SetFontAndSize(font, size).SetFillColor(color);
            if (col.bold)
            {
                canvas.SetTextRenderingMode(PdfCanvasConstants.TextRenderingMode.FILL_STROKE).SetStrokeColor(color).SetLineWidth(size / 30);
            }
            foreach (string line in lines)
            {
                canvas.SetTextMatrix(1, 0, col.italic ? 0.21f : 0, 1, area.GetX() + 2, y).ShowText(line);
                y -= size * 1.2f;
            }
            canvas.EndText();
        }

        /// <summary>
        /// A local file, or an http(s) URL.
        /// </summary>
        private static byte[] ReadFile(string url)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                using (WebClient client = new WebClient())
                {
                    return client.DownloadData(url);
                }
            }
            return File.ReadAllBytes(url);
        }

        /// <summary>
        /// A file's bytes, or the Base64 text itself.
        /// </summary>
        private static byte[] ReadData(string content)
        {
            return File.Exists(content) ? File.ReadAllBytes(content) : Convert.FromBase64String(content);
        }
    }
}
