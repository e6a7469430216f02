/*
 * Items for a combo list that show a text value, can carry a style, and sort by a separate key.
 * Equality and hashing use the shown text (for ComboDataKey, the key) and not the sort key. When
 * the other item's key is a string, CompareTo puts numeric keys first, then dates, then other
 * text.
 */
using System;
using System.Globalization;

 using DaldaTix.MifStyle;

namespace LayoutPropertyControl
{
    public class ComboDataVal : IComparable
    {
        private IComparable sort;
        private string val = "";
        private MiObjStyleBase style;

        public ComboDataVal(string val, IComparable sort)
        {
            this.val = val;
            this.sort = sort;
        }

        public ComboDataVal(string val, IComparable sort, MiObjStyleBase style)
        {
            this.val = val;
            this.sort = sort;
            this.style = style;
        }

        public string Val
        {
            get { return val; }
            set { val = value; }
        }

        public MiObjStyleBase Style
        {
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// Returns the shown text, so a list displays val and not the sort key or style.
        /// </summary>
        public override string ToString()
        {
            return val.ToString();
        }

        public override bool Equals(object obj)
        {
            // Equality looks at val only, so the sort key and style do not matter.
            return obj is ComboDataVal && this.val == (obj as ComboDataVal).val;
        }

        public override int GetHashCode()
        {
            return val.GetHashCode();
        }

        /// <summary>
        /// Ordering when the other key is a string: numbers sort before dates, and dates sort
        /// before other text, and each group sorts by value. For example, "2" against "10" parses
        /// both as numbers, so 2.0.CompareTo(10.0) gives -1, where a text compare would put "10"
        /// first.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            if (obj is ComboDataVal)
            {
                ComboDataVal o = (ComboDataVal)obj;
                if (o.sort is string)
                {
                    Double dthis, dobj;
                    if (Double.TryParse(sort as string, NumberStyles.Number, MiInfoEx.MiInfoEx.cul_en, out dthis))
                    {
                        if (Double.TryParse(o.sort as string, NumberStyles.Number, MiInfoEx.MiInfoEx.cul_en, out dobj))
                        {
                            return dthis.CompareTo(dobj);
                        }
                        else
                        {
                            // This key is a number and the other is not, so numbers sort ahead of
                            // dates and plain text.
                            return -1;
                        }
                    }
                    else
                    {
                        DateTime thisDT;
                        // No culture is passed here, so dates are read with the current culture
                        // and not with cul_en.
                        if (DateTime.TryParse(sort as string, out thisDT))
                        {
                            // This check also uses cul_en, so numbers are recognised the same
                            // way whichever key is compared first.
                            if (Double.TryParse(o.sort as string, NumberStyles.Number, MiInfoEx.MiInfoEx.cul_en, out dobj))
                            {
                                return 1;
                            }
                            else
                            {
                                DateTime dobjDT;
                                if (DateTime.TryParse(o.sort as string, out dobjDT))
                                {
                                    return thisDT.CompareTo(dobjDT);
                                }
                                else
                                {
                                    // This key is a date and the other is plain text, so dates
                                    // sort ahead of it.
                                    return -1;
                                }
                            }
                        }
                        else if (sort is string && (Double.TryParse(o.sort as string, NumberStyles.Number, MiInfoEx.MiInfoEx.cul_en, out dobj) || DateTime.TryParse(o.sort as string, out thisDT)))
                        {
                            // This key is plain text and the other is a number or date, so plain
                            // text sorts last.
                            return 1;
                        }
                    }
                }
                // Reached when the other key is not a string, when neither string key is a number
                // or date, or when this key is not a string. The key's own CompareTo then decides,
                // and that throws ArgumentException if the two key types cannot be compared.
                return sort.CompareTo(o.sort);
            }
            else
            {
                // Anything that is not a ComboDataVal, null included, is rejected.
                throw new ArgumentException("object is not a ComboDataVal");
            }
        }
    }

    /// <summary>
    /// Shown and sorted like ComboDataVal, but identified by a separate key string.
    /// </summary>
    public class ComboDataKey : ComboDataVal
    {
        private string key = "";

        public ComboDataKey(string val, string key, IComparable sort)
            : base(val, sort)
        {
            this.key = key;
        }

        public ComboDataKey(string val, string key, IComparable sort, MiObjStyleBase style)
            : base(val, sort, style)
        {
            this.key = key;
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public override bool Equals(object obj)
        {
            // Equal only to another ComboDataKey with the same key; the shown text is ignored.
            return obj is ComboDataKey && this.key == (obj as ComboDataKey).key;
        }

        public override int GetHashCode()
        {
            return key.GetHashCode();
        }

    }
}
