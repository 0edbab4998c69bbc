using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using UDR;

namespace OpenXmlExportExcel_Tools
{
    /// <summary>
    /// The screen's resolution and scaling, used to turn the host's pixels into points.
    /// </summary>
    public static class PrimaryScreen
    {
        static readonly Graphics graphics = Graphics.FromImage(new Bitmap(1, 1));
        public static Graphics GetGraphics
        {
            get { return graphics; }
        }
        public static float DpiX
        {
            get { return graphics.DpiX; }
        }
        public static float DpiY
        {
            get { return graphics.DpiY; }
        }
        /// <summary>Physical screen pixels per logical pixel, read once from the screen.</summary>
        public static readonly float ScaleX = Screen.PrimaryScreen.Bounds.Width / (float)SystemInformation.PrimaryMonitorSize.Width;
        public static readonly float ScaleY = Screen.PrimaryScreen.Bounds.Height / (float)SystemInformation.PrimaryMonitorSize.Height;
    }

    public static class YtLabelXY
    {
        /// <summary>Size of the text in pixels, rounded up.</summary>
        public static Size GetStringSize(Graphics g, string text, Font font)
        {
            return Size.Ceiling(g.MeasureString(text, font));
        }
    }

    /// <summary>
    /// Turns the host's pictures, which arrive as GDI bitmap handles, into images.
    /// </summary>
    public static class IPictureConverter
    {
        public static Image IPictureToImage(stdole.IPictureDisp picture)
        {
            return picture == null ? null : ImageFromhbitmap((IntPtr)picture.Handle);
        }
        public static Image ImageFromhbitmap(IntPtr hBitmap)
        {
            return hBitmap == IntPtr.Zero ? null : Image.FromHbitmap(hBitmap);
        }
    }

    /// <summary>A plain text log file; lines are appended with their time.</summary>
    public class log
    {
        StreamWriter writer;
        public log() : this(Path.Combine(Path.GetTempPath(), "exportexcel_log.txt"))
        {
        }
        public log(string path)
        {
            writer = new StreamWriter(path, true);
        }
        public void Write(string msg)
        {
            writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + msg);
            writer.Flush();
        }
        public void CloseLog()
        {
            writer.Close();
        }
    }

    /// <summary>Helpers over the host's sheet collection.</summary>
    public class UdrFun : IDisposable
    {
        public IWorksheetCollection sheets;
        HashSet<string> usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Number of cells in all sheets of the collection.</summary>
        public int GetWorksheetCollectionCellCounts()
        {
            int count = 0;
            for (int i = 0; i < sheets.Count; i++)
            {
                count += sheets[i].RowCount * sheets[i].ColCount;
            }
            return count;
        }

        /// <summary>
        /// A name Excel accepts: without : \ / ? * [ ], not blank, at most 31 characters, and not
        /// given before in this export (a number in brackets is added to a repeat).
        /// </summary>
        public string GetSheetName(string name)
        {
            foreach (char c in @":\/?*[]")
            {
                name = (name ?? "").Replace(c, '_');
            }
            name = name.Trim().Trim('\'');
            if (name.Length == 0)
            {
                name = "Sheet";
            }
            if (name.Length > 31)
            {
                name = name.Substring(0, 31);
            }
            string unique = name;
            for (int n = 2; usedNames.Contains(unique); n++)
            {
                string suffix = "(" + n + ")";
                unique = name.Substring(0, Math.Min(name.Length, 31 - suffix.Length)) + suffix;
            }
            usedNames.Add(unique);
            return unique;
        }

        public void Dispose()
        {
            sheets = null;
            usedNames.Clear();
        }
    }

    /// <summary>The progress window shown while the sheets are exported.</summary>
    public class ShowTipMsg : Form
    {
        Label tip = new Label() { Dock = DockStyle.Top, Height = 30 };
        ProgressBar bar = new ProgressBar() { Dock = DockStyle.Bottom };

        public ShowTipMsg()
        {
            Text = "Export";
            Size = new Size(360, 100);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(tip);
            Controls.Add(bar);
        }
        /// <summary>
        /// Shows the window over owner. A window that is not one of this program's forms, such as
        /// the desktop, leaves it unowned: Mono's Form.Show takes only its own forms as owners.
        /// </summary>
        public new void Show(IWin32Window owner)
        {
            base.Show(Control.FromHandle(owner.Handle));
        }
        public void SetTip(string text)
        {
            tip.Text = text;
            tip.Refresh();
        }
        public void SetArea(int min, int max)
        {
            bar.Minimum = min;
            bar.Maximum = max;
        }
        public void SetCurNum(int num)
        {
            bar.Value = num;
        }
    }

    /// <summary>A window handle given as an owner.</summary>
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }
        public IntPtr Handle { get; private set; }
    }

    /// <summary>The test window that ShowMsg opens.</summary>
    public class TestDlg : Form
    {
        public TestDlg()
        {
            Text = "TestDlg";
        }
    }
}
