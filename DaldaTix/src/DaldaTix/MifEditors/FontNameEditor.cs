/*
 * Supports font names in a property grid. FontNameEditor paints a small sample of the named font
 * next to the value, and MiFontNameConverter supplies a drop-down list of names. The editor tries
 * the regular, italic, bold and bold-italic styles in turn, because the Font constructor throws
 * for a style the family lacks. The converter merges names from the Windows FontSubstitutes
 * registry key with the installed font families and sorts them, while still accepting typed names
 * that are not in the list.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Security;
using Microsoft.Win32;
using System.Drawing.Design;

namespace DaldaTix.MifEditors
{
    // A custom editor is derived from UITypeEditor.
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [SecurityCritical]
    public class FontNameEditor : UITypeEditor
    {
        public FontNameEditor()
        {
        }
        static void DrawFontSample(PaintValueEventArgs e, FontFamily fontFamily, FontStyle fontStyle)
        {
            Font fnt = null;
            // The text height in pixels is the paint box height divided by 1.2. For example, a
            // 20-pixel box gives about 16.7-pixel text, leaving a margin around the sample.
            float fntSize = (float)(e.Bounds.Height / 1.2);
            fnt = new System.Drawing.Font(fontFamily, fntSize, fontStyle, GraphicsUnit.Pixel);
            if (fnt != null)
                try
                {
                    e.Graphics.DrawString("abcd", fnt, System.Drawing.SystemBrushes.ActiveCaptionText, e.Bounds);
                }
                finally
                {
                    // The font is disposed in finally, so a failed DrawString does not leak it
                    // before the caller tries the next style.
                    fnt.Dispose();
                }
        }
        
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        // Draws a representation of the property's value.
        public override void PaintValue(PaintValueEventArgs e)
        {

            string str = e.Value as string;
            // A value that is not a string, and an empty string, both leave the box unpainted.
            switch (str)
            {
                case null:
                    break;
                case "":
                    break;

                default:
                    // The caption background is filled first so that the sample drawn in
                    // ActiveCaptionText contrasts with it. This happens even when the name turns
                    // out not to be an installed family.
                    e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, e.Bounds);
                    FontFamily fontFamily = null;
                    try
                    {
                        // FontFamily throws for a name that is not installed. That leaves
                        // fontFamily null, so only the background and the right-edge line are
                        // drawn.
                        fontFamily = new FontFamily(str);
                    }
                    catch { }
                    if (fontFamily != null)
                        try
                        {
                            // Each failed style falls through to the next one. If all four fail,
                            // the box keeps just its background.
                            try
                            {
                                DrawFontSample(e, fontFamily, FontStyle.Regular);
                            }
                            catch
                            {
                                try
                                {
                                    DrawFontSample(e, fontFamily, FontStyle.Italic);
                                }
                                catch
                                {
                                    try
                                    {
                                        DrawFontSample(e, fontFamily, FontStyle.Bold);
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            DrawFontSample(e, fontFamily, FontStyle.Bold | FontStyle.Italic);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            fontFamily.Dispose();
                        }
                    // The right-edge line is drawn for every non-empty string, after the family
                    // has been disposed.
                    e.Graphics.DrawLine(System.Drawing.SystemPens.WindowFrame, e.Bounds.Right, e.Bounds.Y, e.Bounds.Right, e.Bounds.Bottom);
                    break;
            }
        }
    }

    
    
    internal class MiFontNameConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Standard values are not exclusive, so the grid also accepts a typed name outside the
            // list.
            return false;
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var list = new System.Collections.Generic.List<string>();
            RegistryKey rkf = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\FontSubstitutes");
            string[] substitutesNames = rkf.GetValueNames();
            for (int i = 0; i < substitutesNames.Length; i++)
            {
                string Name = substitutesNames[i];
                // Only string values whose name has exactly one comma and a positive integer after
                // it are kept, and the trimmed part before the comma is added. For example,
                // "Name,0" is skipped while "Name, 1" adds Name.
                if (rkf.GetValueKind(Name) != RegistryValueKind.String) continue;
                var arr = Name.Split(',');
                if (arr.Length != 2) continue;
                int faceId;
                if (!int.TryParse(arr[1], out faceId)) continue;
                if (faceId <= 0) continue;
                list.Add(arr[0].Trim());
            }
            // Names found in both the registry and the installed families are added twice, because
            // the list is sorted but never deduplicated.
            var fams = FontFamily.Families;
            foreach (var f in fams)
                list.Add(f.Name);
            list.Sort();

            return new System.ComponentModel.TypeConverter.StandardValuesCollection(list);
        }
    }
}
