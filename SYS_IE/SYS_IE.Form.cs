/*
 * Lets the user pick an .xlsx workbook and imports it on a background STA thread while the form
 * stays responsive. Load reads the table layouts of mt_prefix and mt_prefix_type into Ds through
 * the adapters in Da. btnImport_Click copies the path into FilePath, locks both buttons and starts
 * IMP_MT_PREFIX. The worker reports through CountRows, CountImport and ProgressValue, which
 * ShowProgress turns into text and a bar position. EndProcess unlocks the form for another try,
 * while CloseForm reports success and closes it; ResetProgress and ShowProgress touch controls
 * directly and must run on the form's thread.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CustomClass;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MySql.Data.MySqlClient;
using OfficeOpenXml;

namespace IE
{
    /// <summary>
    /// The prefix import form: a workbook chosen with Browse is imported by IMP_MT_PREFIX on a
    /// worker thread, and the progress is shown in pbPro, lblLoading and lblPer.
    /// </summary>
    public partial class SYS_IE : Form
    {
        /// <summary>
        /// Tables are reached by position elsewhere (Owner.Ds.Tables[n]), so the order of the
        /// FillSchema calls in SYS_IE_Load decides which table each index means.
        /// </summary>
        public DataSet Ds = new DataSet();
        /// <summary>
        /// Da[i] reads the table at the same position in Ds.
        /// </summary>
        public MySqlDataAdapter[] Da;
        public string FN = "MT_PREFIX";
        /// <summary>
        /// Copied from txtFile on the form's thread before the worker starts, so the worker never
        /// has to read the text box.
        /// </summary>
        public string FilePath;
        public string ProgressValue = "prefix";
        /// <summary>
        /// ShowProgress reports CountImport - 1 as done, so the count runs one ahead: CountRows 4
        /// with CountImport 5 shows 4 of 4 and 100 %.
        /// </summary>
        public int CountRows;
        public int CountImport;
        public bool IsUpdateDatabase;

        internal TextBox txtFile = new TextBox { Name = "txtFile", Location = new Point(12, 14), Width = 380 };
        internal Button btnBrowse = new Button { Name = "btnBrowse", Text = "Browse...", Location = new Point(402, 12), Width = 86 };
        /// <summary>
        /// R_1 starts checked, and both radio buttons sit on the form itself, so checking one
        /// clears the other.
        /// </summary>
        internal RadioButton R_1 = new RadioButton { Name = "R_1", Text = "Add and update", Location = new Point(12, 48), Width = 140, Checked = true };
        internal RadioButton R_2 = new RadioButton { Name = "R_2", Text = "Add only", Location = new Point(160, 48), Width = 140 };
        internal Button btnImport = new Button { Name = "btnImport", Text = "Import", Location = new Point(402, 46), Width = 86 };
        internal ProgressBar pbPro = new ProgressBar { Name = "pbPro", Location = new Point(12, 84), Width = 476 };
        internal Label lblLoading = new Label { Name = "lblLoading", Location = new Point(12, 116), Width = 380 };
        internal Label lblPer = new Label { Name = "lblPer", Location = new Point(402, 116), Width = 86, TextAlign = ContentAlignment.TopRight };

        public SYS_IE()
        {
            Text = "Import Prefix";
            ClientSize = new Size(500, 144);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Controls.AddRange(new Control[] { txtFile, btnBrowse, R_1, R_2, btnImport, pbPro, lblLoading, lblPer });
            btnBrowse.Click += btnBrowse_Click;
            btnImport.Click += btnImport_Click;
            Load += SYS_IE_Load;
        }

        /// <summary>
        /// FillSchema brings columns and primary keys but no rows, and those keys are what let
        /// Rows.Find work on these tables.
        /// </summary>
        private void SYS_IE_Load(object sender, EventArgs e)
        {
            Da = new MySqlDataAdapter[]
            {
                new MySqlDataAdapter("SELECT var_id, var_desc, var_letter, int_length, int_lastid FROM mt_prefix", CustomModule.ConnectionString),
                new MySqlDataAdapter("SELECT var_modid, var_type, var_id FROM mt_prefix_type", CustomModule.ConnectionString)
            };
            Da[0].FillSchema(Ds, SchemaType.Source, "mt_prefix");
            Da[1].FillSchema(Ds, SchemaType.Source, "mt_prefix_type");
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves txtFile as it was.
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    txtFile.Text = dialog.FileName;
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            FilePath = txtFile.Text;
            // Both buttons stay off until EndProcess turns them back on, so a second import can't
            // start while one runs.
            btnImport.Enabled = false;
            btnBrowse.Enabled = false;
            // A background thread doesn't keep the process alive once the form's thread has ended;
            // the apartment state must be set before Start, because it can't change after the
            // thread runs.
            Thread worker = new Thread(IMP_MT_PREFIX) { IsBackground = true };
            worker.SetApartmentState(ApartmentState.STA);
            worker.Start();
        }

        /// <summary>
        /// Reads one sheet: the header row gives the column names, empty cells become "".
        /// </summary>
        public DataTable ExcelToDatatable(string path, string sheet)
        {
            // The package is disposed on return, so every value is copied into the table first; an
            // unknown sheet name comes back as null and is turned into an ArgumentException naming
            // the sheet.
            using (ExcelPackage package = new ExcelPackage(new FileInfo(path)))
            {
                ExcelWorksheet worksheet = package.Workbook.Worksheets[sheet];
                if (worksheet == null)
                    throw new ArgumentException("The workbook has no sheet '" + sheet + "'.");
                DataTable table = new DataTable(sheet);
                // Header text becomes the column name: DataTable makes up a name for an empty
                // header and throws DuplicateNameException on a repeated one. Columns added by
                // name are of type string.
                for (int column = 1; column <= worksheet.Dimension.End.Column; column++)
                    table.Columns.Add(worksheet.Cells[1, column].Text);
                // Data rows run from row 2 to the last used row, blank rows included. A cell with
                // no value becomes "" and every other value is converted into the string columns,
                // so a number 6 is stored as its text.
                for (int row = 2; row <= worksheet.Dimension.End.Row; row++)
                    table.Rows.Add(Enumerable.Range(1, table.Columns.Count).Select(column => worksheet.Cells[row, column].Value ?? "").ToArray());
                return table;
            }
        }

        /// <summary>
        /// Puts the form back to idle, on the form's thread.
        /// </summary>
        public void EndProcess()
        {
            // Invoke waits until the form's thread has run the reset, so the worker can call this
            // and knows the form is idle once it returns.
            Invoke(new MethodInvoker(delegate
            {
                pbPro.Value = 0;
                lblLoading.Text = "";
                lblPer.Text = "";
                btnImport.Enabled = true;
                btnBrowse.Enabled = true;
            }));
        }

        /// <summary>
        /// Touches the bar directly, so it has to run on the form's thread; CountRows must be set
        /// first because it becomes the bar's maximum.
        /// </summary>
        public void ResetProgress()
        {
            pbPro.Value = 0;
            pbPro.Maximum = CountRows;
        }

        /// <summary>
        /// Shows the count reached; the bar follows it and stays within its ends.
        /// </summary>
        public void ShowProgress()
        {
            // Example: CountImport 3 with CountRows 4 gives "Now importing prefix 2 of 4 records",
            // "50 %" and a bar at 2.
            lblLoading.Text = "Now importing " + ProgressValue + " " + Conversions.ToString(checked(CountImport - 1)) + " of " + Conversions.ToString(CountRows) + " records";
            // The division is done in double, so a CountRows of 0 gives a non-finite value rather
            // than an exception. "0.##" drops trailing zeros, so 1 of 3 shows 33.33 and 4 of 4
            // shows 100.
            lblPer.Text = ((double)checked((CountImport - 1) * 100) / (double)CountRows).ToString("0.##") + " %";
            // Clamped so that a count above CountRows or below zero can't make the ProgressBar
            // throw.
            pbPro.Value = Math.Max(pbPro.Minimum, Math.Min(pbPro.Maximum, CountImport - 1));
        }

        /// <summary>
        /// Tells the user that the process is finished, then closes the form.
        /// </summary>
        public void CloseForm(string process)
        {
            // MsgBox blocks the calling thread until it is dismissed, so the form closes only
            // after the user has read the message. Close is marshalled to the form's thread, and
            // for a form started with Application.Run it ends that thread's message loop.
            Interaction.MsgBox("The " + process + " is finished.", MsgBoxStyle.Information, CustomModule.AppMsg);
            Invoke(new MethodInvoker(Close));
        }
    }
}
