/*
 * Runs the PDF signing command end to end and checks what it writes. Each test builds a small PDF
 * in its own temp directory and writes a sign command as JSON, sometimes wrapped as a base64 link.
 * The command runs either in process through PdfSignCmd.parse(...).exec or, through Start, as the
 * built executable under mono. The test then reopens each output with iTextSharp to check
 * signature names, validity, whole-file coverage, page and the drawn appearance. xUnit creates a
 * new instance for each test, so the constructor makes the directory and Dispose removes it with
 * everything in it. The timestamp tests start a Tsa server on a free port, and the
 * certificate-store test imports the signer into a certmgr store under a private HOME.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using CalroVik;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using TsaStub;
using Xunit;

public class SignTests : IDisposable
{
    /// <summary>
    /// Folder beside the test assembly that holds signer.pfx, stamp.png and ca.pem, which the
    /// commands below point at.
    /// </summary>
    static readonly string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
    /// <summary>
    /// A new Guid in "N" format is 32 hex digits without dashes, so each test instance gets its own
    /// directory and outputs never collide between tests.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Receives, as text, each message that exec passes to its callback during Run.
    /// </summary>
    readonly List<string> log = new List<string>();

    public SignTests()
    {
        Directory.CreateDirectory(dir);
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    string PathOf(string name) => Path.Combine(dir, name);

    /// <summary>A two-page A4 PDF, with blank signature fields on page 1.</summary>
    string MakePdf(params string[] blankFields) => MakePdfIn(dir, blankFields);

    /// <summary>
    /// The file name carries the field count, so two calls with the same count in one directory
    /// overwrite the same file, while calls with different counts do not.
    /// </summary>
    internal static string MakePdfIn(string dir, params string[] blankFields)
    {
        string path = Path.Combine(dir, "src" + blankFields.Length + ".pdf");
        using (var fs = new FileStream(path, FileMode.Create))
        {
            var doc = new Document(PageSize.A4);
            var writer = PdfWriter.GetInstance(doc, fs);
            doc.Open();
            doc.Add(new Paragraph("page one"));
            doc.NewPage();
            doc.Add(new Paragraph("page two"));
            for (int i = 0; i < blankFields.Length; i++)
            {
                var field = PdfFormField.CreateSignature(writer);
                // Field i gets corners (50, 600-100i) and (250, 680-100i): i=0 spans y 600..680
                // and i=1 spans y 500..580, so the fields stack downward 100 pt apart, each 200×80
                // pt.
                field.SetWidget(new Rectangle(50, 600 - 100 * i, 250, 680 - 100 * i), PdfAnnotation.HighlightInvert);
                field.FieldName = blankFields[i];
                field.Flags = PdfAnnotation.FLAGS_PRINT;
                field.SetPage();
                writer.AddAnnotation(field);
            }
            // Close finishes and writes the PDF, so it must run while the FileStream is still open
            // inside the using block.
            doc.Close();
        }
        return path;
    }

    /// <summary>
    /// Every rect sends the same four numbers; only page and tag vary. A null tag is still
    /// serialized as null, because JsonConvert includes null members by default.
    /// </summary>
    static object Rect(int page, string tag = null) => new { page, rect = new[] { 300f, 80f, 200f, 60f }, tag };

    /// <summary>
    /// With no appearance given, the command draws only the stamp image. Null defaultSignPos or
    /// parentCert are sent as JSON null rather than left out.
    /// </summary>
    internal static string Command(object files, object defaultSignPos = null, object appearance = null, string pwd = "secret", string parentCert = null) =>
        JsonConvert.SerializeObject(new
        {
            cmd = "sign",
            signRequest = new
            {
                certInfo = new { type = "pfx", content = Path.Combine(data, "signer.pfx"), pwd, parentCert },
                signAppearance = appearance ?? new { imageUrl = Path.Combine(data, "stamp.png") },
                defaultSignPos,
                files
            }
        });

    /// <summary>
    /// Standard base64 of the UTF-8 JSON after the scheme prefix; the parse test checks that a
    /// trailing "/" on such a link is also accepted.
    /// </summary>
    internal static string Link(string json) => "fennovan-sign://" + Convert.ToBase64String(Encoding.UTF8.GetBytes(json));

    /// <summary>
    /// Exceptions thrown by parse are not caught here, so a test can assert on them directly.
    /// </summary>
    CmdExecResult Run(string command) => PdfSignCmd.parse(command).exec(msg => log.Add(msg.ToString()));

    /// <summary>Each signature of the file: its name, whether it verifies, whether it covers the whole file, its page.</summary>
    static List<(string name, bool valid, bool whole, int page)> Signatures(string pdf)
    {
        var fields = new PdfReader(pdf).AcroFields;
        // GetFieldPositions returns, for each widget, the page followed by the rectangle, so
        // element [0] is the page of the first widget. Verify recomputes the digest and checks the
        // PKCS#7 signature.
        return fields.GetSignatureNames().Select(n => (n, fields.VerifySignature(n).Verify(),
            fields.SignatureCoversWholeDocument(n), (int)fields.GetFieldPositions(n)[0])).ToList();
    }

    /// <summary>The decoded content of every form XObject, where the signature's appearance is drawn.</summary>
    static string Appearance(string pdf)
    {
        var reader = new PdfReader(pdf);
        var text = new StringBuilder();
        // Object 0 is the head of the free list, so the scan starts at 1 and visits every other
        // cross-reference entry.
        for (int i = 1; i < reader.XrefSize; i++)
        {
            // The type pattern skips null and non-stream objects; only streams whose Subtype is
            // /Form are read.
            if (reader.GetPdfObject(i) is PrStream stream && PdfName.Form.Equals(stream.GetAsName(PdfName.Subtype)))
            {
                // GetStreamBytes undoes the stream filters; ASCII decoding keeps the PDF operators
                // and names that the assertions search for.
                text.Append(Encoding.ASCII.GetString(PdfReader.GetStreamBytes(stream)));
            }
        }
        return text.ToString();
    }

    [Fact]
    public void Sign_link_signs_every_file_on_the_asked_page()
    {
        string src = MakePdf();
        var files = new[]
        {
            new { oriUrl = src, saveUrl = PathOf("one.pdf"), tag = new { id = 1 } },
            new { oriUrl = src, saveUrl = PathOf("two.pdf"), tag = new { id = 2 } }
        };
        // Both files share one source and one default rect on page 2; wrapping as a link exercises
        // the base64 path.
        var result = Run(Link(Command(files, new { signRects = new[] { Rect(2) } })));

        Assert.True(result.success, string.Join("; ", result.details.Select(d => d.message)));
        Assert.Equal("签名成功！", result.message);
        Assert.Contains("Test Signer", result.subject);
        // The tags come back in the same order as the files; each id is cast to long because JSON
        // integers are read as Int64.
        Assert.Equal(new[] { 1L, 2L }, result.details.Select(d => (long)d.tag["id"]));
        foreach (var file in new[] { "one.pdf", "two.pdf" })
        {
            var sig = Signatures(PathOf(file)).Single();
            // A single signature must both verify and cover every byte of the file.
            Assert.True(sig.valid && sig.whole);
            Assert.Equal(2, sig.page);
        }
    }

    [Fact]
    public void Parse_takes_links_with_or_without_a_trailing_slash_and_plain_json()
    {
        string json = "{\"cmd\":\"start-http\",\"param\":\"8089\"}";
        foreach (var input in new[] { json, Link(json), Link(json) + "/" })
        {
            var cmd = PdfSignCmd.parse(input);
            Assert.True(cmd.isCmd(PdfSignCmd.cmd_start_http));
            Assert.Equal(8089, cmd.intParam);
        }
        // '*' is outside the base64 alphabet, so decoding throws FormatException, which parse lets
        // through.
        Assert.Throws<FormatException>(() => PdfSignCmd.parse("fennovan-sign://not*base64"));
    }

    /// <summary>Runs the program's start as its user does; returns its exit code and its result.</summary>
    static (int code, CmdExecResult result) Start(string argument, string home = null)
    {
        // The argument is wrapped in double quotes, and its inner quotes are escaped with
        // backslashes, so the JSON reaches the program as one intact argument.
        var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalroVik.exe") + "\" \"" + argument.Replace("\"", "\\\"") + "\"")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8
        };
        if (home != null)
        {
            // Overriding HOME points Mono's per-user certificate store at the given directory.
            info.EnvironmentVariables["HOME"] = home;
        }
        using (var process = Process.Start(info))
        {
            // Standard output is read to the end before WaitForExit, so a full pipe cannot block
            // the child while this side waits for it to exit. The output must be a single
            // CmdExecResult in JSON.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, JsonConvert.DeserializeObject<CmdExecResult>(output));
        }
    }

    [Fact]
    public void Start_reports_a_bad_link_an_unknown_command_or_no_port_as_a_failure()
    {
        var bad = Start("fennovan-sign://not*base64");
        // Each of the three failures must give exit code 1, whether the link cannot be decoded,
        // the command is unknown or no port is given.
        Assert.Equal(1, bad.code);
        Assert.False(bad.result.success);
        var unknown = Start("{\"cmd\":\"nope\"}");
        Assert.Equal(1, unknown.code);
        Assert.Equal("未知命令：nope", unknown.result.message);
        var noPort = Start("{\"cmd\":\"start-http\"}");
        Assert.Equal(1, noPort.code);
        Assert.False(noPort.result.success);
    }

    [Fact]
    public void File_signPos_wins_over_defaultSignPos()
    {
        string src = MakePdf();
        var files = new object[]
        {
            new { oriUrl = src, saveUrl = PathOf("own.pdf"), signPos = new { signRects = new[] { Rect(2) } } },
            new { oriUrl = src, saveUrl = PathOf("default.pdf") }
        };
        // The default position asks for page 1; the file that carries its own signPos must still
        // be signed on page 2.
        Assert.True(Run(Command(files, new { signRects = new[] { Rect(1) } })).success);
        Assert.Equal(2, Signatures(PathOf("own.pdf")).Single().page);
        Assert.Equal(1, Signatures(PathOf("default.pdf")).Single().page);
    }

    [Fact]
    public void Blank_fields_are_signed_with_autoSignUdr_and_signTag_picks_one()
    {
        string src = MakePdf("A", "B");
        // No position is given, so the blank fields A and B are signed in place and both
        // signatures verify.
        Assert.True(Run(Command(new[] { new { oriUrl = src, saveUrl = PathOf("all.pdf") } })).success);
        Assert.Equal(new[] { "A", "B" }, Signatures(PathOf("all.pdf")).Where(s => s.valid).Select(s => s.name).OrderBy(n => n));

        // signTag "B" signs only field B, and A stays blank.
        Assert.True(Run(Command(new[] { new { oriUrl = src, saveUrl = PathOf("b.pdf") } }, new { signTag = "B" })).success);
        Assert.Equal("B", Signatures(PathOf("b.pdf")).Single().name);
        Assert.Equal(new[] { "A" }, new PdfReader(PathOf("b.pdf")).AcroFields.GetBlankSignatureNames());

        // With autoSignUdr false and no rects there is nowhere to sign, so the file fails and its
        // detail carries the message.
        var none = Run(Command(new[] { new { oriUrl = src, saveUrl = PathOf("none.pdf") } }, new { autoSignUdr = false }));
        Assert.False(none.success);
        Assert.Equal("没有可签名的位置", none.details.Single().message);
    }

    [Fact]
    public void Two_rects_give_two_valid_signatures()
    {
        string src = MakePdf();
        var files = new[] { new { oriUrl = src, saveUrl = PathOf("twice.pdf") } };
        Assert.True(Run(Command(files, new { signRects = new[] { Rect(1, "First"), Rect(2) } })).success);
        var sigs = Signatures(PathOf("twice.pdf"));
        Assert.Equal(2, sigs.Count);
        Assert.All(sigs, s => Assert.True(s.valid));
        // The tagged signature on page 1 comes first, so the second signature appended after it
        // leaves it valid but no longer covering the whole file. Only the last one covers
        // everything.
        Assert.Equal((1, false), (sigs.Single(s => s.name == "First").page, sigs.Single(s => s.name == "First").whole));
        Assert.Equal((2, true), (sigs.Single(s => s.name != "First").page, sigs.Single(s => s.name != "First").whole));
    }

    [Fact]
    public void Failed_files_give_the_partial_or_the_total_failure_message()
    {
        string src = MakePdf();
        var pos = new { signRects = new[] { Rect(1) } };
        // One readable and one missing source file: the command reports failure with the partial
        // message, yet the good file is still written.
        var partial = Run(Command(new[]
        {
            new { oriUrl = src, saveUrl = PathOf("ok.pdf") },
            new { oriUrl = PathOf("missing.pdf"), saveUrl = PathOf("no.pdf") }
        }, pos));
        Assert.False(partial.success);
        Assert.Equal("部分pdf签名失败！", partial.message);
        Assert.Equal(new[] { true, false }, partial.details.Select(d => d.success));
        Assert.True(File.Exists(PathOf("ok.pdf")));

        // When every file fails, the total failure message is used instead.
        var all = Run(Command(new[] { new { oriUrl = PathOf("missing.pdf"), saveUrl = PathOf("no.pdf") } }, pos));
        Assert.False(all.success);
        Assert.Equal("签名失败！", all.message);
    }

    [Fact]
    public void A_wrong_pfx_password_fails_the_command()
    {
        var files = new[] { new { oriUrl = MakePdf(), saveUrl = PathOf("out.pdf") } };
        // A wrong pfx password raises an exception that is reported with a prefixed message, and
        // no output file is created.
        var result = Run(Command(files, new { signRects = new[] { Rect(1) } }, pwd: "wrong"));
        Assert.False(result.success);
        Assert.StartsWith("出现异常：", result.message);
        Assert.False(File.Exists(PathOf("out.pdf")));
    }

    [Fact]
    public void ParentCert_completes_a_chain_the_pfx_lacks()
    {
        var files = new[] { new { oriUrl = MakePdf(), saveUrl = PathOf("out.pdf") } };
        var pos = new { signRects = new[] { Rect(1) } };
        Assert.True(Run(Command(files, pos)).success);
        // Without parentCert the signature carries only the signer's certificate. The second run
        // overwrites the same output and adds the CA from ca.pem after the signer.
        Assert.Single(new PdfReader(PathOf("out.pdf")).AcroFields.VerifySignature("Signature1").Certificates);
        Assert.True(Run(Command(files, pos, parentCert: Path.Combine(data, "ca.pem"))).success);
        var chain = new PdfReader(PathOf("out.pdf")).AcroFields.VerifySignature("Signature1").Certificates;
        Assert.Equal(new[] { "CN=Test Signer,O=Fennovan", "CN=Test CA" }, chain.Select(c => c.SubjectDN.ToString()));
    }

    /// <summary>
    /// Each row gives a rendering mode, an optional text, something that must be drawn and
    /// something that must not. Mode 0 with no text falls back to the reason caption plus the
    /// reason. Modes 0 and 1 draw no image. Mode 3 shows no text at all, so " Tj" is absent.
    /// </summary>
    [Theory]
    [InlineData(0, "Hello stamp", "Hello stamp", "/img")]
    [InlineData(0, null, "Why: Approval", "/img")]
    [InlineData(1, null, "Signer", "/img")]
    [InlineData(2, null, "Why: Approval", null)]
    [InlineData(3, null, null, " Tj")]
    public void Rendering_modes_draw_their_appearance(int mode, string text, string drawn, string absent)
    {
        var files = new[] { new { oriUrl = MakePdf(), saveUrl = PathOf("out.pdf") } };
        var appearance = new
        {
            renderingMode = mode,
            text,
            imageUrl = Path.Combine(data, "stamp.png"),
            reason = "Approval",
            reasonCaption = "Why: ",
            fontSize = 8
        };
        Assert.True(Run(Command(files, new { signRects = new[] { Rect(1) } }, appearance)).success);
        Assert.True(Signatures(PathOf("out.pdf")).Single().valid);
        string content = Appearance(PathOf("out.pdf"));
        // When drawn is null (mode 3), the image reference is the only thing checked.
        Assert.Contains(drawn ?? "/img", content);
        if (mode == 1)
        {
            // Splitting on "Signer" into more than two pieces means the name appears at least
            // twice.
            Assert.True(content.Split(new[] { "Signer" }, StringSplitOptions.None).Length > 2, "the name beside the description");
        }
        if (mode >= 2)
        {
            Assert.Contains("/img", content);
        }
        if (absent != null)
        {
            Assert.DoesNotContain(absent, content);
        }
    }

    [Fact]
    public void Custom_layout_draws_its_columns_side_by_side()
    {
        var files = new[] { new { oriUrl = MakePdf(), saveUrl = PathOf("out.pdf") } };
        var layout = new
        {
            customLayout = new
            {
                cols = new object[]
                {
                    new { width = 60f, imgUrl = Path.Combine(data, "stamp.png") },
                    new { text = "Approved\nby Test", fontSize = 10f, color = "Blue", bold = true, italic = true }
                }
            }
        };
        Assert.True(Run(Command(files, new { signRects = new[] { Rect(1) } }, layout)).success);
        Assert.True(Signatures(PathOf("out.pdf")).Single().valid);
        string content = Appearance(PathOf("out.pdf"));
        // The "\n" in the column text breaks it into two lines, each shown with its own Tj.
        Assert.Contains("(Approved)Tj", content);
        Assert.Contains("(by Test)Tj", content);
        // "0 0 1 rg" is the PDF operator that sets the fill colour to RGB blue.
        Assert.Contains("0 0 1 rg", content);
        // The 0.21 shear in the text matrix is the slant drawn for italic, and the x of 62 starts
        // the text past the 60-wide image column.
        Assert.Contains("1 0 0.21 1 62 ", content);
        Assert.Contains("/img", content);
    }

    /// <summary>Signs a new PDF into saveUrl with a timestamp from the TSA at url, as user "stamper".</summary>
    CmdExecResult SignWithTsa(string url, string pwd, string saveUrl)
    {
        // Command does not produce the TSA fields, so they are added to the parsed JSON before it
        // is wrapped as a link.
        var command = JObject.Parse(Command(new[] { new { oriUrl = MakePdf(), saveUrl } }, new { signRects = new[] { Rect(1) } }));
        command["signRequest"]["tsaUrl"] = url;
        command["signRequest"]["tsaUser"] = "stamper";
        command["signRequest"]["tsaPwd"] = pwd;
        return Run(Link(command.ToString()));
    }

    [Fact]
    public void TsaUrl_adds_a_timestamp_token_whose_imprint_matches()
    {
        int port = HttpTests.FreePort();
        // The Tsa server accepts only user "stamper" with password "pass", and it is disposed once
        // signing returns.
        using (new Tsa(port, "stamper", "pass"))
        {
            Assert.True(SignWithTsa("http://localhost:" + port + "/", "pass", PathOf("ts.pdf")).success);
        }
        // "Signature1" is the name the single new signature gets, as the other tests also rely on.
        var pkcs7 = new PdfReader(PathOf("ts.pdf")).AcroFields.VerifySignature("Signature1");
        Assert.True(pkcs7.Verify());
        Assert.NotNull(pkcs7.TimeStampToken);
        // VerifyTimestampImprint checks that the token's message imprint matches the hash of this
        // signature.
        Assert.True(pkcs7.VerifyTimestampImprint());
    }

    [Fact]
    public void A_wrong_tsa_password_fails_the_file_with_its_message()
    {
        int port = HttpTests.FreePort();
        using (new Tsa(port, "stamper", "pass"))
        {
            var result = SignWithTsa("http://localhost:" + port + "/", "wrong", PathOf("ts.pdf"));
            Assert.False(result.success);
            // The wrong password gets an HTTP 401 back, which ends up in the file's detail
            // message, and no output is written.
            Assert.Contains("401", result.details.Single().message);
        }
        Assert.False(File.Exists(PathOf("ts.pdf")));
    }

    [Fact]
    public void AutoSelectCert_signs_with_the_store_certificate_that_issuerFilter_finds()
    {
        // Mono keeps a store certificate's private key only when certmgr imports it, and certmgr
        // reads only DER-encoded PKCS#12 with the older ciphers, as BouncyCastle writes it.
        string home = PathOf("home");
        var pfx = new Pkcs12StoreBuilder().SetUseDerEncoding(true).Build();
        using (var s = File.OpenRead(Path.Combine(data, "signer.pfx")))
        {
            pfx.Load(s, "secret".ToCharArray());
        }
        using (var s = File.Create(PathOf("der.pfx")))
        {
            pfx.Save(s, "secret".ToCharArray(), new SecureRandom());
        }
        // certmgr runs once for each action, both times into the My store under the private HOME.
        foreach (string action in new[] { "-importKey", "-add" })
        {
            var info = new ProcessStartInfo("certmgr", action + " -c -p secret My \"" + PathOf("der.pfx") + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["HOME"] = home;
            using (var process = Process.Start(info))
            {
                // Output is drained before waiting for the same pipe reason as in Start.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }
        var command = JObject.Parse(Command(new[] { new { oriUrl = MakePdf(), saveUrl = PathOf("out.pdf") } }, new { signRects = new[] { Rect(1) } }));
        command["signRequest"]["autoSelectCert"] = true;
        // certInfo is replaced, so no pfx is given and the certificate must be chosen from the
        // store by its issuer.
        command["signRequest"]["certInfo"] = new JObject { ["issuerFilter"] = "Test CA" };
        // This runs as a separate process so that the program reads the store under the overridden
        // HOME.
        var found = Start(command.ToString(Formatting.None), home);
        Assert.Equal(0, found.code);
        Assert.Contains("Test Signer", found.result.subject);
        Assert.True(Signatures(PathOf("out.pdf")).Single().valid);

        // A filter that matches no stored certificate gives exit code 1 and the exception message.
        command["signRequest"]["certInfo"]["issuerFilter"] = "Other CA";
        var none = Start(command.ToString(Formatting.None), home);
        Assert.Equal(1, none.code);
        Assert.Equal("出现异常：没有找到可用的本地证书", none.result.message);
    }
}
