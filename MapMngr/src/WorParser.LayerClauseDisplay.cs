/*
 * Exposes fourteen of a layer match's named sub-clauses, from layr_contrast to lbl, as group
 * objects that are built on first use. Each property reads the tuples in GroupCaptures and keeps
 * those whose first item equals its own group name. It takes the second item of each, sorts them
 * by Index, and passes that array with the shared _shift to the matching ClassGroup constructor.
 * The built object is cached in a backing field, so only the first read does the filtering and
 * sorting. The static _classGroups list names every group the layer class knows about.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class layr_Class : MatchClassBase
        {
            /// <summary>
            /// The null test is the only cache check, so the first read fixes the result. Later
            /// reads return the same instance even if GroupCaptures changes afterwards.
            /// </summary>
            public layr_contrast_ClassGroup layr_contrast 
            { 
                get 
                {
                    if (_layr_contrast == null)
                    {
                        // Sorting by Index puts captures back in the order they appear in the
                        // input. For example, layr_contrast captures at Index 40 and 12 arrive as
                        // [12, 40]. When no tuple is named layr_contrast, the constructor still
                        // receives an empty array rather than null.
                        _layr_contrast = new layr_contrast_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_contrast").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_contrast;
                } 
            }
            /// <summary>
            /// Only the name string and the group type differ from layr_contrast. The string must
            /// match the key in GroupCaptures exactly, including case, because == on strings is an
            /// ordinal, case-sensitive comparison.
            /// </summary>
            public layr_brightness_ClassGroup layr_brightness 
            { 
                get 
                {
                    if (_layr_brightness == null)
                    {
                        _layr_brightness = new layr_brightness_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_brightness").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_brightness;
                } 
            }
            public layr_alpha_ClassGroup layr_alpha 
            { 
                get 
                {
                    if (_layr_alpha == null)
                    {
                        _layr_alpha = new layr_alpha_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_alpha").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_alpha;
                } 
            }
            /// <summary>
            /// Each getter scans the whole GroupCaptures sequence, so the cost of the first read
            /// grows with the total number of captures, not just those named layr_translucency.
            /// </summary>
            public layr_translucency_ClassGroup layr_translucency 
            { 
                get 
                {
                    if (_layr_translucency == null)
                    {
                        _layr_translucency = new layr_translucency_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_translucency").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_translucency;
                } 
            }
            /// <summary>
            /// Note the camel-case key "layr_friendlyName". A tuple keyed "layr_friendlyname" would
            /// not be picked up by this filter and would leave the group empty.
            /// </summary>
            public layr_friendlyName_ClassGroup layr_friendlyName 
            { 
                get 
                {
                    if (_layr_friendlyName == null)
                    {
                        _layr_friendlyName = new layr_friendlyName_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_friendlyName").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_friendlyName;
                } 
            }
            public layr_transparency_ClassGroup layr_transparency 
            { 
                get 
                {
                    if (_layr_transparency == null)
                    {
                        _layr_transparency = new layr_transparency_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_transparency").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_transparency;
                } 
            }
            /// <summary>
            /// _shift is passed through unchanged to every group built here, so all groups of one
            /// layer instance receive the same value.
            /// </summary>
            public layr_color_ClassGroup layr_color 
            { 
                get 
                {
                    if (_layr_color == null)
                    {
                        _layr_color = new layr_color_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_color").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_color;
                } 
            }
            public layr_grayScale_ClassGroup layr_grayScale 
            { 
                get 
                {
                    if (_layr_grayScale == null)
                    {
                        _layr_grayScale = new layr_grayScale_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_grayScale").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_grayScale;
                } 
            }
            public layr_relief_ClassGroup layr_relief 
            { 
                get 
                {
                    if (_layr_relief == null)
                    {
                        _layr_relief = new layr_relief_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_relief").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_relief;
                } 
            }
            /// <summary>
            /// Each property uses a distinct name string. If two properties shared one, they would
            /// build separate groups over the same captures.
            /// </summary>
            public layr_display_ClassGroup layr_display 
            { 
                get 
                {
                    if (_layr_display == null)
                    {
                        _layr_display = new layr_display_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_display").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_display;
                } 
            }
            public layr_global_ClassGroup layr_global 
            { 
                get 
                {
                    if (_layr_global == null)
                    {
                        _layr_global = new layr_global_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_global").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_global;
                } 
            }
            public layr_ov_ClassGroup layr_ov 
            { 
                get 
                {
                    if (_layr_ov == null)
                    {
                        _layr_ov = new layr_ov_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_ov").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_ov;
                } 
            }
            public layr_ac_ClassGroup layr_ac 
            { 
                get 
                {
                    if (_layr_ac == null)
                    {
                        _layr_ac = new layr_ac_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_ac").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_ac;
                } 
            }
            /// <summary>
            /// lbl is the only property here whose name lacks the layr_ prefix, and its filter
            /// matches "lbl" exactly.
            /// </summary>
            public lbl_ClassGroup lbl 
            { 
                get 
                {
                    if (_lbl == null)
                    {
                        _lbl = new lbl_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl;
                } 
            }
            /// <summary>
            /// Holds 23 names in a fixed order. The fourteen from layr_contrast onward match the
            /// properties above one for one, while the nine entries before layr_contrast are not
            /// read by any property above. Being static and readonly, the reference is shared by
            /// every layr_Class instance, though the list's contents can still be modified.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string>() { "numi", "layr_editable", "layr_selectable", "layr_zoom", "layr_arrows", "layr_centroids", "layr_defaultZoom", "layr_nodes", "layr_inflect", "layr_contrast", "layr_brightness", "layr_alpha", "layr_translucency", "layr_friendlyName", "layr_transparency", "layr_color", "layr_grayScale", "layr_relief", "layr_display", "layr_global", "layr_ov", "layr_ac", "lbl" };
        }
    }
}
