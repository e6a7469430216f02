// Stand-in for DevExpress.LookAndFeel.UserLookAndFeel.SkinName: the name of the skin asked for.
namespace DevExpress.LookAndFeel
{
    public partial class UserLookAndFeel
    {
        public string SkinName { get; set; }
    }
}
