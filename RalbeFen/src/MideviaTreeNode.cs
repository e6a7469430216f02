/*
 * Extends the DevExpress tree-list node with a long Id, an internally set flag, and navigation
 * properties typed as this subclass.
 */
using DevExpress.XtraTreeList.Nodes;

namespace RalbeFen
{
    public class MideviaTreeNode : TreeListNode
    {
        /// <summary>
        /// Set only from inside the assembly; outside code reads it through VisualCreated.
        /// </summary>
        internal bool visualCreated = false;
        public bool VisualCreated
        {
            get
            {
                return visualCreated;
            }
        }

        public long Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }


        

        /// <summary>
        /// Stays -1 until Id is assigned; the constructor's int goes only to the base.
        /// </summary>
        private long id = -1;

        public MideviaTreeNode(int id, TreeListNodes owner, object tag)
            : base(id, owner)
        {
            
        }
      

        /// <summary>
        /// The cast yields null at the root and throws if the parent is another node type.
        /// </summary>
        public MideviaTreeNode ParentNode
        {
            get
            {

                return (MideviaTreeNode)base.ParentNode;
            }
        }

        public MideviaTreeNode PrevNode
        {
            get
            {
                return (MideviaTreeNode)base.PrevNode;
            }
        }

        /// <summary>
        /// Same cast rule: null past the last sibling.
        /// </summary>
        public MideviaTreeNode NextNode
        {
            get
            {
                return (MideviaTreeNode)base.NextNode;
            }
        }
    }
}
