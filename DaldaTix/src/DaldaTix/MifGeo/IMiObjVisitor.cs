/*
 * Mirrors the geometry visitor overload for overload, but for the MiObj types; both declare eleven
 * Visit methods in the same order.
 */
namespace DaldaTix.MifGeo
{
    internal interface IMiObjVisitor
    {
        /// <summary>
        /// Every implementer must supply all eleven overloads, even for kinds it ignores.
        /// </summary>
        void Visit(MiObjArc         obj);
        void Visit(MiObjCollection  obj);
        void Visit(MiObjEllipse     obj);
        void Visit(MiObjLine        obj);
        void Visit(MiObjMultipoint  obj);
        void Visit(MiObjPline       obj);
        void Visit(MiObjPoint       obj);
        void Visit(MiObjRect        obj);
        void Visit(MiObjRegion      obj);
        void Visit(MiObjRoundRect   obj);
        void Visit(MiObjText        obj);

    }




}
