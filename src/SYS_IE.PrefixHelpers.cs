/*
 * Supplies per-row tests, key builders and copy routines for rows that carry a "Prefix ID" column,
 * plus two small types that let such rows be grouped by prefix. A row's prefix text is read
 * through NullOK, upper-cased into a PrefixKey that compares by ordinal equality, and each key can
 * be paired with its rows in a PrefixGroupEntry; IsDuplicatePrefix then flags a group holding more
 * than one row under a non-empty prefix. The same six helpers appear in ten numbered sets with
 * identical bodies, so a change to the matching rule must be made in every set. The Add methods
 * copy a source row's five prefix fields into Ds.Tables[0] as they are, or into Ds.Tables[1] with
 * a fixed code string added.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;

namespace IE
{
    public partial class SYS_IE : System.Windows.Forms.Form
    {
        /// <summary>
        /// Wraps prefix text so it can act as a grouping or dictionary key. Two keys are equal only
        /// when their Prefix strings match exactly by ordinal comparison, so case-insensitive
        /// grouping depends on the caller normalising the text first, as GetPrefixKey does with
        /// UCase.
        /// </summary>
        private sealed class PrefixKey
        {
            /// <summary>
            /// Stores the text exactly as given, null included; no trimming or case change happens
            /// here.
            /// </summary>
            public PrefixKey(string prefix)
            {
                Prefix = prefix;
            }

            public string Prefix { get; private set; }

            /// <summary>
            /// Returns false for null or for any object that is not a PrefixKey;
            /// string.Equals(string, string) counts two null prefixes as equal, so keys built from
            /// null match each other.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as PrefixKey;
                return other != null && string.Equals(Prefix, other.Prefix);
            }

            /// <summary>
            /// A null prefix hashes to 0, which keeps this consistent with Equals treating two
            /// nulls as equal; if Equals changes, this must change with it, or hash-based grouping
            /// will split equal keys or merge unequal ones.
            /// </summary>
            public override int GetHashCode()
            {
                return Prefix == null ? 0 : Prefix.GetHashCode();
            }
        }

        /// <summary>
        /// Pairs one prefix key with the rows that share it. NameGroup keeps the reference it was
        /// given, so if that is a lazy sequence, each enumeration (such as the Count in
        /// IsDuplicatePrefix) walks it again.
        /// </summary>
        private sealed class PrefixGroupEntry
        {
            public PrefixGroupEntry(PrefixKey prefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> nameGroup)
            {
                PrefixGroup = prefixGroup;
                NameGroup = nameGroup;
            }

            public PrefixKey PrefixGroup { get; private set; }

            public System.Collections.Generic.IEnumerable<System.Data.DataRow> NameGroup { get; private set; }
        }

        /// <summary>
        /// True when the "Prefix ID" text is empty after trimming, so whitespace counts as blank;
        /// CompareString with false does a binary, case-sensitive comparison. Example: "  " trims
        /// to "" and gives true, and "A1" gives false. The row must have a "Prefix ID" column, or
        /// the DataRow indexer throws.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsPrefixBlank1(System.Data.DataRow r)
        {
            return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])).Trim(), "", false) == 0;
        }

        /// <summary>
        /// This is not the exact opposite of IsPrefixBlank1, because no Trim is applied here. A
        /// whitespace-only value such as "  " is blank by that test and still counts as a prefix by
        /// this one. Only text that NullOK returns as exactly "" makes this false.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool HasPrefix1(System.Data.DataRow r)
        {
            return !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])), "", false) == 0);
        }

        /// <summary>
        /// Upper-cases the prefix before wrapping it, so "ab" and "AB" give equal keys and fall
        /// into one group. Surrounding spaces are kept, so "AB " and "AB" stay in separate groups.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixKey GetPrefixKey1(System.Data.DataRow r)
        {
            return new PrefixKey(Strings.UCase(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))));
        }

        /// <summary>
        /// Identity projection: each row passes through unchanged, so the grouping keeps the
        /// original DataRow objects.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectRow1(System.Data.DataRow r)
        {
            return r;
        }

        /// <summary>
        /// Its (key, rows) shape matches the result selector of Enumerable.GroupBy. It wraps both
        /// values in a PrefixGroupEntry without enumerating the rows.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixGroupEntry MakePrefixGroup1(PrefixKey PrefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> c)
        {
            return new PrefixGroupEntry(PrefixGroup, c);
        }

        /// <summary>
        /// Flags a group with more than one row under a non-empty key. The non-short-circuit &amp;
        /// makes Count enumerate the whole group even when the key is empty. Example: key "AB" with
        /// 3 rows gives true, "AB" with 1 row gives false, and "" with 5 rows gives false. VB
        /// CompareString treats a null string as equal to "", so a null key also counts as empty.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsDuplicatePrefix1(PrefixGroupEntry c)
        {
            return System.Linq.Enumerable.Count<System.Data.DataRow>(c.NameGroup) > 1 & !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(c.PrefixGroup.Prefix, "", false) == 0);
        }

        /// <summary>
        /// Identity projection for rows taken back out of flagged groups; callers get the same
        /// DataRow instances that went in.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectGroupedRow1(System.Data.DataRow r)
        {
            return r;
        }

        /// <summary>
        /// Same trimmed blank test as IsPrefixBlank1, so whitespace-only text counts as blank here
        /// too.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsPrefixBlank2(System.Data.DataRow r)
        {
            return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])).Trim(), "", false) == 0;
        }

        /// <summary>
        /// Untrimmed like HasPrefix1, so it disagrees with IsPrefixBlank2 on whitespace-only
        /// prefixes.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool HasPrefix2(System.Data.DataRow r)
        {
            return !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])), "", false) == 0);
        }

        /// <summary>
        /// Same upper-cased key as GetPrefixKey1; keeping UCase here in step with the other sets
        /// keeps grouping case-insensitive in each one.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixKey GetPrefixKey2(System.Data.DataRow r)
        {
            return new PrefixKey(Strings.UCase(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))));
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectRow2(System.Data.DataRow r)
        {
            return r;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixGroupEntry MakePrefixGroup2(PrefixKey PrefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> c)
        {
            return new PrefixGroupEntry(PrefixGroup, c);
        }

        /// <summary>
        /// Identical rule to IsDuplicatePrefix1: more than one row and a key that is neither "" nor
        /// null.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsDuplicatePrefix2(PrefixGroupEntry c)
        {
            return System.Linq.Enumerable.Count<System.Data.DataRow>(c.NameGroup) > 1 & !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(c.PrefixGroup.Prefix, "", false) == 0);
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectGroupedRow2(System.Data.DataRow r)
        {
            return r;
        }

        /// <summary>
        /// Trimmed blank test, matching the first two sets.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsPrefixBlank3(System.Data.DataRow r)
        {
            return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])).Trim(), "", false) == 0;
        }

        /// <summary>
        /// Untrimmed non-empty test; " " counts as a prefix here but as blank in IsPrefixBlank3.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool HasPrefix3(System.Data.DataRow r)
        {
            return !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])), "", false) == 0);
        }

        /// <summary>
        /// Upper-cased key, so "x1" and "X1" group together.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixKey GetPrefixKey3(System.Data.DataRow r)
        {
            return new PrefixKey(Strings.UCase(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))));
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectRow3(System.Data.DataRow r)
        {
            return r;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixGroupEntry MakePrefixGroup3(PrefixKey PrefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> c)
        {
            return new PrefixGroupEntry(PrefixGroup, c);
        }

        /// <summary>
        /// Groups of one row, or groups under an empty key, are never flagged.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsDuplicatePrefix3(PrefixGroupEntry c)
        {
            return System.Linq.Enumerable.Count<System.Data.DataRow>(c.NameGroup) > 1 & !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(c.PrefixGroup.Prefix, "", false) == 0);
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectGroupedRow3(System.Data.DataRow r)
        {
            return r;
        }

        /// <summary>
        /// Same trimmed blank test as the earlier sets.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsPrefixBlank4(System.Data.DataRow r)
        {
            return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])).Trim(), "", false) == 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static bool HasPrefix4(System.Data.DataRow r)
        {
            return !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])), "", false) == 0);
        }

        /// <summary>
        /// Case is folded by UCase before the key is built; the whitespace around the text is kept.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixKey GetPrefixKey4(System.Data.DataRow r)
        {
            return new PrefixKey(Strings.UCase(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))));
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectRow4(System.Data.DataRow r)
        {
            return r;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixGroupEntry MakePrefixGroup4(PrefixKey PrefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> c)
        {
            return new PrefixGroupEntry(PrefixGroup, c);
        }

        /// <summary>
        /// Count is taken over the full group on every call, since &amp; evaluates both sides.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsDuplicatePrefix4(PrefixGroupEntry c)
        {
            return System.Linq.Enumerable.Count<System.Data.DataRow>(c.NameGroup) > 1 & !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(c.PrefixGroup.Prefix, "", false) == 0);
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectGroupedRow4(System.Data.DataRow r)
        {
            return r;
        }

        /// <summary>
        /// Trimmed blank test; an empty or whitespace-only prefix gives true.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsPrefixBlank5(System.Data.DataRow r)
        {
            return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])).Trim(), "", false) == 0;
        }

        /// <summary>
        /// Exact-empty test with no trim, matching HasPrefix1.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool HasPrefix5(System.Data.DataRow r)
        {
            return !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])), "", false) == 0);
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixKey GetPrefixKey5(System.Data.DataRow r)
        {
            return new PrefixKey(Strings.UCase(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))));
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectRow5(System.Data.DataRow r)
        {
            return r;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixGroupEntry MakePrefixGroup5(PrefixKey PrefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> c)
        {
            return new PrefixGroupEntry(PrefixGroup, c);
        }

        /// <summary>
        /// Duplicate rule unchanged from set 1: more than one row under a non-empty upper-cased
        /// key.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsDuplicatePrefix5(PrefixGroupEntry c)
        {
            return System.Linq.Enumerable.Count<System.Data.DataRow>(c.NameGroup) > 1 & !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(c.PrefixGroup.Prefix, "", false) == 0);
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectGroupedRow5(System.Data.DataRow r)
        {
            return r;
        }

        /// <summary>
        /// Trimmed blank test, same as the other sets.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsPrefixBlank6(System.Data.DataRow r)
        {
            return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])).Trim(), "", false) == 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static bool HasPrefix6(System.Data.DataRow r)
        {
            return !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])), "", false) == 0);
        }

        /// <summary>
        /// Upper-cased key; equality on it is then ordinal through PrefixKey.Equals.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixKey GetPrefixKey6(System.Data.DataRow r)
        {
            return new PrefixKey(Strings.UCase(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))));
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectRow6(System.Data.DataRow r)
        {
            return r;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixGroupEntry MakePrefixGroup6(PrefixKey PrefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> c)
        {
            return new PrefixGroupEntry(PrefixGroup, c);
        }

        /// <summary>
        /// Example: two rows with "ab" and "AB" share key "AB", so the count is 2 and the result is
        /// true.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsDuplicatePrefix6(PrefixGroupEntry c)
        {
            return System.Linq.Enumerable.Count<System.Data.DataRow>(c.NameGroup) > 1 & !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(c.PrefixGroup.Prefix, "", false) == 0);
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectGroupedRow6(System.Data.DataRow r)
        {
            return r;
        }

        /// <summary>
        /// Trimmed blank test as in the sets before.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsPrefixBlank7(System.Data.DataRow r)
        {
            return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])).Trim(), "", false) == 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static bool HasPrefix7(System.Data.DataRow r)
        {
            return !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])), "", false) == 0);
        }

        /// <summary>
        /// Same UCase key as every other set, so all ten group rows alike.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixKey GetPrefixKey7(System.Data.DataRow r)
        {
            return new PrefixKey(Strings.UCase(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))));
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectRow7(System.Data.DataRow r)
        {
            return r;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixGroupEntry MakePrefixGroup7(PrefixKey PrefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> c)
        {
            return new PrefixGroupEntry(PrefixGroup, c);
        }

        /// <summary>
        /// Same threshold as the other sets: a count of 2 or more under a non-empty key.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsDuplicatePrefix7(PrefixGroupEntry c)
        {
            return System.Linq.Enumerable.Count<System.Data.DataRow>(c.NameGroup) > 1 & !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(c.PrefixGroup.Prefix, "", false) == 0);
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectGroupedRow7(System.Data.DataRow r)
        {
            return r;
        }

        /// <summary>
        /// Trimmed blank test, unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsPrefixBlank8(System.Data.DataRow r)
        {
            return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])).Trim(), "", false) == 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static bool HasPrefix8(System.Data.DataRow r)
        {
            return !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])), "", false) == 0);
        }

        /// <summary>
        /// Upper-cased key; a row whose prefix is "  " forms its own group with key "  ", which is
        /// not treated as empty.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixKey GetPrefixKey8(System.Data.DataRow r)
        {
            return new PrefixKey(Strings.UCase(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))));
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectRow8(System.Data.DataRow r)
        {
            return r;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixGroupEntry MakePrefixGroup8(PrefixKey PrefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> c)
        {
            return new PrefixGroupEntry(PrefixGroup, c);
        }

        /// <summary>
        /// Because the key is not trimmed, a whitespace-only key on several rows is flagged here
        /// even though IsPrefixBlank8 calls those rows blank.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsDuplicatePrefix8(PrefixGroupEntry c)
        {
            return System.Linq.Enumerable.Count<System.Data.DataRow>(c.NameGroup) > 1 & !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(c.PrefixGroup.Prefix, "", false) == 0);
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectGroupedRow8(System.Data.DataRow r)
        {
            return r;
        }

        /// <summary>
        /// Trimmed blank test, unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsPrefixBlank9(System.Data.DataRow r)
        {
            return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])).Trim(), "", false) == 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static bool HasPrefix9(System.Data.DataRow r)
        {
            return !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])), "", false) == 0);
        }

        /// <summary>
        /// Upper-cased key, unchanged from set 1.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixKey GetPrefixKey9(System.Data.DataRow r)
        {
            return new PrefixKey(Strings.UCase(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))));
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectRow9(System.Data.DataRow r)
        {
            return r;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixGroupEntry MakePrefixGroup9(PrefixKey PrefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> c)
        {
            return new PrefixGroupEntry(PrefixGroup, c);
        }

        /// <summary>
        /// Flags groups with more than one row under a non-empty key.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsDuplicatePrefix9(PrefixGroupEntry c)
        {
            return System.Linq.Enumerable.Count<System.Data.DataRow>(c.NameGroup) > 1 & !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(c.PrefixGroup.Prefix, "", false) == 0);
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectGroupedRow9(System.Data.DataRow r)
        {
            return r;
        }

        /// <summary>
        /// Final copy of the trimmed blank test.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsPrefixBlank10(System.Data.DataRow r)
        {
            return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])).Trim(), "", false) == 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static bool HasPrefix10(System.Data.DataRow r)
        {
            return !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"])), "", false) == 0);
        }

        /// <summary>
        /// Final copy of the upper-cased key builder.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixKey GetPrefixKey10(System.Data.DataRow r)
        {
            return new PrefixKey(Strings.UCase(CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix ID"]))));
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectRow10(System.Data.DataRow r)
        {
            return r;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static PrefixGroupEntry MakePrefixGroup10(PrefixKey PrefixGroup, System.Collections.Generic.IEnumerable<System.Data.DataRow> c)
        {
            return new PrefixGroupEntry(PrefixGroup, c);
        }

        /// <summary>
        /// Final copy of the duplicate rule; every set must agree on this rule, or the sets would
        /// flag different rows.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static bool IsDuplicatePrefix10(PrefixGroupEntry c)
        {
            return System.Linq.Enumerable.Count<System.Data.DataRow>(c.NameGroup) > 1 & !(Microsoft.VisualBasic.CompilerServices.Operators.CompareString(c.PrefixGroup.Prefix, "", false) == 0);
        }

        /// <summary>
        /// Identity projection, same as SelectGroupedRow1.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private static System.Data.DataRow SelectGroupedRow10(System.Data.DataRow r)
        {
            return r;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private void AddPrefixRow(System.Data.DataRow r)
        {
            this.Ds.Tables[0].Rows.Add(RuntimeHelpers.GetObjectValue(r["Prefix ID"]), CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Description"])), CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix Letter"])), CustomClass.CustomModule.ToDouble(RuntimeHelpers.GetObjectValue(r["Number Length"]), 0), CustomClass.CustomModule.ToDouble(RuntimeHelpers.GetObjectValue(r["Next Number"]), 0));
        }

        /// <summary>
        /// Same five values as AddPrefixRow, but added to Ds.Tables[1] with the literal "AR-IN" as
        /// a sixth value, so that table needs at least six columns and the code lands in the sixth.
        /// Prefix ID goes in as the raw object, not through NullOK, so a DBNull there is carried
        /// over unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private void AddReceivableInvoicePrefixRow(System.Data.DataRow r)
        {
            this.Ds.Tables[1].Rows.Add(RuntimeHelpers.GetObjectValue(r["Prefix ID"]), CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Description"])), CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix Letter"])), CustomClass.CustomModule.ToDouble(RuntimeHelpers.GetObjectValue(r["Number Length"]), 0), CustomClass.CustomModule.ToDouble(RuntimeHelpers.GetObjectValue(r["Next Number"]), 0), "AR-IN");
        }

        /// <summary>
        /// Same copy into Ds.Tables[1] as AddReceivableInvoicePrefixRow; only the sixth value
        /// differs, here "AP-PY".
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private void AddPayablePaymentPrefixRow(System.Data.DataRow r)
        {
            this.Ds.Tables[1].Rows.Add(RuntimeHelpers.GetObjectValue(r["Prefix ID"]), CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Description"])), CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix Letter"])), CustomClass.CustomModule.ToDouble(RuntimeHelpers.GetObjectValue(r["Number Length"]), 0), CustomClass.CustomModule.ToDouble(RuntimeHelpers.GetObjectValue(r["Next Number"]), 0), "AP-PY");
        }

        /// <summary>
        /// Same copy into Ds.Tables[1], tagged with "AR-PY" in the sixth column.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private void AddReceivablePaymentPrefixRow(System.Data.DataRow r)
        {
            this.Ds.Tables[1].Rows.Add(RuntimeHelpers.GetObjectValue(r["Prefix ID"]), CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Description"])), CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix Letter"])), CustomClass.CustomModule.ToDouble(RuntimeHelpers.GetObjectValue(r["Number Length"]), 0), CustomClass.CustomModule.ToDouble(RuntimeHelpers.GetObjectValue(r["Next Number"]), 0), "AR-PY");
        }

        /// <summary>
        /// Same copy into Ds.Tables[1], tagged with "GL-JE". The four tagging methods differ only
        /// in that literal, so a column change in table 1 must be made in all four.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private void AddJournalEntryPrefixRow(System.Data.DataRow r)
        {
            this.Ds.Tables[1].Rows.Add(RuntimeHelpers.GetObjectValue(r["Prefix ID"]), CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Description"])), CustomClass.CustomModule.NullOK(RuntimeHelpers.GetObjectValue(r["Prefix Letter"])), CustomClass.CustomModule.ToDouble(RuntimeHelpers.GetObjectValue(r["Number Length"]), 0), CustomClass.CustomModule.ToDouble(RuntimeHelpers.GetObjectValue(r["Next Number"]), 0), "GL-JE");
        }
    }
}
