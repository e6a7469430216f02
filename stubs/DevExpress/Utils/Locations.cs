// Stand-in for DevExpress.Utils.Locations and GroupElementLocation: where a caption or a group's
// expand button stands.
namespace DevExpress.Utils
{
    public enum Locations { Default, Left, Right, Top, Bottom }

    public enum GroupElementLocation { Default, BeforeText, AfterText }
}
