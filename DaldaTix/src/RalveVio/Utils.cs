/*
 * Helpers for strings, XML, paths and exceptions. ConcatEx and SplitEx form a pair of encodings in
 * which a lone ~ separates items, ~~ stands for a literal tilde and an item made only of @ marks
 * an empty or all-@ value, so a list can travel as one string. The XML helpers return an existing
 * child or attribute or create it. The other members compute a relative path, format exception
 * text and double quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace RalveVio
{
    /// <summary>
    /// Основые методы обработки строк
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Форматированное объединение строк
        /// </summary>
        /// <returns>Строка, включающая в себя все переданные</returns>
        public static string ConcatEx(params object[] prms)
        {
            string s;
            StringBuilder sRet = new StringBuilder();
            foreach (object obj in prms)
            {
                // IFormattable values are formatted with MbCommands.formatInfo rather than the
                // current culture, so numbers do not depend on the machine's regional settings.
                if (obj is IFormattable)
                    s = ((IFormattable)obj).ToString(null, MbCommands.formatInfo);
                else
                    s = obj.ToString();
                // Tildes are doubled first so that a literal ~ is never read as a separator.
                s = s.Replace("~", "~~");

                // An empty item becomes "@", and an item made only of @ gets one more: "" becomes
                // @, @ becomes @@, and @@ becomes @@@. SplitEx removes the extra @.
                if (s == "")
                    s = "@";
                else if (s[0] == '@' && s.Replace("@", "") == "")
                    s = "@" + s;

                // A ~ goes only between items, so ("a", "", "b~c") gives a~@~b~~c.
                if (sRet.Length == 0)
                    sRet.Append(s);
                else
                    sRet.Append("~" + s);
            }
            return sRet.ToString();
        }

        /// <summary>
        /// Разбивает строку на массив строк по разделителям
        /// </summary>
        /// <returns>Массив строк</returns>
        public static string[] SplitEx(string src)
        {
            // Splits only on a ~ with no ~ on either side, so doubled tildes survive. For example,
            // a~@~b~~c gives a, @ and b~~c.
            string[] aRet = System.Text.RegularExpressions.Regex.Split(src, @"(?<!~)~(?!~)");
            for (int i = 0; i < aRet.Length; i++)
            {
                // All-@ items lose one trailing @, so @ becomes empty and @@ becomes @. Every
                // other item has ~~ turned back into ~.
                if (aRet[i][0] == '@' && aRet[i].Replace("@", "") == "")
                    aRet[i] = aRet[i].Remove(aRet[i].Length - 1);
                else
                    aRet[i] = aRet[i].Replace("~~", "~");
            }
            return aRet;
        }

        /// <summary>
        /// Возвращает существующий потомок или создает и добавляет новый,
        /// если его нет
        /// </summary>
        /// <param name="ndParent">Исходный узел</param>
        /// <param name="sNode">Искомый или создаваемый узел</param>
        public static System.Xml.XmlNode MakeNode(System.Xml.XmlNode ndParent, string sNode)
        {
            // The indexer returns the first child element with that name, or null. A new element
            // is created in the parent's document and appended as the last child.
            System.Xml.XmlNode nd = ndParent[sNode];
            if (nd == null)
            {
                nd = ndParent.OwnerDocument.CreateElement(sNode);
                ndParent.AppendChild(nd);
            }
            return nd;
        }

        /// <summary>
        /// Возвращает существующий атрибут или создает и добавляет новый,
        /// если его нет
        /// </summary>
        /// <param name="nd">Исходный узел</param>
        /// <param name="sAttr">Искомый или создаваемый узел</param>
        public static System.Xml.XmlAttribute MakeAttribute(System.Xml.XmlNode nd, string sAttr)
        {
            // Looks up the attribute by name; if absent, creates it in the node's document with an
            // empty value and appends it.
            System.Xml.XmlAttribute attr = nd.Attributes[sAttr];
            if (attr == null)
            {
                attr = nd.OwnerDocument.CreateAttribute(sAttr);
                nd.Attributes.Append(attr);
            }
            return attr;
        }


        /// <summary>
        /// Метод для получения относительного пути
        /// </summary>
        public static string RelativePathTo(string fromDirectory, string toPath)
        {
            if (fromDirectory == null)
                throw new ArgumentNullException("fromDirectory");

            if (toPath == null)
                throw new ArgumentNullException("toPath");

            // Roots are compared only when both paths are rooted. Different roots, such as C:\ and
            // D:\ compared ignoring case, return toPath unchanged.
            bool isRooted = (System.IO.Path.IsPathRooted(fromDirectory)
                 && System.IO.Path.IsPathRooted(toPath));

            if (isRooted)
            {
                bool isDifferentRoot = (string.Compare(System.IO.Path.GetPathRoot(fromDirectory),
                      System.IO.Path.GetPathRoot(toPath), true) != 0);

                if (isDifferentRoot)
                    return toPath;
            }

            System.Collections.Specialized.StringCollection relativePath =
                new System.Collections.Specialized.StringCollection();

            // Only DirectorySeparatorChar splits segments, so a path written with the alternate
            // separator stays in one piece.
            string[] fromDirectories = fromDirectory.Split(new char[] {
                              System.IO.Path.DirectorySeparatorChar });

            string[] toDirectories = toPath.Split(new char[] {
                              System.IO.Path.DirectorySeparatorChar });

            int length = Math.Min(fromDirectories.Length, toDirectories.Length);
            int lastCommonRoot = -1;
            int index;
            // find common root
            for (index = 0; index < length; index++)
            {
                // Segments are compared ignoring case. lastCommonRoot ends at the last index where
                // the two paths still agree.
                if (string.Compare(fromDirectories[index], toDirectories[index], true) != 0)
                    break;

                lastCommonRoot = index;
            }
            // With no shared first segment there is no relative form, so toPath is returned as
            // given.
            if (lastCommonRoot == -1)
                return toPath;

            // add relative folders in from path
            for (index = lastCommonRoot + 1; index < fromDirectories.Length; index++)
            {
                // Each remaining non-empty segment of fromDirectory adds one ..; empty segments,
                // such as one left by a trailing separator, are skipped. For example, from C:\a\b
                // to C:\a\c\d.txt the shared part is C: and a, b gives .., and then c and d.txt
                // are added, producing ..\c\d.txt.
                if (fromDirectories[index].Length > 0)
                    relativePath.Add("..");
            }

            // add to folders to path
            for (index = lastCommonRoot + 1; index < toDirectories.Length; index++)
            {
                // Everything in toPath after the shared part is appended as written.
                relativePath.Add(toDirectories[index]);
            }

            string[] relativePathArr = new string[relativePath.Count];
            relativePath.CopyTo(relativePathArr, 0);

            // Identical paths leave the list empty, so the result is an empty string.
            string retVal = string.Join(System.IO.Path.DirectorySeparatorChar.ToString(), relativePathArr);
            return retVal;
        }


        /// <summary>
        /// Метод для получения сообщения указанного исключения
        /// </summary>
        public static string GetExceptionString(Exception ex)
        {
            // With a debugger attached, the full text of each exception in the inner chain is
            // returned, stack traces included. Otherwise only the innermost exception's message is
            // returned, and that is what DoCommand's error box shows.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                StringBuilder sb = new StringBuilder(ex.ToString());

                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    sb.AppendFormat("{0}{1}", Environment.NewLine, ex.ToString());
                }
                return sb.ToString();
            }
            else return ex.GetBaseException().Message;
            
        }

        /// <summary>
        /// Replaces quotas in string with double-quota strings
        /// </summary>
        /// <param name="str">Sting to be fixed</param>
        /// <returns>Fixed string</returns>
        public static string ReplaceQuotas(string str)
        {
            // Doubles every double quote, so a"b becomes a""b.
            return str.Replace(@"""", @"""""");
        }



    }
}
