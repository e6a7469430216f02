/*
 * Declares one Visit overload per MiData value type, so a caller can handle each kind of value
 * without casting or type checks.
 */
namespace DaldaTix.MiDataTypes
{
    /// <summary>
    /// 
    /// Visitor interface for MiData.
    /// 
    /// </summary>
    internal interface IMiDataVisitor
    {
        /// <summary>
        /// Adding a value type means adding an overload here and in every visitor.
        /// </summary>
        void Visit(MiDate       val);
        void Visit(MiDateTime   val);
        void Visit(MiFloat      val);
        void Visit(MiInteger    val);
        void Visit(MiLogical    val);
        void Visit(MiObject     val);
        void Visit(MiSmallInt   val);
        void Visit(MiString     val);
        void Visit(MiTime       val);

    }
}
