/*
 * Overloads per point type, called back from IKPoint.Accept for double dispatch.
 */
namespace DaldaTix.Data
{
    public interface IKPointVisitor
    {
        void Visit(KPointXY  pt);
        void Visit(KPointH   pt);
        void Visit(KPointM   pt);
        void Visit(KPointHM  pt);
    }
}
