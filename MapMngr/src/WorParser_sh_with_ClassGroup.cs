/*
 * Turns matches of the class's _rx into sh_with_Class objects, adding this group's _shift to each
 * match position.
 */
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		public partial class sh_with_ClassGroup : ClassGroupBase<sh_with_Class>
		{
			protected override Regex rx { get { return sh_with_ClassGroup._rx; } }

			public sh_with_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

			protected override sh_with_Class CreateClass(int pos, Match m)
			{
				return new sh_with_Class(this._shift + pos, m);
			}
		}
	}
}
