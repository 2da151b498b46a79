/*
 * Imports prefix definitions from a workbook into the database. The code gets the prefix ids
 * already stored from a stored procedure, then reads ten named sheets from FilePath. Each sheet is
 * checked in a fixed order for blank and duplicated ids in its first column, and the first problem
 * found ends the run with a message. If every sheet passes, all rows are copied into Ds.Tables[0]
 * and marked as inserts or updates depending on R_1 and whether the id already exists. Da[0] and
 * Da[1] then write Ds.Tables[0] and Ds.Tables[1]. Progress is shown through ResetProgress and
 * ShowProgress, which are queued with BeginInvoke and read the form fields CountRows and
 * CountImport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using CustomClass;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MySql.Data.MySqlClient;

namespace IE
{
	public partial class SYS_IE : Form
	{
        /// <summary>
        /// Returns nothing; every outcome reaches the user as a message box or as the form closing.
        /// Each validation failure calls EndProcess and returns before any workbook row is added to
        /// Ds and before either adapter runs, so a rejected workbook writes nothing through Da[0]
        /// or Da[1].
        /// </summary>
        public void IMP_MT_PREFIX()
		{
			// Exceptions from anywhere below end in the single catch at the bottom. That includes
			// the stored procedure, reading the sheets, the checked arithmetic and both adapter
			// updates.
			try
			{
				// The first table of this result supplies the ids already saved. The marking loop
				// looks up each workbook row in it to decide between insert and update. FN is
				// passed as text together with the "P1" argument.
				DataSet procedureSet = CustomClass.CustomModule.GetProcedure("AME_PRO_IMP_EXP_1", new object[]
				{
					"P1",
					FN.ToString()
				});
				// A primary key on the first column is what lets Rows.Find work in the marking
				// loop; Find throws MissingPrimaryKeyException on a table without one. Setting the
				// key also adds a unique constraint, so duplicate ids in the procedure result
				// would throw here.
				procedureSet.Tables[0].PrimaryKey = new DataColumn[]
				{
					procedureSet.Tables[0].Columns[0]
				};
				procedureSet.Tables[1].PrimaryKey = new DataColumn[]
				{
					procedureSet.Tables[1].Columns[0],
					procedureSet.Tables[1].Columns[1]
				};
				// Rows.Clear removes rows outright rather than marking them Deleted. Rows left
				// from an earlier run are therefore not sent to the database as deletes by the
				// updates below.
				Ds.Tables[0].Rows.Clear();
				Ds.Tables[1].Rows.Clear();
				// All ten sheets are read before any check runs. An exception while reading any of
				// them goes to the catch before a single validation message can appear.
				DataTable generalTable = ExcelToDatatable(FilePath, "General");
				DataTable invoiceTable = ExcelToDatatable(FilePath, "Invoice");
				DataTable paymentTable = ExcelToDatatable(FilePath, "Payment");
				DataTable receiptTable = ExcelToDatatable(FilePath, "Receipt");
				DataTable journalTable = ExcelToDatatable(FilePath, "Journal");
				DataTable posInvoiceTable = ExcelToDatatable(FilePath, "POS Invoice");
				DataTable itemTable = ExcelToDatatable(FilePath, "Item");
				DataTable posCardTable = ExcelToDatatable(FilePath, "POS Card");
				DataTable posCardTransTable = ExcelToDatatable(FilePath, "POS Card Trans");
				DataTable itemMasterTable = ExcelToDatatable(FilePath, "Item Master");
	            // The query is lazy and runs only when FirstOrDefault asks for a row. The
	            // comparison is binary against an empty string, so only a truly empty first cell
	            // counts as blank; a cell holding only spaces passes.
	            IEnumerable<DataRow> source = from s in generalTable.Rows.Cast<DataRow>()
	                                          where Operators.CompareString(Conversions.ToString(s.ItemArray[0]), "", false) == 0
	                                          select s;
				// FirstOrDefault stops at the first match, so only the topmost blank id is
				// reported even when several rows are blank.
				DataRow foundRow = source.FirstOrDefault<DataRow>();
				if (!Information.IsNothing(foundRow))
				{
					Interaction.MsgBox("The prefix id cannot be blank. Please specify a prefix id in line number: " + Conversions.ToString(checked(generalTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'General'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}

	            // Only rows that HasPrefix1 accepts take part in the duplicate check, whereas the
	            // blank check above covered every row. Grouping on an anonymous type compares its
	            // Prefix string by value and case-sensitively, so "AB" and "ab" do not clash. Each
	            // result pairs the key (PrefixGroup) with its rows (PrefixList), and a group with
	            // more than one row is a duplicate.
	            var duplicates = (from x in (from s in generalTable.AsEnumerable()
	                                 where HasPrefix1(s)
	                                 select s).GroupBy((DataRow x) => new
	                                 {
	                                     Prefix = Conversions.ToString(x.ItemArray[0])
	                                 }, (DataRow x) => x, (grp, item) => new
	                                 {
	                                     PrefixGroup = grp,
	                                     PrefixList = item
	                                 })
	                      where x.PrefixList.Count<DataRow>() > 1
	                      select x);
				// GroupBy yields groups in the order their keys first appear. The duplicate
				// reported is therefore the one whose first occurrence is highest in the sheet.
				var duplicate = duplicates.FirstOrDefault();
				if (!Information.IsNothing(duplicate))
				{
					foundRow = ((from s in generalTable.Rows.Cast<DataRow>()
						       where HasPrefix1(s) && Conversions.ToString(s.ItemArray[0]) == duplicate.PrefixGroup.Prefix
						       select s).LastOrDefault<DataRow>());
					Interaction.MsgBox("Duplicated prefix id: '" + duplicate.PrefixGroup.Prefix + "' in line number: " + Conversions.ToString(checked(generalTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'General'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
	            // The Invoice sheet gets the same two checks. Reusing source and duplicates
	            // compiles because anonymous types with the same property names and types in the
	            // same assembly are one type.
	            source = from s in invoiceTable.Rows.Cast<DataRow>()
	                     where Operators.CompareString(Conversions.ToString(s.ItemArray[0]), "", false) == 0
	                     select s;
				foundRow = source.FirstOrDefault<DataRow>();
				if (!Information.IsNothing(foundRow))
				{
					Interaction.MsgBox("The prefix id cannot be blank. Please specify a prefix id in line number: " + Conversions.ToString(checked(invoiceTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Invoice'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
	            // HasPrefix2 picks which Invoice rows are compared for duplicates.
	            duplicates = (from x in (from s in invoiceTable.AsEnumerable()
	                                 where HasPrefix2(s)
	                                 select s).GroupBy((DataRow x) => new
	                                 {
	                                     Prefix = Conversions.ToString(x.ItemArray[0])
	                                 }, (DataRow x) => x, (grp, item) => new
	                                 {
	                                     PrefixGroup = grp,
	                                     PrefixList = item
	                                 })
	                      where x.PrefixList.Count<DataRow>() > 1
	                      select x);
				duplicate = duplicates.FirstOrDefault();
				if (!Information.IsNothing(duplicate))
				{
					foundRow = ((from s in invoiceTable.Rows.Cast<DataRow>()
						       where HasPrefix2(s) && Conversions.ToString(s.ItemArray[0]) == duplicate.PrefixGroup.Prefix
						       select s).LastOrDefault<DataRow>());
					Interaction.MsgBox("Duplicated prefix id: '" + duplicate.PrefixGroup.Prefix + "' in line number: " + Conversions.ToString(checked(invoiceTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Invoice'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
				// From here each sheet repeats the blank check and the duplicate check with its
				// own HasPrefix filter, in the order Payment, Receipt, Journal, POS Invoice, Item,
				// POS Card, POS Card Trans, Item Master. Only the first failure in that order is
				// reported.
				foundRow = ((from s in paymentTable.Rows.Cast<DataRow>()
					       where Operators.CompareString(Conversions.ToString(s.ItemArray[0]), "", false) == 0
					       select s).FirstOrDefault<DataRow>());
				if (!Information.IsNothing(foundRow))
				{
					Interaction.MsgBox("The prefix id cannot be blank. Please specify a prefix id in line number: " + Conversions.ToString(checked(paymentTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Payment'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
	            duplicates = (from x in (from s in paymentTable.AsEnumerable()
	                                 where HasPrefix3(s)
	                                 select s).GroupBy((DataRow x) => new
	                                 {
	                                     Prefix = Conversions.ToString(x.ItemArray[0])
	                                 }, (DataRow x) => x, (grp, item) => new
	                                 {
	                                     PrefixGroup = grp,
	                                     PrefixList = item
	                                 })
	                      where x.PrefixList.Count<DataRow>() > 1
	                      select x);
				duplicate = duplicates.FirstOrDefault();
				if (!Information.IsNothing(duplicate))
				{
					foundRow = ((from s in paymentTable.Rows.Cast<DataRow>()
						       where HasPrefix3(s) && Conversions.ToString(s.ItemArray[0]) == duplicate.PrefixGroup.Prefix
						       select s).LastOrDefault<DataRow>());
					Interaction.MsgBox("Duplicated prefix id: '" + duplicate.PrefixGroup.Prefix + "' in line number: " + Conversions.ToString(checked(paymentTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Payment'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
				// Receipt sheet: blank ids are checked over all rows, duplicates only over rows
				// HasPrefix4 accepts.
				foundRow = ((from s in receiptTable.Rows.Cast<DataRow>()
					       where Operators.CompareString(Conversions.ToString(s.ItemArray[0]), "", false) == 0
					       select s).FirstOrDefault<DataRow>());
				if (!Information.IsNothing(foundRow))
				{
					Interaction.MsgBox("The prefix id cannot be blank. Please specify a prefix id in line number: " + Conversions.ToString(checked(receiptTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Receipt'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
	            duplicates = (from x in (from s in receiptTable.AsEnumerable()
	                                 where HasPrefix4(s)
	                                 select s).GroupBy((DataRow x) => new
	                                 {
	                                     Prefix = Conversions.ToString(x.ItemArray[0])
	                                 }, (DataRow x) => x, (grp, item) => new
	                                 {
	                                     PrefixGroup = grp,
	                                     PrefixList = item
	                                 })
	                      where x.PrefixList.Count<DataRow>() > 1
	                      select x);
				duplicate = duplicates.FirstOrDefault();
				if (!Information.IsNothing(duplicate))
				{
					foundRow = ((from s in receiptTable.Rows.Cast<DataRow>()
						       where HasPrefix4(s) && Conversions.ToString(s.ItemArray[0]) == duplicate.PrefixGroup.Prefix
						       select s).LastOrDefault<DataRow>());
					Interaction.MsgBox("Duplicated prefix id: '" + duplicate.PrefixGroup.Prefix + "' in line number: " + Conversions.ToString(checked(receiptTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Receipt'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
				// Journal sheet, same pattern with HasPrefix5.
				foundRow = ((from s in journalTable.Rows.Cast<DataRow>()
					       where Operators.CompareString(Conversions.ToString(s.ItemArray[0]), "", false) == 0
					       select s).FirstOrDefault<DataRow>());
				if (!Information.IsNothing(foundRow))
				{
					Interaction.MsgBox("The prefix id cannot be blank. Please specify a prefix id in line number: " + Conversions.ToString(checked(journalTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Journal'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
	            duplicates = (from x in (from s in journalTable.AsEnumerable()
	                                 where HasPrefix5(s)
	                                 select s).GroupBy((DataRow x) => new
	                                 {
	                                     Prefix = Conversions.ToString(x.ItemArray[0])
	                                 }, (DataRow x) => x, (grp, item) => new
	                                 {
	                                     PrefixGroup = grp,
	                                     PrefixList = item
	                                 })
	                      where x.PrefixList.Count<DataRow>() > 1
	                      select x);
				duplicate = duplicates.FirstOrDefault();
				if (!Information.IsNothing(duplicate))
				{
					foundRow = ((from s in journalTable.Rows.Cast<DataRow>()
						       where HasPrefix5(s) && Conversions.ToString(s.ItemArray[0]) == duplicate.PrefixGroup.Prefix
						       select s).LastOrDefault<DataRow>());
					Interaction.MsgBox("Duplicated prefix id: '" + duplicate.PrefixGroup.Prefix + "' in line number: " + Conversions.ToString(checked(journalTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Journal'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
				// POS Invoice sheet, same pattern with HasPrefix6. The sheet name in each message
				// matches the name passed to ExcelToDatatable, so the user can find the row by
				// sheet and line.
				foundRow = ((from s in posInvoiceTable.Rows.Cast<DataRow>()
					       where Operators.CompareString(Conversions.ToString(s.ItemArray[0]), "", false) == 0
					       select s).FirstOrDefault<DataRow>());
				if (!Information.IsNothing(foundRow))
				{
					Interaction.MsgBox("The prefix id cannot be blank. Please specify a prefix id in line number: " + Conversions.ToString(checked(posInvoiceTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'POS Invoice'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
	            duplicates = (from x in (from s in posInvoiceTable.AsEnumerable()
	                                 where HasPrefix6(s)
	                                 select s).GroupBy((DataRow x) => new
	                                 {
	                                     Prefix = Conversions.ToString(x.ItemArray[0])
	                                 }, (DataRow x) => x, (grp, item) => new
	                                 {
	                                     PrefixGroup = grp,
	                                     PrefixList = item
	                                 })
	                      where x.PrefixList.Count<DataRow>() > 1
	                      select x);
				duplicate = duplicates.FirstOrDefault();
				if (!Information.IsNothing(duplicate))
				{
					foundRow = ((from s in posInvoiceTable.Rows.Cast<DataRow>()
						       where HasPrefix6(s) && Conversions.ToString(s.ItemArray[0]) == duplicate.PrefixGroup.Prefix
						       select s).LastOrDefault<DataRow>());
					Interaction.MsgBox("Duplicated prefix id: '" + duplicate.PrefixGroup.Prefix + "' in line number: " + Conversions.ToString(checked(posInvoiceTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'POS Invoice'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
				// Item sheet, same pattern with HasPrefix7.
				foundRow = ((from s in itemTable.Rows.Cast<DataRow>()
					       where Operators.CompareString(Conversions.ToString(s.ItemArray[0]), "", false) == 0
					       select s).FirstOrDefault<DataRow>());
				if (!Information.IsNothing(foundRow))
				{
					Interaction.MsgBox("The prefix id cannot be blank. Please specify a prefix id in line number: " + Conversions.ToString(checked(itemTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Item'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
	            duplicates = (from x in (from s in itemTable.AsEnumerable()
	                                 where HasPrefix7(s)
	                                 select s).GroupBy((DataRow x) => new
	                                 {
	                                     Prefix = Conversions.ToString(x.ItemArray[0])
	                                 }, (DataRow x) => x, (grp, item) => new
	                                 {
	                                     PrefixGroup = grp,
	                                     PrefixList = item
	                                 })
	                      where x.PrefixList.Count<DataRow>() > 1
	                      select x);
				duplicate = duplicates.FirstOrDefault();
				if (!Information.IsNothing(duplicate))
				{
					foundRow = ((from s in itemTable.Rows.Cast<DataRow>()
						       where HasPrefix7(s) && Conversions.ToString(s.ItemArray[0]) == duplicate.PrefixGroup.Prefix
						       select s).LastOrDefault<DataRow>());
					Interaction.MsgBox("Duplicated prefix id: '" + duplicate.PrefixGroup.Prefix + "' in line number: " + Conversions.ToString(checked(itemTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Item'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
				// POS Card sheet, same pattern with HasPrefix8.
				foundRow = ((from s in posCardTable.Rows.Cast<DataRow>()
					       where Operators.CompareString(Conversions.ToString(s.ItemArray[0]), "", false) == 0
					       select s).FirstOrDefault<DataRow>());
				if (!Information.IsNothing(foundRow))
				{
					Interaction.MsgBox("The prefix id cannot be blank. Please specify a prefix id in line number: " + Conversions.ToString(checked(posCardTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'POS Card'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
	            duplicates = (from x in (from s in posCardTable.AsEnumerable()
	                                 where HasPrefix8(s)
	                                 select s).GroupBy((DataRow x) => new
	                                 {
	                                     Prefix = Conversions.ToString(x.ItemArray[0])
	                                 }, (DataRow x) => x, (grp, item) => new
	                                 {
	                                     PrefixGroup = grp,
	                                     PrefixList = item
	                                 })
	                      where x.PrefixList.Count<DataRow>() > 1
	                      select x);
				duplicate = duplicates.FirstOrDefault();
				if (!Information.IsNothing(duplicate))
				{
					foundRow = ((from s in posCardTable.Rows.Cast<DataRow>()
						       where HasPrefix8(s) && Conversions.ToString(s.ItemArray[0]) == duplicate.PrefixGroup.Prefix
						       select s).LastOrDefault<DataRow>());
					Interaction.MsgBox("Duplicated prefix id: '" + duplicate.PrefixGroup.Prefix + "' in line number: " + Conversions.ToString(checked(posCardTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'POS Card'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
				// POS Card Trans sheet, same pattern with HasPrefix9.
				foundRow = ((from s in posCardTransTable.Rows.Cast<DataRow>()
					       where Operators.CompareString(Conversions.ToString(s.ItemArray[0]), "", false) == 0
					       select s).FirstOrDefault<DataRow>());
				if (!Information.IsNothing(foundRow))
				{
					Interaction.MsgBox("The prefix id cannot be blank. Please specify a prefix id in line number: " + Conversions.ToString(checked(posCardTransTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'POS Card Trans'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
	            duplicates = (from x in (from s in posCardTransTable.AsEnumerable()
	                                 where HasPrefix9(s)
	                                 select s).GroupBy((DataRow x) => new
	                                 {
	                                     Prefix = Conversions.ToString(x.ItemArray[0])
	                                 }, (DataRow x) => x, (grp, item) => new
	                                 {
	                                     PrefixGroup = grp,
	                                     PrefixList = item
	                                 })
	                      where x.PrefixList.Count<DataRow>() > 1
	                      select x);
				duplicate = duplicates.FirstOrDefault();
				if (!Information.IsNothing(duplicate))
				{
					foundRow = ((from s in posCardTransTable.Rows.Cast<DataRow>()
						       where HasPrefix9(s) && Conversions.ToString(s.ItemArray[0]) == duplicate.PrefixGroup.Prefix
						       select s).LastOrDefault<DataRow>());
					Interaction.MsgBox("Duplicated prefix id: '" + duplicate.PrefixGroup.Prefix + "' in line number: " + Conversions.ToString(checked(posCardTransTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'POS Card Trans'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
				// Item Master is the last sheet checked, with HasPrefix10; passing it means every
				// sheet has passed both checks.
				foundRow = ((from s in itemMasterTable.Rows.Cast<DataRow>()
					       where Operators.CompareString(Conversions.ToString(s.ItemArray[0]), "", false) == 0
					       select s).FirstOrDefault<DataRow>());
				if (!Information.IsNothing(foundRow))
				{
					Interaction.MsgBox("The prefix id cannot be blank. Please specify a prefix id in line number: " + Conversions.ToString(checked(itemMasterTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Item Master'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
	            duplicates = (from x in (from s in itemMasterTable.AsEnumerable()
	                                 where HasPrefix10(s)
	                                 select s).GroupBy((DataRow x) => new
	                                 {
	                                     Prefix = Conversions.ToString(x.ItemArray[0])
	                                 }, (DataRow x) => x, (grp, item) => new
	                                 {
	                                     PrefixGroup = grp,
	                                     PrefixList = item
	                                 })
	                      where x.PrefixList.Count<DataRow>() > 1
	                      select x);
				duplicate = duplicates.FirstOrDefault();
				if (!Information.IsNothing(duplicate))
				{
					foundRow = ((from s in itemMasterTable.Rows.Cast<DataRow>()
						       where HasPrefix10(s) && Conversions.ToString(s.ItemArray[0]) == duplicate.PrefixGroup.Prefix
						       select s).LastOrDefault<DataRow>());
					Interaction.MsgBox("Duplicated prefix id: '" + duplicate.PrefixGroup.Prefix + "' in line number: " + Conversions.ToString(checked(itemMasterTable.Rows.IndexOf(foundRow) + 2)) + " in sheet 'Item Master'.", MsgBoxStyle.Exclamation, CustomModule.AppMsg);
					EndProcess();
					return;
				}
				(from s in generalTable.Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					// All ten sheets go into the same table, in this order. AddPrefixRow adds the
					// values by position, in the table's column order.
					AddPrefixRow(row);
				});
				(from s in invoiceTable.Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					// Ids are only checked within each sheet, never across sheets. The same id may
					// therefore appear in two sheets and reach Ds.Tables[0] twice.
					AddPrefixRow(row);
				});
				(from s in paymentTable.Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					AddPrefixRow(row);
				});
				(from s in receiptTable.Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					AddPrefixRow(row);
				});
				(from s in journalTable.Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					AddPrefixRow(row);
				});
				(from s in posInvoiceTable.Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					AddPrefixRow(row);
				});
				(from s in itemTable.Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					AddPrefixRow(row);
				});
				(from s in posCardTable.Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					AddPrefixRow(row);
				});
				(from s in posCardTransTable.Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					AddPrefixRow(row);
				});
				(from s in itemMasterTable.Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					AddPrefixRow(row);
				});
				// CountRows is the total number of rows now in Ds.Tables[0]. That total includes
				// rows later left Unchanged and never sent, and it is the total shown in the
				// failure message. CountImport starts at 1 and rises once per row, so with 120
				// rows it ends at 121.
				this.CountRows = Ds.Tables[0].Rows.Count;
				this.CountImport = 1;
				// BeginInvoke queues ResetProgress on the form's thread and returns at once
				// without waiting for it to run.
				BeginInvoke(new MethodInvoker(this.ResetProgress));
				// AddPrefixRow leaves each row Added. AcceptChanges turns them all into
				// Unchanged so that the SetModified and SetAdded calls below are valid.
				Ds.Tables[0].AcceptChanges();
				// Each row's first column is the key looked up in the stored-procedure table.
				foreach (DataRow row in Ds.Tables[0].Rows)
				{
					// Each queued label refresh reads CountImport whenever it actually runs,
					// so the number shown can lag behind the loop.
					BeginInvoke(new MethodInvoker(this.ShowProgress));
					checked
					{
						// Inside checked the increment throws OverflowException instead of
						// wrapping, and the catch would report it.
						this.CountImport++;
						// R_1 checked means add and update: a prefix already saved is marked
						// Modified and a new one Added. Unchecked, only new prefixes are marked
						// Added, and existing ones stay Unchanged, so Da[0].Update leaves them.
						if (R_1.Checked)
						{
							// Find matches row[0] against the key column of the first procedure
							// table. For example, say the procedure holds "A" and "B" and the
							// workbook holds "A" and "C". With R_1 checked, "A" becomes Modified
							// and "C" Added. With R_1 unchecked, "A" stays Unchanged and "C" is
							// Added.
							if (!Information.IsNothing(procedureSet.Tables[0].Rows.Find(row[0])))
								row.SetModified();
							else
								row.SetAdded();
						}
						else if (Information.IsNothing(procedureSet.Tables[0].Rows.Find(row[0])))
							row.SetAdded();
						// The pause adds at least a millisecond per row, so 10,000 rows spend at
						// least ten seconds in this loop.
						Thread.Sleep(1);
					}
				}
				// Accept first, then mark every row of Ds.Tables[1] Modified so that
				// Da[1].Update writes all of them as updates.
				Ds.Tables[1].AcceptChanges();
				(from s in Ds.Tables[1].Rows.Cast<DataRow>()
				select s).ToList<DataRow>().ForEach(delegate(DataRow row)
				{
					// SetModified on an Unchanged row keeps its original and current values equal,
					// so Da[1] sends an update carrying the values the row already holds.
					row.SetModified();
				});
				// The flag is set before either adapter runs, so it is already true if an update
				// throws into the catch.
				IsUpdateDatabase = true;
				// The command builder generates the INSERT, UPDATE and DELETE commands for Da[0]
				// from its select command. It has to exist before Update is called, even though
				// the variable is not read again. Each row's original values are the workbook's,
				// not the database's, so its UPDATE finds the row by its key alone and sets every
				// column.
				MySqlCommandBuilder builder = new MySqlCommandBuilder(Da[0]);
				builder.ConflictOption = ConflictOption.OverwriteChanges;
				builder.SetAllValues = true;
				// With this set, a row whose command fails gets a RowError and is skipped, and
				// Da[0] goes on with the next row instead of throwing. The GetErrors check below
				// depends on it.
				Da[0].ContinueUpdateOnError = true;
				// Update sends commands only for Added, Modified and Deleted rows. After
				// AcceptChanges and the marking loop no row is Deleted, and rows left Unchanged
				// because R_1 is unchecked produce no command.
				Da[0].Update(Ds.Tables[0]);
				// A fresh builder with default settings is made for Da[1]. Da[0] has already
				// written its rows by now, so an exception from Da[1].Update reaches the catch
				// with those rows already saved.
				builder = new MySqlCommandBuilder(Da[1]);
				Da[1].Update(Ds.Tables[1]);
				// Rows of Ds.Tables[0] that failed to save keep their RowError: the first is
				// reported and the form stays open, as after the checks above.
				DataRow[] failedRows = Ds.Tables[0].GetErrors();
				if (failedRows.Length > 0)
				{
					// The count covers all failed rows, but only the first failed row's id and
					// error text are shown. For example, three failures out of 120 rows read "3 of
					// 120 records were not saved".
					Interaction.MsgBox(Conversions.ToString(failedRows.Length) + " of " + Conversions.ToString(CountRows) + " records were not saved. Prefix id: '" + Conversions.ToString(failedRows[0][0]) + "': " + failedRows[0].RowError, MsgBoxStyle.Critical, CustomModule.AppMsg);
					EndProcess();
					return;
				}
				// A last progress refresh is queued before the form closes.
				BeginInvoke(new MethodInvoker(this.ShowProgress));
				// The form closes only when both adapter updates return without throwing and
				// every row of Ds.Tables[0] was saved.
				this.CloseForm("import");
			}
			catch (Exception ex)
			{
				// On an exception the refresh is queued and EndProcess runs before the message box
				// appears. The validation paths above do the reverse and show their message first.
				BeginInvoke(new MethodInvoker(this.ShowProgress));
				EndProcess();
				Interaction.MsgBox("Error: " + ex.Message, MsgBoxStyle.Critical, CustomModule.AppMsg);
			}
        }
	}
}
