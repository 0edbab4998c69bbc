// Stand-in for an RFC 3161 time-stamping authority (TSA), as no public one can be reached here:
// an HTTP listener on localhost that answers timestamp requests with real tokens, made by
// BouncyCastle from a certificate it creates at start, and that asks for the basic credentials
// it was started with. Start: mono TsaStub.exe PORT [USER PASSWORD]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;

namespace TsaStub
{
    public class Tsa : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string credentials;
        readonly TimeStampResponseGenerator responses;
        long serial;

        public static void Main(string[] args)
        {
            new Tsa(int.Parse(args[0]), args.Length > 2 ? args[1] : null, args.Length > 2 ? args[2] : null);
            Console.Error.WriteLine("TSA listening on http://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Creates the TSA's key and certificate and starts answering on localhost:port.</summary>
        public Tsa(int port, string user, string password)
        {
            credentials = user == null ? null : "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            RsaKeyPairGenerator keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair pair = keys.GenerateKeyPair();
            X509V3CertificateGenerator cert = new X509V3CertificateGenerator();
            X509Name name = new X509Name("CN=Stand-in TSA");
            cert.SetSerialNumber(BigInteger.One);
            cert.SetIssuerDN(name);
            cert.SetSubjectDN(name);
            cert.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cert.SetNotAfter(DateTime.UtcNow.AddYears(1));
            cert.SetPublicKey(pair.Public);
            cert.AddExtension(X509Extensions.ExtendedKeyUsage, true, new ExtendedKeyUsage(KeyPurposeID.id_kp_timeStamping));
            // The certificate is self-signed and made anew at each start, unlike a real TSA's,
            // which chains to a CA; tokens from this listener verify only against the certificate
            // embedded in them.
            X509Certificate tsaCert = cert.Generate(new Asn1SignatureFactory("SHA256WithRSA", pair.Private));
            TimeStampTokenGenerator tokens = new TimeStampTokenGenerator(pair.Private, tsaCert, TspAlgorithms.Sha256, "1.2.3.4.1");
            tokens.SetCertificates(CollectionUtilities.CreateStore(new[] { tsaCert }));
            responses = new TimeStampResponseGenerator(tokens, TspAlgorithms.Allowed);
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                if (credentials != null && context.Request.Headers["Authorization"] != credentials)
                {
                    context.Response.StatusCode = 401;
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"TSA\"");
                    context.Response.Close();
                    continue;
                }
                MemoryStream body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                TimeStampRequest request = new TimeStampRequest(body.ToArray());
                // Serial numbers restart at 1 with each process, so they are unique only within
                // one run, not across runs as a real TSA keeps them.
                byte[] answer = responses.Generate(request, BigInteger.ValueOf(++serial), DateTime.UtcNow).GetEncoded();
                context.Response.ContentType = "application/timestamp-reply";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
