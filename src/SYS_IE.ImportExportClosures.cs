/*
 * These nested classes hold the state that the form's export and import loops share, and supply
 * the per-record callbacks and progress updates those loops call. Each keeps a record count, a
 * current row counter and the owning form, and some also keep a dataset and a grouped entry; the
 * progress methods read these to update lblLoading, lblPer and pbPro. The usual order is
 * ResetProgress once, ShowProgress after each record, then ShowCompleted. The export classes write
 * a header row and data cells to a worksheet. The import classes add row tests: matching against
 * an upper-cased group key, checking whether a referenced key is missing from a lookup table, and
 * marking rows as added or modified.
 */
using CustomClass;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace IE
{
    public partial class SYS_IE : Form
    {
        internal partial class ExportProgressClosure
        {
            [SpecialName]
            public void ShowProgress()
            {
                // The count shown is lintCurRow - 1, so lintCurRow runs one ahead of the records
                // finished. With lintCurRow = 11 and lintCount = 40 this reads "10 of 40" and
                // "25 %". Both subtractions are checked, so an overflow throws OverflowException.
                _Me.lblLoading.Text = "Now exporting " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                // The percentage is computed in double. If lintCount is 0 this gives NaN or Infinity
                // text instead of throwing.
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                // pbPro.Value can't go past pbPro.Maximum, which ResetProgress sets to lintCount.
                // So ShowProgress must run at most lintCount times after a reset, or WinForms
                // throws ArgumentOutOfRangeException.
                ProgressBar pbPro = _Me.pbPro;
                pbPro.Value = checked(pbPro.Value + 1);
            }

            /// <summary>
            /// Writes the same two labels as ShowProgress, then sets the bar to its maximum instead
            /// of stepping it. The bar ends full even if fewer than lintCount steps ran.
            /// </summary>
            [SpecialName]
            public void ShowCompleted()
            {
                _Me.lblLoading.Text = "Now exporting " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                _Me.pbPro.Value = _Me.pbPro.Maximum;
            }
        }

        /// <summary>
        /// Shared state for exporting tables of a DataSet to worksheets. The nested sheet and row
        /// classes reach it through their Outer field.
        /// </summary>
        internal class ExportClosure
        {
            /// <summary>
            /// Source data. Tables are addressed by position through loopStart, not by name.
            /// </summary>
            public DataSet leDataSet;
            /// <summary>
            /// Index into leDataSet.Tables of the table being exported. WriteHeader and WriteCell
            /// use it to find each column's position.
            /// </summary>
            public int loopStart;
            /// <summary>
            /// Number of records. It is the progress bar maximum and the divisor of the percentage.
            /// </summary>
            public int lintCount;
            /// <summary>
            /// Worksheet row that WriteCell writes to. Row 1 holds the header, so data rows are
            /// below it. The displayed count is lintCurRow - 1.
            /// </summary>
            public int lintCurRow;
            /// <summary>
            /// Owning form whose lblLoading, lblPer, pbPro and ProgressValue the progress methods
            /// use.
            /// </summary>
            public SYS_IE _Me;

            [DebuggerNonUserCode]
            public ExportClosure()
            {
            }

            /// <summary>
            /// Copies all five fields from other. A null other leaves every field at its default.
            /// </summary>
            [DebuggerNonUserCode]
            public ExportClosure(ExportClosure other)
            {
                if (other != null)
                {
                    this.lintCurRow = other.lintCurRow;
                    this.loopStart = other.loopStart;
                    this._Me = other._Me;
                    this.leDataSet = other.leDataSet;
                    this.lintCount = other.lintCount;
                }
            }

            /// <summary>
            /// Holds the worksheet of the table currently being exported. Outer must point at the
            /// owning ExportClosure before WriteHeader or ResetProgress is called.
            /// </summary>
            internal class ExportSheetClosure
            {
                /// <summary>
                /// Target worksheet. WriteHeader and WriteCell in the nested row class write into
                /// it.
                /// </summary>
                public OfficeOpenXml.ExcelWorksheet WSheet;
                public ExportClosure Outer;

                /// <summary>
                /// Copies only WSheet, so a copy starts with Outer null.
                /// </summary>
                [DebuggerNonUserCode]
                public ExportSheetClosure(ExportSheetClosure other)
                {
                    if (other != null)
                    {
                        this.WSheet = other.WSheet;
                    }
                }

                [DebuggerNonUserCode]
                public ExportSheetClosure()
                {
                }

                /// <summary>
                /// Writes the column name into row 1. The worksheet column is IndexOf + 1 because
                /// worksheet columns start at 1; the table's third column, index 2, goes to column
                /// 3. Column must belong to Tables[loopStart], since otherwise IndexOf returns -1
                /// and the target column becomes 0.
                /// </summary>
                [SpecialName]
                public void WriteHeader(DataColumn Column)
                {
                    this.WSheet.SetValue(1, checked(Outer.leDataSet.Tables[Outer.loopStart].Columns.IndexOf(Column) + 1), Column.ColumnName);
                    // A double bottom border separates the header row from the data rows.
                    this.WSheet.Cells[1, checked(Outer.leDataSet.Tables[Outer.loopStart].Columns.IndexOf(Column) + 1)].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                    this.WSheet.Cells[1, checked(Outer.leDataSet.Tables[Outer.loopStart].Columns.IndexOf(Column) + 1)].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                }

                /// <summary>
                /// Sets the bar to zero and its maximum to the record count, so each later
                /// ShowProgress call advances it by one record.
                /// </summary>
                [SpecialName]
                public void ResetProgress()
                {
                    Outer._Me.pbPro.Value = 0;
                    Outer._Me.pbPro.Maximum = Outer.lintCount;
                }

                /// <summary>
                /// Per-row state. Row is the source DataRow being written, Outer gives the table
                /// and row counter, and SheetLocals gives the worksheet.
                /// </summary>
                internal class ExportRowClosure
                {
                    public DataRow Row;
                    public ExportClosure Outer;
                    public ExportSheetClosure SheetLocals;

                    /// <summary>
                    /// Copies only Row. Outer and SheetLocals must be set again on the copy before
                    /// WriteCell or ShowProgress runs.
                    /// </summary>
                    [DebuggerNonUserCode]
                    public ExportRowClosure(ExportRowClosure other)
                    {
                        if (other != null)
                        {
                            this.Row = other.Row;
                        }
                    }

                    [DebuggerNonUserCode]
                    public ExportRowClosure()
                    {
                    }

                    /// <summary>
                    /// Same progress update as the outer classes, read through Outer. It has the
                    /// same limit that the bar step must not pass the maximum.
                    /// </summary>
                    [SpecialName]
                    public void ShowProgress()
                    {
                        Outer._Me.lblLoading.Text = "Now exporting " + Outer._Me.ProgressValue + " " + Conversions.ToString(checked(Outer.lintCurRow - 1)) + " of " + Conversions.ToString(Outer.lintCount) + " records";
                        Outer._Me.lblPer.Text = ((double)checked((Outer.lintCurRow - 1) * 100) / (double)Outer.lintCount).ToString("0.##") + " %";
                        ProgressBar pbPro = Outer._Me.pbPro;
                        pbPro.Value = checked(pbPro.Value + 1);
                    }

                    /// <summary>
                    /// The worksheet column comes from c's position in Tables[loopStart], but the
                    /// value is read from Row by column name. Row therefore only needs a column of
                    /// that name. The row is Outer.lintCurRow, so the caller moves lintCurRow
                    /// between rows.
                    /// </summary>
                    [SpecialName]
                    public void WriteCell(DataColumn c)
                    {
                        SheetLocals.WSheet.SetValue(Outer.lintCurRow, checked(Outer.leDataSet.Tables[Outer.loopStart].Columns.IndexOf(c) + 1), RuntimeHelpers.GetObjectValue(Row[c.ColumnName]));
                    }
                }
            }

            /// <summary>
            /// Final label update, then fills the bar whatever number of steps ran.
            /// </summary>
            [SpecialName]
            public void ShowCompleted()
            {
                _Me.lblLoading.Text = "Now exporting " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                _Me.pbPro.Value = _Me.pbPro.Maximum;
            }
        }

        /// <summary>
        /// State for importing prefix groups. toRtn is the current group, and leDataSet.Tables[1]
        /// holds existing prefix-type rows used by MarkPrefixTypeRowState.
        /// </summary>
        internal class PrefixImportClosure
        {
            public DataSet leDataSet;
            public PrefixGroupEntry toRtn;
            public int lintCount;
            public int lintCurRow;
            public SYS_IE _Me;

            [DebuggerNonUserCode]
            public PrefixImportClosure()
            {
            }

            /// <summary>
            /// Copies all five fields. A null other leaves the defaults.
            /// </summary>
            [DebuggerNonUserCode]
            public PrefixImportClosure(PrefixImportClosure other)
            {
                if (other != null)
                {
                    this.toRtn = other.toRtn;
                    this._Me = other._Me;
                    this.lintCount = other.lintCount;
                    this.leDataSet = other.leDataSet;
                    this.lintCurRow = other.lintCurRow;
                }
            }

            /// <summary>
            /// NullOK is applied to the cell, the result is upper-cased, and it is compared to
            /// Prefix with a binary, case-sensitive comparison. A cell "ab" becomes "AB" and
            /// matches Prefix "AB" but never "ab", so Prefix must already be upper-case to match
            /// anything.
            /// </summary>
            [SpecialName]
            public bool MatchesPrefix1(DataRow r)
            {
                return Operators.CompareString(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))), toRtn.PrefixGroup.Prefix, false) == 0;
            }

            /// <summary>
            /// Prepares the bar for lintCount import steps, which ShowProgress then advances one at
            /// a time.
            /// </summary>
            [SpecialName]
            public void ResetProgress()
            {
                _Me.pbPro.Value = 0;
                _Me.pbPro.Maximum = lintCount;
            }

            /// <summary>
            /// Same text and percentage rule as the export progress, with the word "importing". If
            /// lintCount is 0, the percentage comes out as non-numeric text.
            /// </summary>
            [SpecialName]
            public void ShowProgress()
            {
                _Me.lblLoading.Text = "Now importing " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                ProgressBar pbPro = _Me.pbPro;
                pbPro.Value = checked(pbPro.Value + 1);
            }

            /// <summary>
            /// When R_1 is checked, a row whose (var_modid, var_type) key already exists in
            /// Tables[1] is marked modified, and any other row is marked added. When R_1 is
            /// unchecked, only rows with new keys are marked added and the rest keep their state.
            /// Find needs a two-column primary key on Tables[1] in that order. SetAdded and
            /// SetModified work only on rows whose state is Unchanged.
            /// </summary>
            [SpecialName]
            public void MarkPrefixTypeRowState(DataRow r)
            {
                if (_Me.R_1.Checked)
                {
                    if (!Information.IsNothing(leDataSet.Tables[1].Rows.Find(new[] { RuntimeHelpers.GetObjectValue(r["var_modid"]), RuntimeHelpers.GetObjectValue(r["var_type"]) })))
                        r.SetModified();
                    else
                        r.SetAdded();
                }
                else if (Information.IsNothing(leDataSet.Tables[1].Rows.Find(new[] { RuntimeHelpers.GetObjectValue(r["var_modid"]), RuntimeHelpers.GetObjectValue(r["var_type"]) })))
                    r.SetAdded();
            }

            /// <summary>
            /// Label update, then the bar is set to full.
            /// </summary>
            [SpecialName]
            public void ShowCompleted()
            {
                _Me.lblLoading.Text = "Now importing " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                _Me.pbPro.Value = _Me.pbPro.Maximum;
            }

            [SpecialName]
            public bool MatchesPrefix2(DataRow r)
            {
                // Same match rule as MatchesPrefix1: the upper-cased Prefix ID must equal Prefix
                // exactly.
                return Operators.CompareString(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))), toRtn.PrefixGroup.Prefix, false) == 0;
            }

            /// <summary>
            /// MatchesPrefix3 through MatchesPrefix10 repeat the MatchesPrefix1 test exactly. A
            /// change to the matching rule has to be made in each of them.
            /// </summary>
            [SpecialName]
            public bool MatchesPrefix3(DataRow r)
            {
                return Operators.CompareString(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))), toRtn.PrefixGroup.Prefix, false) == 0;
            }

            [SpecialName]
            public bool MatchesPrefix4(DataRow r)
            {
                return Operators.CompareString(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))), toRtn.PrefixGroup.Prefix, false) == 0;
            }

            [SpecialName]
            public bool MatchesPrefix5(DataRow r)
            {
                return Operators.CompareString(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))), toRtn.PrefixGroup.Prefix, false) == 0;
            }

            [SpecialName]
            public bool MatchesPrefix6(DataRow r)
            {
                return Operators.CompareString(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))), toRtn.PrefixGroup.Prefix, false) == 0;
            }

            [SpecialName]
            public bool MatchesPrefix7(DataRow r)
            {
                return Operators.CompareString(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))), toRtn.PrefixGroup.Prefix, false) == 0;
            }

            [SpecialName]
            public bool MatchesPrefix8(DataRow r)
            {
                return Operators.CompareString(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))), toRtn.PrefixGroup.Prefix, false) == 0;
            }

            [SpecialName]
            public bool MatchesPrefix9(DataRow r)
            {
                return Operators.CompareString(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))), toRtn.PrefixGroup.Prefix, false) == 0;
            }

            [SpecialName]
            public bool MatchesPrefix10(DataRow r)
            {
                return Operators.CompareString(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))), toRtn.PrefixGroup.Prefix, false) == 0;
            }
        }

        /// <summary>
        /// State for importing item-code groups. It has no dataset field, only the current group,
        /// the counters and the form.
        /// </summary>
        internal class ItemCodeImportClosure
        {
            public GroupEntry<ItemCodeKey<object>, IEnumerable<DataRow>> toRtn;
            public int lintCount;
            public int lintCurRow;
            public SYS_IE _Me;

            /// <summary>
            /// Copies all four fields. A null other leaves the defaults.
            /// </summary>
            [DebuggerNonUserCode]
            public ItemCodeImportClosure(ItemCodeImportClosure other)
            {
                if (other != null)
                {
                    this.lintCount = other.lintCount;
                    this._Me = other._Me;
                    this.lintCurRow = other.lintCurRow;
                    this.toRtn = other.toRtn;
                }
            }

            [DebuggerNonUserCode]
            public ItemCodeImportClosure()
            {
            }

            /// <summary>
            /// Reads the second column by position, not by name. The cell is passed through NullOK
            /// and upper-cased, then compared with the object-typed ItemCode using binary
            /// comparison. A cell "x1" matches ItemCode "X1" only.
            /// </summary>
            [SpecialName]
            public bool MatchesItemCode(DataRow r)
            {
                return Operators.ConditionalCompareObjectEqual(RuntimeHelpers.GetObjectValue(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r[1])))), toRtn.Name.ItemCode, false);
            }

            /// <summary>
            /// Resets the bar for lintCount steps.
            /// </summary>
            [SpecialName]
            public void ResetProgress()
            {
                _Me.pbPro.Value = 0;
                _Me.pbPro.Maximum = lintCount;
            }

            /// <summary>
            /// Advances the bar by one. The same rule holds that no more than lintCount steps may
            /// follow a reset.
            /// </summary>
            [SpecialName]
            public void ShowProgress()
            {
                _Me.lblLoading.Text = "Now importing " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                ProgressBar pbPro = _Me.pbPro;
                pbPro.Value = checked(pbPro.Value + 1);
            }

            /// <summary>
            /// Label update, then fills the bar.
            /// </summary>
            [SpecialName]
            public void ShowCompleted()
            {
                _Me.lblLoading.Text = "Now importing " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                _Me.pbPro.Value = _Me.pbPro.Maximum;
            }
        }

        /// <summary>
        /// State for importing vendor groups. Tables[1] is looked up by payable account, and
        /// Tables[2] by the group key in MarkGroupRowState.
        /// </summary>
        internal class VendorGroupImportClosure
        {
            public DataSet leDataSet;
            public GroupEntry<ItemCodeKey<object>, IEnumerable<DataRow>> toRtn;
            public int lintCount;
            public int lintCurRow;
            public SYS_IE _Me;

            /// <summary>
            /// Copies all five fields. A null other leaves the defaults.
            /// </summary>
            [DebuggerNonUserCode]
            public VendorGroupImportClosure(VendorGroupImportClosure other)
            {
                if (other != null)
                {
                    this.toRtn = other.toRtn;
                    this.leDataSet = other.leDataSet;
                    this._Me = other._Me;
                    this.lintCount = other.lintCount;
                    this.lintCurRow = other.lintCurRow;
                }
            }

            [DebuggerNonUserCode]
            public VendorGroupImportClosure()
            {
            }

            /// <summary>
            /// Matches the upper-cased "Vendor Group Name" against the group key's ItemCode,
            /// case-sensitively.
            /// </summary>
            [SpecialName]
            public bool MatchesGroupName(DataRow r)
            {
                return Operators.ConditionalCompareObjectEqual(RuntimeHelpers.GetObjectValue(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Vendor Group Name"])))), toRtn.Name.ItemCode, false);
            }

            /// <summary>
            /// True only when the account is non-blank and absent from Tables[1]. "  " trims to ""
            /// and gives false. The &amp; evaluates Find even for blank values. Find uses the
            /// untrimmed cell, so " 2000 " is looked up with its spaces. Tables[1] needs a
            /// single-column primary key.
            /// </summary>
            [SpecialName]
            public bool IsPayableAccountMissing(DataRow r)
            {
                return !(Operators.CompareString(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Payable Account"])).Trim(), "", false) == 0) & Information.IsNothing(leDataSet.Tables[1].Rows.Find(RuntimeHelpers.GetObjectValue(r["Payable Account"])));
            }

            /// <summary>
            /// Resets the bar for lintCount steps.
            /// </summary>
            [SpecialName]
            public void ResetProgress()
            {
                _Me.pbPro.Value = 0;
                _Me.pbPro.Maximum = lintCount;
            }

            /// <summary>
            /// Advances the bar by one record and refreshes both labels.
            /// </summary>
            [SpecialName]
            public void ShowProgress()
            {
                _Me.lblLoading.Text = "Now importing " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                ProgressBar pbPro = _Me.pbPro;
                pbPro.Value = checked(pbPro.Value + 1);
            }

            [SpecialName]
            public void MarkGroupRowState(DataRow r)
            {
                // Same add-or-update rule as MarkPrefixTypeRowState, keyed on var_type,
                // var_groupid and var_subgroupid in that order. This needs a three-column primary
                // key on Tables[2].
                if (_Me.R_1.Checked)
                {
                    if (!Information.IsNothing(leDataSet.Tables[2].Rows.Find(new[] { RuntimeHelpers.GetObjectValue(r["var_type"]), RuntimeHelpers.GetObjectValue(r["var_groupid"]), RuntimeHelpers.GetObjectValue(r["var_subgroupid"]) })))
                        r.SetModified();
                    else
                        r.SetAdded();
                }
                else if (Information.IsNothing(leDataSet.Tables[2].Rows.Find(new[] { RuntimeHelpers.GetObjectValue(r["var_type"]), RuntimeHelpers.GetObjectValue(r["var_groupid"]), RuntimeHelpers.GetObjectValue(r["var_subgroupid"]) })))
                    r.SetAdded();
            }

            /// <summary>
            /// Label update, then fills the bar.
            /// </summary>
            [SpecialName]
            public void ShowCompleted()
            {
                _Me.lblLoading.Text = "Now importing " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                _Me.pbPro.Value = _Me.pbPro.Maximum;
            }
        }

        /// <summary>
        /// Holds state for the customer group import. It follows the same layout and rules as
        /// VendorGroupImportClosure, but uses receivable accounts.
        /// </summary>
        internal class CustomerGroupImportClosure
        {
            public DataSet leDataSet;
            public GroupEntry<ItemCodeKey<object>, IEnumerable<DataRow>> toRtn;
            public int lintCount;
            public int lintCurRow;
            public SYS_IE _Me;

            /// <summary>
            /// Copies all five fields. A null other leaves the defaults.
            /// </summary>
            [DebuggerNonUserCode]
            public CustomerGroupImportClosure(CustomerGroupImportClosure other)
            {
                if (other != null)
                {
                    this.toRtn = other.toRtn;
                    this._Me = other._Me;
                    this.lintCount = other.lintCount;
                    this.lintCurRow = other.lintCurRow;
                    this.leDataSet = other.leDataSet;
                }
            }

            [DebuggerNonUserCode]
            public CustomerGroupImportClosure()
            {
            }

            /// <summary>
            /// Matches the upper-cased "Customer Group Name" against the group key's ItemCode,
            /// case-sensitively.
            /// </summary>
            [SpecialName]
            public bool MatchesGroupName(DataRow r)
            {
                return Operators.ConditionalCompareObjectEqual(RuntimeHelpers.GetObjectValue(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Customer Group Name"])))), toRtn.Name.ItemCode, false);
            }

            /// <summary>
            /// Same rule as IsPayableAccountMissing, applied to "Receivable Account": a blank
            /// account is never reported, and a non-blank one is reported when Find on Tables[1]
            /// returns nothing.
            /// </summary>
            [SpecialName]
            public bool IsReceivableAccountMissing(DataRow r)
            {
                return !(Operators.CompareString(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Receivable Account"])).Trim(), "", false) == 0) & Information.IsNothing(leDataSet.Tables[1].Rows.Find(RuntimeHelpers.GetObjectValue(r["Receivable Account"])));
            }

            /// <summary>
            /// Resets the bar for lintCount steps.
            /// </summary>
            [SpecialName]
            public void ResetProgress()
            {
                _Me.pbPro.Value = 0;
                _Me.pbPro.Maximum = lintCount;
            }

            /// <summary>
            /// Advances the bar by one record and refreshes both labels.
            /// </summary>
            [SpecialName]
            public void ShowProgress()
            {
                _Me.lblLoading.Text = "Now importing " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                ProgressBar pbPro = _Me.pbPro;
                pbPro.Value = checked(pbPro.Value + 1);
            }

            /// <summary>
            /// When R_1 is checked, existing (var_type, var_groupid, var_subgroupid) keys in
            /// Tables[2] become modified and new ones added. When it is unchecked, only new keys
            /// are marked added. The rows must be Unchanged before this runs.
            /// </summary>
            [SpecialName]
            public void MarkGroupRowState(DataRow r)
            {
                if (_Me.R_1.Checked)
                {
                    if (!Information.IsNothing(leDataSet.Tables[2].Rows.Find(new[] { RuntimeHelpers.GetObjectValue(r["var_type"]), RuntimeHelpers.GetObjectValue(r["var_groupid"]), RuntimeHelpers.GetObjectValue(r["var_subgroupid"]) })))
                        r.SetModified();
                    else
                        r.SetAdded();
                }
                else if (Information.IsNothing(leDataSet.Tables[2].Rows.Find(new[] { RuntimeHelpers.GetObjectValue(r["var_type"]), RuntimeHelpers.GetObjectValue(r["var_groupid"]), RuntimeHelpers.GetObjectValue(r["var_subgroupid"]) })))
                    r.SetAdded();
            }

            /// <summary>
            /// Label update, then fills the bar.
            /// </summary>
            [SpecialName]
            public void ShowCompleted()
            {
                _Me.lblLoading.Text = "Now importing " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
                _Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
                _Me.pbPro.Value = _Me.pbPro.Maximum;
            }
        }

        internal partial class LocationItemImportClosure
        {
            /// <summary>
            /// Tables[0] is looked up by location id and Tables[1] by item id, so each needs a
            /// single-column primary key.
            /// </summary>
            public DataSet leDataSet;
            /// <summary>
            /// Current group, keyed by a location and item pair whose LOCID and ITEMID are compared
            /// in MatchesLocationItem.
            /// </summary>
            public GroupEntry<LocationItemKey<object, object>, IEnumerable<DataRow>> toRtn;
            public int lintCount;
            public int lintCurRow;
            public SYS_IE _Me;

            /// <summary>
            /// Copies all five fields. A null other leaves the defaults.
            /// </summary>
            [DebuggerNonUserCode]
            public LocationItemImportClosure(LocationItemImportClosure other)
            {
                if (other != null)
                {
                    this.lintCount = other.lintCount;
                    this.lintCurRow = other.lintCurRow;
                    this._Me = other._Me;
                    this.toRtn = other.toRtn;
                    this.leDataSet = other.leDataSet;
                }
            }

            [DebuggerNonUserCode]
            public LocationItemImportClosure()
            {
            }

            /// <summary>
            /// True when the row's "POS Location Id" has no match in Tables[0].
            /// </summary>
            [SpecialName]
            public bool IsPosLocationMissing(DataRow r)
            {
                // The key is looked up exactly as stored, without trimming or upper-casing.
                return Information.IsNothing(leDataSet.Tables[0].Rows.Find(RuntimeHelpers.GetObjectValue(r["POS Location Id"])));
            }

            /// <summary>
            /// True when "Item Id" has no match in Tables[1].
            /// </summary>
            [SpecialName]
            public bool IsItemMissing(DataRow r)
            {
                return Information.IsNothing(leDataSet.Tables[1].Rows.Find(RuntimeHelpers.GetObjectValue(r["Item Id"])));
            }

            /// <summary>
            /// Both the first and second columns, read by position, are upper-cased and must equal
            /// LOCID and ITEMID respectively. AndObject evaluates both comparisons before the
            /// result is turned into a bool.
            /// </summary>
            [SpecialName]
            public bool MatchesLocationItem(DataRow r)
            {
                return Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r[0]))), toRtn.Name.LOCID, false), Operators.CompareObjectEqual(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r[1]))), toRtn.Name.ITEMID, false)));
            }

            /// <summary>
            /// Checks the same location table, Tables[0], as IsPosLocationMissing, here for "Stock
            /// Location Id".
            /// </summary>
            [SpecialName]
            public bool IsStockLocationMissing(DataRow r)
            {
                return Information.IsNothing(leDataSet.Tables[0].Rows.Find(RuntimeHelpers.GetObjectValue(r["Stock Location Id"])));
            }

            /// <summary>
            /// Sets the bar to zero with maximum lintCount, ready for one step per record.
            /// </summary>
            [SpecialName]
            public void ResetProgress()
            {
                _Me.pbPro.Value = 0;
                _Me.pbPro.Maximum = lintCount;
            }
        }
    }
}
