/*
 * Loads an embedded HTML page into the ShowPanel browser, then, once that page has loaded, reads
 * an embedded CSV and parses each line into a date label and a Candle. The dates and the
 * JSON-serialized candles are passed to the page's getdatafromday script, and the panel size goes
 * to setheight and setwidth. Dates, Points and the line index now are shared by the load path and
 * by a 25 ms timer whose tick parses one more line and resends everything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

namespace IE
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        string[] alltext;
        /// <summary>
        /// Date labels built up by GetPoint, each followed by ",\r\n", and sent to the page as one
        /// string.
        /// </summary>
        string Dates;
        DispatcherTimer DT = new DispatcherTimer();
        /// <summary>
        /// Line index shared by LoadPoints and DT_Tick; LoadPoints leaves it at 0.
        /// </summary>
        int now = 1;
        List<Candle> Points = new List<Candle>();

        public MainWindow()
        {
            InitializeComponent();
            DT.Interval = TimeSpan.FromMilliseconds(25);
            DT.Tick += DT_Tick;
        }

        private void DT_Tick(object sender, EventArgs e)
        {
            // Parses the line at now and steps back one line, then resends all of Dates and
            // Points, so the page gets the whole data set on each tick and not just the new point.
            GetPoint(alltext[now]);
            now--;
            JavaScriptSerializer serializerTo = new JavaScriptSerializer();
            string data_To = serializerTo.Serialize(Points);
            ShowPanel.Document.InvokeScript("getdatafromday", new object[] { Dates, data_To });
        }

        /// <summary>
        /// 載入htnl內容到ShowPanel
        /// </summary>
        /// <returns></returns>
        private string GetBaseHtml()
        {
            var result = string.Empty;
            var uri = Assembly.GetExecutingAssembly().GetName().Name + ".InWeb.html";

            var assembly = Assembly.GetExecutingAssembly();
            using (var stream = assembly.GetManifestResourceStream(uri))
            {
                using (var reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }

            return result;
        }

        /// <summary>
        /// 載入ShowPanel的html內容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowPanel_Loaded(object sender, RoutedEventArgs e)
        {
            ShowPanel.DocumentText = GetBaseHtml();
        }

        private void CreateFromTXT()
        {
            string text = GetData();
            // Splitting on "\r" and "\n" separately leaves an empty entry inside each CRLF pair,
            // e.g. "a\r\nb" gives "a", "", "b"; GetPoint skips those blanks.
            alltext = text.Split(new string[] { "\r", "\n" }, StringSplitOptions.None);
        }

        private bool Has(string str1, string str2)
        {
            var result = false;
            // True only when str2 is no longer than str1 and consists entirely of '*'; an empty
            // str2 gives true unless str1 is also checked shorter.
            if (str2.Length > str1.Length)
                return result;
            else if (str2.Where(x => x == '*').Count() == str2.Length)
                return true;

            return result;
        }

        /// <summary>
        /// 去資料
        /// </summary>
        /// <returns></returns>
        private string GetData()
        {
            var result = string.Empty;
            var uri = Assembly.GetExecutingAssembly().GetName().Name + ".恒指期货期货历史数据.csv";

            var assembly = Assembly.GetExecutingAssembly();
            using (var stream = assembly.GetManifestResourceStream(uri))
            {
                using (var reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }

            return result;
        }

        /// <summary>
        /// Walks the lines from last to first and stops before index 0, so the first line is never
        /// parsed. This leaves the dates and the points in reverse file order, oldest first, in
        /// the same order.
        /// </summary>
        private void LoadPoints()
        {
            CreateFromTXT();
            now = alltext.Count() - 1;
            while (now > 0)
            {
                GetPoint(alltext[now]);
                now--;
            }
        }

        private void GetPoint(string text)
        {
            // Quotes become '}' and commas are dropped, including commas inside numbers, so
            // "a","1,2","b" becomes }a}}12}}b} and splitting on '}' puts the quoted values at the
            // odd indexes 1, 3, 5.
            string line = text.Replace("\"", "}").Replace(",","");
            if (!String.IsNullOrWhiteSpace(line))
            {
                var fields = line.Split('}');
                this.Dates = this.Dates + fields[1] + ",\r\n";
                // Column order follows those odd indexes: column 2 is the close, column 3 the
                // open, column 4 the high and column 5 the low, all kept as strings.
                Points.Add(new Candle { O = fields[5], C =fields[3], H=fields[7], L=fields[9]});
            }
        }

        private void ShowPanel_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            LoadPoints();
            JavaScriptSerializer serializerTo = new JavaScriptSerializer();
            string data_To = serializerTo.Serialize(Points);
            ShowPanel.Document.InvokeScript("getdatafromday", new object[] { Dates, data_To });
            ShowPanel.Document.InvokeScript("setheight", new object[] { $"{ShowPanel.Height}px"});
            ShowPanel.Document.InvokeScript("setwidth", new object[] { $"{ShowPanel.Width }px" });
            // Resize handling is attached only after the document exists, so its script calls
            // reach a loaded page.
            ShowPanel.SizeChanged += ShowPanel_SizeChanged;
        }

        private void ShowPanel_SizeChanged(object sender, EventArgs e)
        {
            if (ShowPanel !=null)
            {
                // Resizes subtract 50 px from each side, while the first sizing in
                // DocumentCompleted sends the full size.
                ShowPanel.Document.InvokeScript("setheight", new object[] { $"{ShowPanel.Height - 50}px" });
                ShowPanel.Document.InvokeScript("setwidth", new object[] { $"{ShowPanel.Width - 50}px" });
            }
        }
    }
}
