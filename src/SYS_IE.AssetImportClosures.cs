/*
 * Holds the state and per-row methods that the asset and location-item imports call while walking
 * workbook rows. AssetImportClosure keeps Data, a DataSet whose tables are used by position: 0
 * stored assets, 1 per-asset rows with tin_pur and tin_sal, 3 UOM codes, 4 asset groups, 5
 * accounts, 6 vendors, 8 prefixes and 11 group default accounts. It also keeps AllowedFlags, the
 * values permitted in flag columns, and the Group being processed. Its predicates check one
 * workbook row at a time and leave side results in UnknownPrefixRow and MissingAccountColumn.
 * AssignAssetId numbers rows from the prefix table, AddAssetRows writes the result into Owner.Ds,
 * and the Mark methods set each row's state while the progress fields drive Owner's controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CustomClass;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace IE
{
	public partial class SYS_IE : Form
	{
		internal partial class LocationItemImportClosure
		{
			/// <summary>
			/// Shows lintCurRow - 1 of lintCount and moves the bar one step per call, so the bar
			/// counts calls rather than following lintCurRow; it touches controls and must run on
			/// the form's thread.
			/// </summary>
			[SpecialName]
			public void ShowProgress()
			{
				_Me.lblLoading.Text = "Now importing " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
				_Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
				// The ProgressBar rejects a value above its Maximum, so there may be no more calls
				// than the maximum set for the bar.
				checked
				{
					_Me.pbPro.Value++;
				}
			}

			/// <summary>
			/// Same text as ShowProgress, but the bar jumps straight to its maximum, however many
			/// steps were shown before.
			/// </summary>
			[SpecialName]
			public void ShowCompleted()
			{
				_Me.lblLoading.Text = "Now importing " + _Me.ProgressValue + " " + Conversions.ToString(checked(lintCurRow - 1)) + " of " + Conversions.ToString(lintCount) + " records";
				_Me.lblPer.Text = ((double)checked((lintCurRow - 1) * 100) / (double)lintCount).ToString("0.##") + " %";
				_Me.pbPro.Value = _Me.pbPro.Maximum;
			}
		}

		internal partial class AssetImportClosure
		{
			public DataSet Data;

			/// <summary>
			/// Must be set before the Is...Invalid checks run. Matching is exact and
			/// case-sensitive, so a value that differs only in case fails.
			/// </summary>
			public string[] AllowedFlags;

			/// <summary>
			/// Written only by HasMissingAccount when it returns true, holding the first failing
			/// column; later rows that pass don't clear it.
			/// </summary>
			public string MissingAccountColumn;

			/// <summary>
			/// The group whose rows the Matches... predicates select; it must be set before they
			/// run.
			/// </summary>
			public GroupEntry<ItemCodeKey<object>, IEnumerable<DataRow>> Group;

			public int TotalRows;

			/// <summary>
			/// Counted up by MarkAssetRowState; ShowProgress reports CurrentRow - 1.
			/// </summary>
			public int CurrentRow;

			/// <summary>
			/// Set by AssignAssetId to the last row whose prefix is unknown when no DEFAULT prefix
			/// exists either; nothing here resets it, so an earlier value stays until it is
			/// overwritten.
			/// </summary>
			public DataRow UnknownPrefixRow;

			public SYS_IE Owner;

			/// <summary>
			/// Shallow copy: the DataSet, array, group and row are shared with other, not cloned,
			/// so changes made to them through one instance are seen by the other. A null other
			/// gives an instance with default fields.
			/// </summary>
			[DebuggerNonUserCode]
			public AssetImportClosure(AssetImportClosure other)
			{
				if (other != null)
				{
					UnknownPrefixRow = other.UnknownPrefixRow;
					TotalRows = other.TotalRows;
					CurrentRow = other.CurrentRow;
					Owner = other.Owner;
					MissingAccountColumn = other.MissingAccountColumn;
					AllowedFlags = other.AllowedFlags;
					Data = other.Data;
					Group = other.Group;
				}
			}

			[DebuggerNonUserCode]
			public AssetImportClosure()
			{
			}

			/// <summary>
			/// Looks up the row's Prefix ID in table 8. An unknown id falls back to the DEFAULT
			/// prefix and the row's Prefix ID is rewritten to DEFAULT; with no DEFAULT row either,
			/// the row is recorded in UnknownPrefixRow and gets no Asset ID.
			/// </summary>
			[SpecialName]
			public void AssignAssetId(DataRow r)
			{
				DataRow dataRow = Data.Tables[8].Rows.Find(r["Prefix ID"]);
				if (dataRow == null)
				{
					dataRow = Data.Tables[8].Rows.Find("DEFAULT");
					if (dataRow == null)
					{
						UnknownPrefixRow = r;
						return;
					}
					r["Prefix ID"] = "DEFAULT";
				}
				// The id is var_id followed by int_lastid padded to int_length digits: var_id
				// "FA", int_lastid 7 and int_length 5 give the format "D5" and the id "FA00007".
				r["Asset ID"] = RuntimeHelpers.GetObjectValue(dataRow["var_id"]) + Strings.Format(RuntimeHelpers.GetObjectValue(dataRow["int_lastid"]), Conversions.ToString(RuntimeHelpers.GetObjectValue(Operators.ConcatenateObject("D", dataRow["int_length"]))));
				DataRow expr_F5 = dataRow;
				string text = "int_lastid";
				// The counter moves on in the DataSet row, so the next row with the same prefix
				// gets 8. Only this in-memory row changes here, and the numbers follow the order
				// in which rows are processed.
				expr_F5[text] = RuntimeHelpers.GetObjectValue(Operators.AddObject(expr_F5[text], 1));
			}

			/// <summary>
			/// Relies on table 0 being keyed by asset id; true means the workbook row targets an
			/// asset that is already stored.
			/// </summary>
			[SpecialName]
			public bool AssetExists(DataRow r)
			{
				return Data.Tables[0].Rows.Find(r["Asset ID"]) != null;
			}

			/// <summary>
			/// Upper-cases the cell and compares it in binary mode with Group.Name.ItemCode, so the
			/// group key must already be upper case for any row to match.
			/// </summary>
			[SpecialName]
			public bool MatchesItemCode(DataRow r)
			{
				return Operators.ConditionalCompareObjectEqual(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Item Code"]))), Group.Name.ItemCode, TextCompare: false);
			}

			/// <summary>
			/// Same comparison on the Barcode column, also against Group.Name.ItemCode.
			/// </summary>
			[SpecialName]
			public bool MatchesBarcode(DataRow r)
			{
				return Operators.ConditionalCompareObjectEqual(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Barcode"]))), Group.Name.ItemCode, TextCompare: false);
			}

			/// <summary>
			/// A non-blank item code is a duplicate when a stored asset other than this one already
			/// uses it. Both sides are upper-cased, so "ab1" and "AB1" clash.
			/// </summary>
			[SpecialName]
			public bool HasDuplicateItemCode(DataRow r)
			{
				string itemCode = CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Item Code"])).ToUpper();
				string assetID = CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Asset ID"])).ToUpper();
				DataRow dataRow = Data.Tables[0].Rows.Find(assetID);
                // For an asset that is already stored, its own row is left out of the search, so
                // re-importing an asset with its current code passes.
                if (dataRow != null)
                {
                    // Example: row FA00007 with item code ab1 passes when only FA00007 holds AB1,
                    // and fails when FA00003 holds AB1 as well.
                    if ((Operators.CompareString(itemCode, "", TextCompare: false) != 0) & (Data.Tables[0].Rows.Cast<DataRow>().Where((DataRow r1) => Operators.CompareString(itemCode, CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r1["Item Code"])).ToUpper(), TextCompare: false) == 0 & Operators.CompareString(assetID, CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r1["Asset ID"])).ToUpper(), TextCompare: false) != 0).FirstOrDefault() != null))
                    {
                        return true;
                    }
                }
                else if ((Operators.CompareString(itemCode, "", TextCompare: false) != 0) & (Data.Tables[0].Rows.Cast<DataRow>().Where((DataRow r1) => Operators.CompareString(itemCode, CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r1["Item Code"])).ToUpper(), TextCompare: false) == 0).FirstOrDefault() != null))
                {
                    return true;
                }
                return false;
			}

			[SpecialName]
			public bool HasDuplicateBarcode(DataRow r)
			{
				// itemCode here holds the Barcode value; the rules of HasDuplicateItemCode apply
				// unchanged to the Barcode column.
				string itemCode = CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Barcode"])).ToUpper();
				string assetID = CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Asset ID"])).ToUpper();
				DataRow dataRow = Data.Tables[0].Rows.Find(assetID);
				if (dataRow != null)
				{
					if ((Operators.CompareString(itemCode, "", TextCompare: false) != 0) & (Data.Tables[0].Rows.Cast<DataRow>().Where((DataRow r1) => Operators.CompareString(itemCode, CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r1["Barcode"])).ToUpper(), TextCompare: false) == 0 && Operators.CompareString(assetID, CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r1["Asset ID"])).ToUpper(), TextCompare: false) != 0).FirstOrDefault() != null))
					{
						return true;
					}
				}
				else if ((Operators.CompareString(itemCode, "", TextCompare: false) != 0) & (Data.Tables[0].Rows.Cast<DataRow>().Where((DataRow r1) => Operators.CompareString(itemCode, CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r1["Barcode"])).ToUpper(), TextCompare: false) == 0).FirstOrDefault() != null))
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Same binary comparison on the upper-cased Asset Name, again against
			/// Group.Name.ItemCode.
			/// </summary>
			[SpecialName]
			public bool MatchesAssetName(DataRow r)
			{
				return Operators.ConditionalCompareObjectEqual(Strings.UCase(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Asset Name"]))), Group.Name.ItemCode, TextCompare: false);
			}

			/// <summary>
			/// Unlike the group and vendor checks, a blank UOM code gets no exemption: it fails
			/// unless table 3 has a matching key.
			/// </summary>
			[SpecialName]
			public bool IsUomMissing(DataRow r)
			{
				return Data.Tables[3].Rows.Find(r["UOM Code"]) == null;
			}

			/// <summary>
			/// Blank group codes pass; only a non-blank code that is absent from table 4 counts as
			/// missing.
			/// </summary>
			[SpecialName]
			public bool IsGroupMissing(DataRow r)
			{
				return (Operators.CompareString(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Asset Group Code"])), "", TextCompare: false) != 0) & (Data.Tables[4].Rows.Find(r["Asset Group Code"]) == null);
			}

			/// <summary>
			/// VAT must be exactly one of AllowedFlags; the WHT, ST, Inactive and Item is used
			/// checks below apply the same rule to their own columns.
			/// </summary>
			[SpecialName]
			public bool IsVatInvalid(DataRow r)
			{
				return !AllowedFlags.Contains(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["VAT"])));
			}

			[SpecialName]
			public bool IsWhtInvalid(DataRow r)
			{
				return !AllowedFlags.Contains(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["WHT"])));
			}

			[SpecialName]
			public bool IsStInvalid(DataRow r)
			{
				return !AllowedFlags.Contains(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["ST"])));
			}

			[SpecialName]
			public bool IsInactiveInvalid(DataRow r)
			{
				return !AllowedFlags.Contains(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Inactive"])));
			}

			[SpecialName]
			public bool IsItemUsedInvalid(DataRow r)
			{
				return !AllowedFlags.Contains(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Item is used"])));
			}

			/// <summary>
			/// Column names such as "Preffered Vendor ID" must match the workbook header text
			/// exactly as spelled. A blank vendor passes.
			/// </summary>
			[SpecialName]
			public bool IsVendorMissing(DataRow r)
			{
				return (Operators.CompareString(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Preffered Vendor ID"])), "", TextCompare: false) != 0) & (Data.Tables[6].Rows.Find(r["Preffered Vendor ID"]) == null);
			}

			/// <summary>
			/// Checks the three account columns in this order and stops at the first non-blank one
			/// that table 5 lacks, naming it in MissingAccountColumn. Blank accounts pass, because
			/// AddAssetRows then takes the group default.
			/// </summary>
			[SpecialName]
			public bool HasMissingAccount(DataRow r)
			{
				string[] array = new string[3] { "Fixed Asset", "Accumulated Depreciation", "Depreciation Expense" };
				foreach (string text in array)
				{
					if (Operators.CompareString(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r[text])), "", TextCompare: false) != 0 && Data.Tables[5].Rows.Find(r[text]) == null)
					{
						MissingAccountColumn = text;
						return true;
					}
				}
				return false;
			}

            /// <summary>
            /// Rows.Add takes values by position, so their order must match the columns of Owner.Ds
            /// table 0. A new asset gets CustomModule.UID and the current time in both the creating
            /// and modifying positions; a stored asset keeps its var_create and dat_create, and
            /// only the modifying pair is new.
            /// </summary>
            [SpecialName]
            public void AddAssetRows(DataRow r)
            {
                DataRow dataRow = Data.Tables[0].Rows.Find(r["Asset ID"]);
                if (dataRow == null)
                {
                    Owner.Ds.Tables[0].Rows.Add(RuntimeHelpers.GetObjectValue(r["Asset ID"]), RuntimeHelpers.GetObjectValue(r["Item Code"]), RuntimeHelpers.GetObjectValue(r["Barcode"]), "Fixed Asset", RuntimeHelpers.GetObjectValue(r["Asset Name"]), RuntimeHelpers.GetObjectValue(r["Asset Name (Second Language)"]), RuntimeHelpers.GetObjectValue(r["UOM Code"]), RuntimeHelpers.GetObjectValue(r["Asset Group Code"]), RuntimeHelpers.GetObjectValue(r["Reorder Point"]), RuntimeHelpers.GetObjectValue(r["Reorder Quantity"]), RuntimeHelpers.GetObjectValue(r["Image"]), RuntimeHelpers.GetObjectValue(r["Purchase Description"]), RuntimeHelpers.GetObjectValue(r["Sales Description"]), RuntimeHelpers.GetObjectValue(r["Additional Information"]), RuntimeHelpers.GetObjectValue(r["VAT"]), RuntimeHelpers.GetObjectValue(r["WHT"]), RuntimeHelpers.GetObjectValue(r["ST"]), RuntimeHelpers.GetObjectValue(r["Inactive"]), RuntimeHelpers.GetObjectValue(r["Preffered Vendor ID"]), CustomModule.UID, CustomModule.UID, DateAndTime.Now, DateAndTime.Now, RuntimeHelpers.GetObjectValue(r["Prefix ID"]));
                }
                else
                {
                    Owner.Ds.Tables[0].Rows.Add(RuntimeHelpers.GetObjectValue(r["Asset ID"]), RuntimeHelpers.GetObjectValue(r["Item Code"]), RuntimeHelpers.GetObjectValue(r["Barcode"]), "Fixed Asset", RuntimeHelpers.GetObjectValue(r["Asset Name"]), RuntimeHelpers.GetObjectValue(r["Asset Name (Second Language)"]), RuntimeHelpers.GetObjectValue(r["UOM Code"]), RuntimeHelpers.GetObjectValue(r["Asset Group Code"]), RuntimeHelpers.GetObjectValue(r["Reorder Point"]), RuntimeHelpers.GetObjectValue(r["Reorder Quantity"]), RuntimeHelpers.GetObjectValue(r["Image"]), RuntimeHelpers.GetObjectValue(r["Purchase Description"]), RuntimeHelpers.GetObjectValue(r["Sales Description"]), RuntimeHelpers.GetObjectValue(r["Additional Information"]), RuntimeHelpers.GetObjectValue(r["VAT"]), RuntimeHelpers.GetObjectValue(r["WHT"]), RuntimeHelpers.GetObjectValue(r["ST"]), RuntimeHelpers.GetObjectValue(r["Inactive"]), RuntimeHelpers.GetObjectValue(r["Preffered Vendor ID"]), RuntimeHelpers.GetObjectValue(dataRow["var_create"]), CustomModule.UID, RuntimeHelpers.GetObjectValue(dataRow["dat_create"]), DateAndTime.Now, RuntimeHelpers.GetObjectValue(r["Prefix ID"]));
                }

                // Each of the three account types takes the row's own account when one is given,
                // else the var_accid stored in table 11 under ("<type>-GRO", asset group code,
                // "NA"), else "". Example: a blank Accumulated Depreciation with group VEH looks
                // up ("FA_ACCU_DEPRE-GRO", "VEH", "NA").
                if (Operators.CompareString(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Fixed Asset"])), "", TextCompare: false) != 0)
				{
					Owner.Ds.Tables[2].Rows.Add("IC", RuntimeHelpers.GetObjectValue(r["Asset ID"]), "NA", RuntimeHelpers.GetObjectValue(r["Fixed Asset"]));
				}
				else
				{
					DataRow dataRow2 = Data.Tables[11].Rows.Find(new object[3] { "IC-GRO", RuntimeHelpers.GetObjectValue(r["Asset Group Code"]), "NA" });
					Owner.Ds.Tables[2].Rows.Add("IC", RuntimeHelpers.GetObjectValue(r["Asset ID"]), "NA", RuntimeHelpers.GetObjectValue(dataRow2 != null ? dataRow2["var_accid"] : ""));
				}

				if (Operators.CompareString(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Accumulated Depreciation"])), "", TextCompare: false) != 0)
				{
					Owner.Ds.Tables[2].Rows.Add("FA_ACCU_DEPRE", RuntimeHelpers.GetObjectValue(r["Asset ID"]), "NA", RuntimeHelpers.GetObjectValue(r["Accumulated Depreciation"]));
				}
				else
				{
					DataRow dataRow3 = Data.Tables[11].Rows.Find(new object[3] { "FA_ACCU_DEPRE-GRO", RuntimeHelpers.GetObjectValue(r["Asset Group Code"]), "NA" });
					Owner.Ds.Tables[2].Rows.Add("FA_ACCU_DEPRE", RuntimeHelpers.GetObjectValue(r["Asset ID"]), "NA", RuntimeHelpers.GetObjectValue(dataRow3 != null ? dataRow3["var_accid"] : ""));
				}

				if (Operators.CompareString(CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Depreciation Expense"])), "", TextCompare: false) != 0)
				{
					Owner.Ds.Tables[2].Rows.Add("FA_DEPRE_EXP", RuntimeHelpers.GetObjectValue(r["Asset ID"]), "NA", RuntimeHelpers.GetObjectValue(r["Depreciation Expense"]));
				}
				else
				{
					DataRow dataRow4 = Data.Tables[11].Rows.Find(new object[3] { "FA_DEPRE_EXP-GRO", RuntimeHelpers.GetObjectValue(r["Asset Group Code"]), "NA" });
					Owner.Ds.Tables[2].Rows.Add("FA_DEPRE_EXP", RuntimeHelpers.GetObjectValue(r["Asset ID"]), "NA", RuntimeHelpers.GetObjectValue(dataRow4 != null ? dataRow4["var_accid"] : ""));
				}

				// A new asset gets 1 in every numeric column of its UOM row; a stored one keeps
				// its tin_pur and tin_sal values in their positions.
				DataRow dataRow5 = Data.Tables[1].Rows.Find(r["Asset ID"]);
				if (dataRow5 == null)
				{
					Owner.Ds.Tables[1].Rows.Add(RuntimeHelpers.GetObjectValue(r["Asset ID"]), RuntimeHelpers.GetObjectValue(r["UOM Code"]), 1, 1, 1, 1, 1);
				}
				else
				{
					Owner.Ds.Tables[1].Rows.Add(RuntimeHelpers.GetObjectValue(r["Asset ID"]), RuntimeHelpers.GetObjectValue(r["UOM Code"]), 1, 1, RuntimeHelpers.GetObjectValue(dataRow5["tin_pur"]), RuntimeHelpers.GetObjectValue(dataRow5["tin_sal"]), 1);
				}

				// The warranty cell is taken when Information.IsDate accepts it, in any form
				// Information.IsDate accepts, and is stored as a date without its time part.
				// Anything else, blank included, becomes DBNull.
				Owner.Ds.Tables[3].Rows.Add(RuntimeHelpers.GetObjectValue(r["Asset ID"]), RuntimeHelpers.GetObjectValue(r["Location"]), RuntimeHelpers.GetObjectValue(r["PO Number"]), RuntimeHelpers.GetObjectValue(r["Serial Number"]), Information.IsDate(RuntimeHelpers.GetObjectValue(r["Warranty Expires (DD-MMM-YYYY)"])) ? ((object)Conversions.ToDate(RuntimeHelpers.GetObjectValue(r["Warranty Expires (DD-MMM-YYYY)"])).Date) : DBNull.Value, RuntimeHelpers.GetObjectValue(r["Item is used"]));

            }


			/// <summary>
			/// TotalRows must be set first; this touches the bar, so it runs on the form's thread.
			/// </summary>
			[SpecialName]
			public void ResetProgress()
			{
				Owner.pbPro.Value = 0;
				Owner.pbPro.Maximum = TotalRows;
			}

			/// <summary>
			/// Progress is posted with BeginInvoke, so the worker doesn't wait. The form's thread
			/// runs ShowProgress later and reads CurrentRow as it is by then, which can be some
			/// rows further on.
			/// </summary>
			[SpecialName]
			public void MarkAssetRowState(DataRow r)
			{
				Owner.BeginInvoke(new MethodInvoker(ShowProgress));
				checked
				{
					CurrentRow++;
					// In Add and update mode (R_1) a stored key marks the row modified and a new
					// key marks it added. In Add only mode only new keys are marked added, and
					// stored ones keep their state, which DataAdapter.Update skips while it is
					// Unchanged. SetAdded and SetModified throw unless the row is Unchanged.
					if (Owner.R_1.Checked)
					{
						// r[0] is the value looked up, so the first column must hold the asset id
						// that table 0 is keyed on.
						if (Data.Tables[0].Rows.Find(r[0]) != null)
						{
							r.SetModified();
						}
						else
						{
							r.SetAdded();
						}
					}
					else if (Data.Tables[0].Rows.Find(r[0]) == null)
					{
						r.SetAdded();
					}
					// Pauses the worker for at least a millisecond per row, giving the form's
					// thread time to run the posted updates.
					Thread.Sleep(1);
				}
			}

			/// <summary>
			/// Each call moves the bar one step. The ProgressBar rejects values above TotalRows, so
			/// there may be at most TotalRows calls after ResetProgress.
			/// </summary>
			[SpecialName]
			public void ShowProgress()
			{
				Owner.lblLoading.Text = "Now importing " + Owner.ProgressValue + " " + Conversions.ToString(checked(CurrentRow - 1)) + " of " + Conversions.ToString(TotalRows) + " records";
				Owner.lblPer.Text = ((double)checked((CurrentRow - 1) * 100) / (double)TotalRows).ToString("0.##") + " %";
				checked
				{
					Owner.pbPro.Value++;
				}
			}

			/// <summary>
			/// Applies the same add and update rule to UOM rows, keyed on var_id against table 1,
			/// and reports no progress.
			/// </summary>
			[SpecialName]
			public void MarkUomRowState(DataRow r)
			{
				if (Owner.R_1.Checked)
				{
					if (Data.Tables[1].Rows.Find(new object[1] { RuntimeHelpers.GetObjectValue(r["var_id"]) }) != null)
					{
						r.SetModified();
					}
					else
					{
						r.SetAdded();
					}
				}
				else if (Data.Tables[1].Rows.Find(new object[1] { RuntimeHelpers.GetObjectValue(r["var_id"]) }) == null)
				{
					r.SetAdded();
				}
			}
		}
	}
}
