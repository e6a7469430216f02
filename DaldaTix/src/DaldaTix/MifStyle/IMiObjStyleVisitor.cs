/*
 * Internal visitor over object style types, with one Visit overload per style kind; it covers
 * seven kinds.
 */
namespace DaldaTix.MifStyle
{
    internal interface IMiObjStyleVisitor
    {
        /// <summary>
        /// Each overload must be implemented by every visitor.
        /// </summary>
        void    Visit(MiObjStyleCollection  stl);

        void    Visit(MiObjStyleLine    stl);
        void    Visit(MiObjStylePline   stl);

        void    Visit(MiObjStylePoint   stl);

        void    Visit(MiObjStylePolygon stl);

        void    Visit(MiObjStyleRegion  stl);

        void    Visit(MiObjStyleText    stl);

    }



}
