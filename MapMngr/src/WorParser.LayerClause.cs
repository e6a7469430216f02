/*
 * Wraps one regex match of a layer clause and exposes its named group captures as typed group
 * objects that are built only when first read. Each group property takes the inherited
 * GroupCaptures entries for one group name, orders them by position in the input and wraps them
 * together with the inherited _shift value. Matches merges the items of every group into one array
 * sorted by source position, so callers can walk the clause's parts in input order. Every result
 * is cached on first read and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

//*********************************************************************************************************************
namespace MapMngr
{
	public partial class WorParser
	{
		//*****************************************************************************************************************
		public partial class layr_Class : MatchClassBase
		//*****************************************************************************************************************
		{
#pragma warning disable 0219, 1591

			/// <summary>
			/// Only hands the position and match to the base; no group is built until one of the
			/// properties below is read.
			/// </summary>
			public layr_Class(int pos, Match m) : base(pos, m) { }

			/// <summary>
			/// Cache for Matches; null means the merged array has not been built yet.
			/// </summary>
			MatchClassBase[] _matches = null;
			public override string ClassName { get { return "layr_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			/// <summary>
			/// Concatenates the items of every group, sorts them by Match_Pos and, for items that
			/// start at the same position, puts the longer Match_Value first. For example, items at
			/// position 5 with lengths 3 and 8 come out as the length-8 item, then the length-3
			/// item. The array is built once and then kept in _matches.
			/// </summary>
			public override MatchClassBase[] Matches { get { return _matches ?? (_matches = numi.Cast<MatchClassBase>().Concat(layr_editable.Cast<MatchClassBase>()).Concat(layr_selectable.Cast<MatchClassBase>()).Concat(layr_zoom.Cast<MatchClassBase>()).Concat(layr_arrows.Cast<MatchClassBase>()).Concat(layr_centroids.Cast<MatchClassBase>()).Concat(layr_defaultZoom.Cast<MatchClassBase>()).Concat(layr_nodes.Cast<MatchClassBase>()).Concat(layr_inflect.Cast<MatchClassBase>()).Concat(layr_contrast.Cast<MatchClassBase>()).Concat(layr_brightness.Cast<MatchClassBase>()).Concat(layr_alpha.Cast<MatchClassBase>()).Concat(layr_translucency.Cast<MatchClassBase>()).Concat(layr_friendlyName.Cast<MatchClassBase>()).Concat(layr_transparency.Cast<MatchClassBase>()).Concat(layr_color.Cast<MatchClassBase>()).Concat(layr_grayScale.Cast<MatchClassBase>()).Concat(layr_relief.Cast<MatchClassBase>()).Concat(layr_display.Cast<MatchClassBase>()).Concat(layr_global.Cast<MatchClassBase>()).Concat(layr_ov.Cast<MatchClassBase>()).Concat(layr_ac.Cast<MatchClassBase>()).Concat(lbl.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc =>mc.Match_Value.Length).ToArray()); } }
			/// <summary>
			/// Each group property follows the same pattern: on first read it keeps only the
			/// GroupCaptures whose name equals the literal, sorts them by Index so they follow
			/// input order, and passes them with _shift to the group's constructor. The result is
			/// stored in the backing field declared on the same line. A name with no captures gives
			/// a group built from an empty array, not null.
			/// </summary>
			public numi_ClassGroup numi { get { return _numi ?? (_numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } } numi_ClassGroup _numi = null;
			public layr_editable_ClassGroup layr_editable { get { return _layr_editable ?? (_layr_editable = new layr_editable_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_editable").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } } layr_editable_ClassGroup _layr_editable = null;
			public layr_selectable_ClassGroup layr_selectable { get { return _layr_selectable ?? (_layr_selectable = new layr_selectable_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_selectable").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } } layr_selectable_ClassGroup _layr_selectable = null;
			public layr_zoom_ClassGroup layr_zoom { get { return _layr_zoom ?? (_layr_zoom = new layr_zoom_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_zoom").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } } layr_zoom_ClassGroup _layr_zoom = null;
			public layr_arrows_ClassGroup layr_arrows { get { return _layr_arrows ?? (_layr_arrows = new layr_arrows_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_arrows").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } } layr_arrows_ClassGroup _layr_arrows = null;
			public layr_centroids_ClassGroup layr_centroids { get { return _layr_centroids ?? (_layr_centroids = new layr_centroids_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_centroids").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } } layr_centroids_ClassGroup _layr_centroids = null;
			public layr_defaultZoom_ClassGroup layr_defaultZoom { get { return _layr_defaultZoom ?? (_layr_defaultZoom = new layr_defaultZoom_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_defaultZoom").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } } layr_defaultZoom_ClassGroup _layr_defaultZoom = null;
			public layr_nodes_ClassGroup layr_nodes { get { return _layr_nodes ?? (_layr_nodes = new layr_nodes_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_nodes").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } } layr_nodes_ClassGroup _layr_nodes = null;
			/// <summary>
			/// Same pattern for the layr_inflect captures. The string literal must equal the regex
			/// group name exactly, case included, because the filter uses ==; otherwise the group
			/// stays empty.
			/// </summary>
			public layr_inflect_ClassGroup layr_inflect { get { return _layr_inflect ?? (_layr_inflect = new layr_inflect_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_inflect").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } } layr_inflect_ClassGroup _layr_inflect = null;

#pragma warning restore 0219, 1591
//*****************************************************************************************************************
		}
	}
}
