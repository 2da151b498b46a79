/*
 * Runs the prefix import from end to end. Each test writes a workbook with all ten sheets and the
 * five prefix columns, drives the real form through Import, and checks the message box text, the
 * progress controls and what mt_prefix holds afterwards. Import returns the message, lets a
 * callback inspect the form while the box is open or after it is dismissed, and checks whether the
 * form closed itself. Every test needs the database at CustomModule.ConnectionString.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CustomClass;
using IE;
using MySql.Data.MySqlClient;
using OfficeOpenXml;
using Xunit;

namespace SYS_IE.Tests
{
    /// <summary>
    /// Imports workbooks through the real form, run on its own UI thread, into MariaDB.
    /// </summary>
    public class ImportTests
    {
        /// <summary>
        /// Workbook writes every one of these sheets, with headers only unless rows are given, so a
        /// test can leave exactly one out.
        /// </summary>
        static readonly string[] Sheets = { "General", "Invoice", "Payment", "Receipt", "Journal", "POS Invoice", "Item", "POS Card", "POS Card Trans", "Item Master" };

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from an empty mt_prefix.
        /// </summary>
        public ImportTests()
        {
            Execute("DELETE FROM mt_prefix");
        }

        [Fact]
        public void PrefixesOnSeveralSheetsAreSavedWithProgressShown()
        {
            string path = Workbook(new Dictionary<string, object[][]>
            {
                ["General"] = new[] { new object[] { "GEN", "General journal", "G", 6, 1 } },
                ["Invoice"] = new[] { new object[] { "INV", "Sales invoice", "IV", 8, 25 }, new object[] { "INV2", "Export invoice", "EX", 5, 3 } },
                ["Item Master"] = new[] { new object[] { 7, "Item code", "", 4, 10 } }
            });

            string[] progress = null;
            // The three sheets hold 1 + 2 + 1 = 4 rows, so the progress captured while the box is
            // open is 4 of 4, 100 % and a full bar.
            string message = Import(path, true, f => progress = new[] { f.lblLoading.Text, f.lblPer.Text, f.pbPro.Value + "/" + f.pbPro.Maximum });

            Assert.Equal("The import is finished.", message);
            Assert.Equal(new[] { "Now importing prefix 4 of 4 records", "100 %", "4/4" }, progress);
            // Saved sorts by var_id, so the numeric id 7 from Item Master, stored as "7", comes
            // before the letters; its empty letter cell is saved as an empty field.
            Assert.Equal(new[] { "7|Item code||4|10", "GEN|General journal|G|6|1", "INV|Sales invoice|IV|8|25", "INV2|Export invoice|EX|5|3" }, Saved());
        }

        [Fact]
        public void AddOnlyKeepsAnExistingPrefixWhileAddAndUpdateChangesIt()
        {
            Execute("INSERT INTO mt_prefix VALUES ('INV', 'Old invoice', 'OI', 4, 90)");
            string path = Workbook(new Dictionary<string, object[][]>
            {
                ["Invoice"] = new[] { new object[] { "inv", "New invoice", "NI", 6, 1 }, new object[] { "PAY", "Payment", "PY", 6, 1 } }
            });

            // Add only leaves the stored INV as it was and adds PAY.
            Assert.Equal("The import is finished.", Import(path, false));
            Assert.Equal(new[] { "INV|Old invoice|OI|4|90", "PAY|Payment|PY|6|1" }, Saved());

            // After Add and update the stored row carries the sheet's values, lowercase id inv
            // included, and no separate INV row remains.
            Assert.Equal("The import is finished.", Import(path, true));
            Assert.Equal(new[] { "inv|New invoice|NI|6|1", "PAY|Payment|PY|6|1" }, Saved());
        }

        [Fact]
        public void BlankPrefixIdNamesItsLineAndSheetAndSavesNothing()
        {
            string path = Workbook(new Dictionary<string, object[][]>
            {
                ["General"] = new[] { new object[] { "GEN", "General journal", "G", 6, 1 } },
                ["Payment"] = new[] { new object[] { "PAY", "Payment", "PY", 6, 1 }, new object[] { null, "No id", "X", 6, 1 } }
            });

            string message = Import(path, true, whenIdle: AssertIdle);

            Assert.Equal("The prefix id cannot be blank. Please specify a prefix id in line number: 3 in sheet 'Payment'.", message);
            Assert.Empty(Saved());
        }

        [Fact]
        public void RepeatedPrefixIdNamesTheLaterLine()
        {
            string path = Workbook(new Dictionary<string, object[][]>
            {
                ["Receipt"] = new[] { new object[] { "REC", "Receipt", "R", 6, 1 }, new object[] { "OR", "Other", "O", 6, 1 }, new object[] { "REC", "Again", "R", 6, 1 } }
            });

            string message = Import(path, true, whenIdle: AssertIdle);

            Assert.Equal("Duplicated prefix id: 'REC' in line number: 4 in sheet 'Receipt'.", message);
            Assert.Empty(Saved());
        }

        [Fact]
        public void PrefixTheDatabaseRefusesIsReportedWithTheFormIdle()
        {
            // CAFÉ differs from the stored CAFE only by its accent. The test expects the database
            // to refuse it, the message to count 1 failure out of 2 records, GEN to be saved and
            // CAFE to stay unchanged.
            Execute("INSERT INTO mt_prefix VALUES ('CAFE', 'Old cafe', 'OC', 4, 90)");
            string path = Workbook(new Dictionary<string, object[][]>
            {
                ["General"] = new[] { new object[] { "GEN", "General journal", "G", 6, 1 } },
                ["Invoice"] = new[] { new object[] { "CAFÉ", "Cafe invoice", "CF", 6, 1 } }
            });

            string message = Import(path, true, whenIdle: AssertIdle);

            Assert.StartsWith("1 of 2 records were not saved. Prefix id: 'CAFÉ': ", message);
            Assert.Equal(new[] { "CAFE|Old cafe|OC|4|90", "GEN|General journal|G|6|1" }, Saved());
        }

        [Fact]
        public void WorkbookWithoutASheetEndsInTheErrorMessageWithTheFormIdle()
        {
            string path = Workbook(new Dictionary<string, object[][]>
            {
                ["General"] = new[] { new object[] { "GEN", "General journal", "G", 6, 1 } }
            }, "POS Card");

            // Leaving out POS Card makes the import stop with the sheet message prefixed by
            // "Error: ", nothing saved and the form back to idle.
            string message = Import(path, true, whenIdle: AssertIdle);

            Assert.Equal("Error: The workbook has no sheet 'POS Card'.", message);
            Assert.Empty(Saved());
        }

        /// <summary>
        /// The state EndProcess leaves behind: both buttons on, empty loading text and the bar at
        /// 0.
        /// </summary>
        static void AssertIdle(IE.SYS_IE form)
        {
            Assert.True(form.btnImport.Enabled);
            Assert.True(form.btnBrowse.Enabled);
            Assert.Equal("", form.lblLoading.Text);
            Assert.Equal(0, form.pbPro.Value);
        }

        /// <summary>
        /// Starts the form on its own UI thread, imports the workbook from there, and returns the
        /// text of the message box that ends the import. While the box is open, whileShown gets the
        /// form on its UI thread. Once it is closed, the form must close itself after a finished
        /// import; else it must stay open, and whenIdle gets it before the test closes it.
        /// </summary>
        static string Import(string path, bool addAndUpdate, Action<IE.SYS_IE> whileShown = null, Action<IE.SYS_IE> whenIdle = null)
        {
            // form is assigned on the UI thread; waiting on shown makes sure that write has
            // happened before the test reads it.
            IE.SYS_IE form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                form = new IE.SYS_IE();
                form.Shown += (s, e) => shown.Set();
                Application.Run(form);
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Waits up to 30 s for the form to appear; Invoke then sets the path and mode and
            // clicks Import on the form's own thread.
            Assert.True(shown.WaitOne(TimeSpan.FromSeconds(30)));
            form.Invoke(new MethodInvoker(() =>
            {
                form.txtFile.Text = path;
                (addAndUpdate ? form.R_1 : form.R_2).Checked = true;
                form.btnImport.PerformClick();
            }));

            Form box = null;
            // Polls every 100 ms for up to 60 s. The box is found by its window type name and its
            // caption CustomModule.AppMsg, and OpenForms is copied with ToArray first because
            // other threads may open or close forms during the search.
            for (int i = 0; i < 600 && box == null; i++)
            {
                Thread.Sleep(100);
                box = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Text == CustomModule.AppMsg);
            }
            Assert.NotNull(box);
            // The text is read from the box's private msgbox_text field by reflection, so this
            // depends on how the message box form is built.
            string message = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            if (whileShown != null)
                form.Invoke(new MethodInvoker(() => whileShown(form)));
            box.Invoke(new MethodInvoker(box.Close));
            // After a finished import CloseForm closes the form, so its thread must end within 5
            // s; when whenIdle is given, the form must still be open.
            Assert.Equal(whenIdle == null, ui.Join(TimeSpan.FromSeconds(5)));
            if (whenIdle != null)
            {
                form.Invoke(new MethodInvoker(() => whenIdle(form)));
                // Closing the form ends Application.Run, so the UI thread exits.
                form.Invoke(new MethodInvoker(form.Close));
            }
            return message;
        }

        /// <summary>
        /// Writes a workbook with the ten sheets (less one if named), each with the header row and
        /// the given rows.
        /// </summary>
        static string Workbook(Dictionary<string, object[][]> rows, string leaveOut = null)
        {
            // A fresh temp file for every call, so tests never share a workbook.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (ExcelPackage package = new ExcelPackage())
            {
                foreach (string name in Sheets.Where(n => n != leaveOut))
                {
                    ExcelWorksheet sheet = package.Workbook.Worksheets.Add(name);
                    // Every sheet gets the same five headers, with data from row 2 under them,
                    // which is the layout ExcelToDatatable reads.
                    string[] headers = { "Prefix ID", "Description", "Prefix Letter", "Number Length", "Next Number" };
                    for (int c = 0; c < headers.Length; c++)
                        sheet.Cells[1, c + 1].Value = headers[c];
                    object[][] sheetRows;
                    if (rows.TryGetValue(name, out sheetRows))
                        for (int r = 0; r < sheetRows.Length; r++)
                            for (int c = 0; c < sheetRows[r].Length; c++)
                                sheet.Cells[r + 2, c + 1].Value = sheetRows[r][c];
                }
                package.SaveAs(new FileInfo(path));
            }
            return path;
        }

        /// <summary>
        /// Each stored row is joined with | in column order and sorted by var_id, so tests compare
        /// whole rows as strings.
        /// </summary>
        static string[] Saved()
        {
            using (MySqlConnection connection = new MySqlConnection(CustomModule.ConnectionString))
            {
                DataTable table = new DataTable();
                new MySqlDataAdapter("SELECT * FROM mt_prefix ORDER BY var_id", connection).Fill(table);
                return table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
            }
        }

        /// <summary>
        /// Opens a new connection for each statement; used to clear and seed mt_prefix outside the
        /// form.
        /// </summary>
        static void Execute(string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(CustomModule.ConnectionString))
            {
                connection.Open();
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }
    }
}
