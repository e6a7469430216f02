/*
 * Internal visitor over the MiGeo geometry types, with one Visit overload per geometry kind, so an
 * operation branches on the kind by overload resolution instead of casting.
 */
namespace DaldaTix.MifGeo
{
    internal interface IMiGeoVisitor
    {
        /// <summary>
        /// The overload is chosen at compile time from the argument's static type.
        /// </summary>
        void Visit(MiGeoArc         obj);
        void Visit(MiGeoCollection  obj);
        void Visit(MiGeoEllipse     obj);
        void Visit(MiGeoLine        obj);
        void Visit(MiGeoMultipoint  obj);
        void Visit(MiGeoPline       obj);
        void Visit(MiGeoPoint       obj);
        void Visit(MiGeoRect        obj);
        void Visit(MiGeoRegion      obj);
        void Visit(MiGeoRoundRect   obj);
        void Visit(MiGeoText        obj);

    }




}
