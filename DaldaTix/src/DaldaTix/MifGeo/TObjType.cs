namespace DaldaTix.MifGeo
{
	/// <summary>
	/// Object types with the numbers of MapBasic's OBJ_TYPE_* constants; the names are the MIF and
	/// MapBasic keywords.
	/// </summary>
	public enum TObjType
	{
		Arc = 1,
		Ellipse = 2,
		Line = 3,
		Pline = 4,
		Point = 5,
		Region = 7,
		Rect = 8,
		RoundRect = 9,
		Text = 10,
		Multipoint = 11,
		Collection = 12
	}
}
