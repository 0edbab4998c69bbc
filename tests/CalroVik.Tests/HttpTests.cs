/*
 * Runs the built CalroVik.exe under mono as a separate process with the start-http command, then
 * drives it over HTTP the way a client would. Each request body is posted with WebClient, and the
 * JSON reply is read back as a CmdExecResult. Every test instance gets its own temporary folder,
 * made in the constructor and deleted in Dispose, for the source and signed PDFs. The single test
 * signs a real file and checks that the signature verifies. It then checks that malformed and
 * unknown commands fail without stopping the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CalroVik;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using Xunit;

// Both classes first touch iTextSharp's large static tables (PageSize) from their own threads;
// Mono now and then fails that concurrent type initialization ("Method has zero rva").
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HttpTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    public HttpTests()
    {
        Directory.CreateDirectory(dir);
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Binding to port 0 lets the OS choose a free loopback port; the listener is stopped at once
    /// so that the server process can bind that number itself.
    /// </summary>
    internal static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static CmdExecResult Post(int port, string body)
    {
        using (var client = new WebClient { Encoding = Encoding.UTF8 })
        {
            return JsonConvert.DeserializeObject<CmdExecResult>(client.UploadString("http://localhost:" + port + "/", body));
        }
    }

    [Fact]
    public void Start_http_serves_sign_commands_and_goes_on_after_bad_ones()
    {
        int port = FreePort();
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalroVik.exe");
        // The single quoted argument reaches the program as {"cmd":"start-http","param":"5000"}
        // when port is 5000; the backslash-escaped quotes keep the JSON one argument for mono.
        var info = new ProcessStartInfo("mono", "\"" + exe + "\" \"{\\\"cmd\\\":\\\"start-http\\\",\\\"param\\\":\\\"" + port + "\\\"}\"")
        {
            UseShellExecute = false,
            RedirectStandardError = true
        };
        using (var server = Process.Start(info))
        {
            try
            {
                // Blocks until the server writes its first stderr line, so no request is posted
                // before it listens.
                Assert.StartsWith("listening on", server.StandardError.ReadLine());
                string src = SignTests.MakePdfIn(dir);
                string signed = Path.Combine(dir, "signed.pdf");
                string sign = SignTests.Command(new[] { new { oriUrl = src, saveUrl = signed } },
                    new { signRects = new[] { new { page = 1, rect = new[] { 300f, 80f, 200f, 60f } } } });

                var result = Post(port, sign);
                Assert.True(result.success, result.message);
                var fields = new PdfReader(signed).AcroFields;
                // Single() also fails the test if the file holds no signature or more than one.
                Assert.True(fields.VerifySignature(fields.GetSignatureNames().Single()).Verify());

                Assert.False(Post(port, "not a command").success);
                // An unknown cmd must come back with exactly this message, echoing the command
                // name.
                Assert.Equal("未知命令：nope", Post(port, "{\"cmd\":\"nope\"}").message);
                // A later good command still succeeds, so the earlier failures left the server
                // running.
                Assert.True(Post(port, SignTests.Link(sign)).success);
            }
            finally
            {
                // Killing in finally keeps the child process from outliving a failed assertion.
                server.Kill();
            }
        }
    }
}
