/*
 * A tree control that loads and edits records kept outside the control, using events for each
 * step. Nodes are loaded lazily: the first expansion of an empty node raises LoadSubNodes, and the
 * handler adds children through LoadNodesEventArgs.CreateNode. Edits, deletions and drag-and-drop
 * moves go to the InsertingNode, UpdatingNode, DeletingNode and UpdatingNodeParent handlers, which
 * set Updated to accept them. After an accepted change the affected branch is cleared and
 * reloaded. The shared fields _openedNodes and _id_current carry the expanded node ids and the
 * focused id across that reload. LoadData must run first, because HasRoot only rebuilds the tree
 * once bLoaded is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Controls;

namespace RalbeFen
{
	/// <summary>
	/// Editing stays off except while a cell is being edited; it is switched on just before an
	/// editor opens and back off when the editor hides.
	/// </summary>
	public class RalbeFen : TreeList
	{
		/// <summary>
		/// Событие изменения текущего узла
		/// </summary>
		private FocusedNodeChangedEventHandler _eventFocusedNodeChanged;

		#region Свойства

		/// <summary>
		///Fires immediately after changing the focused node.
		///Use this event to notify of changes in the row focus.
		/// </summary>
		[Category("Property Changed")]
		[Description("Fires immediately after changing the focused node.")]
		public new event FocusedNodeChangedEventHandler FocusedNodeChanged
		{
			// The public event is stored separately from the base event so that
			// RalbeFen_FocusedNodeChanged can hold it back while nodes are being appended.
			add { _eventFocusedNodeChanged += value; }
			remove { _eventFocusedNodeChanged -= value; }
		}

		/// <summary>
		/// Nesting depth of LockFocusedNodeChanged calls; the public focus event is passed on only
		/// while this is zero.
		/// </summary>
		private int focusedNodeChangedCounter = 0;
/// <summary>
/// Инициализация 
/// </summary>
		public RalbeFen()
		{
			#region Стек картинок для Drag&Drop
            
			// The drag images are indexed from 0 to 2; RaiseCalcNodeDragImageIndex picks index 0
			// for the root, and Tree_DragDrop reads index 0 as "drop into the node".
			Painter.NodeDragImages.Images.Clear();
			Painter.NodeDragImages.ImageSize = new Size(16, 16);
			Painter.NodeDragImages.Images.Add(TalbeLix.Properties.Resources.into);
			Painter.NodeDragImages.Images.Add(TalbeLix.Properties.Resources.right);
			Painter.NodeDragImages.Images.Add(TalbeLix.Properties.Resources.right);

            #endregion
			// The base event is routed through RalbeFen_FocusedNodeChanged so that the public
			// FocusedNodeChanged can be suppressed during node loading.
			base.FocusedNodeChanged += new FocusedNodeChangedEventHandler(RalbeFen_FocusedNodeChanged);
			this.MouseClick += new MouseEventHandler(Tree_MouseClick);
			this.MouseDown += new MouseEventHandler(Tree_MouseDown);
			this.KeyDown += new KeyEventHandler(Tree_KeyDown);
			this.DragDrop += new DragEventHandler(Tree_DragDrop);
			// The tree starts read-only; the mouse click, F2 and AddNodeVisual paths enable
			// editing, and RaiseHiddenEditor disables it again.
			OptionsBehavior.Editable = false;      // Вообще запретить редактирование
			OptionsNavigation.MoveOnEdit = false;
		}

		private void OnFocusedNodeChanged(FocusedNodeChangedEventArgs ev)
		{
			if (_eventFocusedNodeChanged != null)
				_eventFocusedNodeChanged(this, ev);
		}

        private void LockFocusedNodeChanged()
		{
			System.Threading.Interlocked.Increment(ref focusedNodeChangedCounter);
		}

		/// <summary>
		/// Raises the focus change once, with the node focused before the append and the current
		/// one; while an outer lock is still held the handler swallows it.
		/// </summary>
		private void UnlockFocusedNodeChanged(TreeListNode oldNode)
		{
			System.Threading.Interlocked.Decrement(ref focusedNodeChangedCounter);
			this.RaiseFocusedNodeChanged(oldNode, this.FocusedNode);
		}

		/// <summary>
		/// Sole subscriber to the base focus event, so appends made under the lock never reach
		/// outside handlers.
		/// </summary>
		private void RalbeFen_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			if (focusedNodeChangedCounter == 0)
				OnFocusedNodeChanged(e);
		}

		private bool hasRoot = false;
		private MideviaTreeNode root = null;
		/// <summary>
		/// Показывает, есть ли у дерева корневой узел
		/// </summary>
		[Description("HasRoot")]	// выражение, отображаемое в строке состояний
		[DefaultValue(false)]
		[Category("MIDEVIA")]
		public bool HasRoot
		{
			get { return hasRoot; }
			set
			{
				// Once data is loaded, a change saves the expanded ids under the old root, drops
				// the saved focus, clears the tree and reloads it with or without the synthetic
				// root; before loading only the flag and ShowRoot change.
				if (hasRoot != value)
				{
					
					if (bLoaded)
					{
						SetOpenNodes(root, true);
						_id_current = -1;
						hasRoot = value;
						ClearNodes();

						if (value)
						{
							CreateRoot();
							// With a synthetic root, the tree-lines root is hidden and the
							// synthetic node acts as the single visible top.
							OptionsView.ShowRoot = false;
							LoadNodes(root);
						}
					else
					{
							root = null;
							OptionsView.ShowRoot = true;
							LoadNodes(null);
						}
					}
					else
					{
						hasRoot = value;
						OptionsView.ShowRoot = !value;
					}
				}
			}
		}

		private string rootText = "Название";

		/// <summary>
		/// Текст корневого элемента
		/// </summary>
		[Description("Root Text.")]	// выражение, отображаемое в строке состояний
		[DefaultValue("Название")]
		[Category("MIDEVIA")]
		public string RootText
		{
			get { return rootText; }
			set
			{
				rootText = value;
				// Writes column 0 of the existing root node so the visible caption follows the
				// property.
				if (root != null)
					root[0] = rootText;
			}
		}

		private int rootImageIndex = -1;

		/// <summary>
		/// Индекс картинки корневого элемента
		/// </summary>
		[Category("MIDEVIA")]
		[Description("Root image index.")]	// выражение, отображаемое в строке состояний
		[DefaultValue(-1)]
		public int RootImageIndex
		{
			get { return rootImageIndex; }
			set
			{
				rootImageIndex = value;
				if (root != null)
				{
					root.ImageIndex = rootImageIndex;
					root.SelectImageIndex = rootImageIndex;
				}
			}
		}

		/// <summary>
		/// Получает или задает текущий узел
		/// </summary>
		[Browsable(false)]
		public MideviaTreeNode CurrentNode
		{
			get { return FocusedNode; }
			set { FocusedNode = value; }
		}
		
		/// <summary>
		/// Обновлялся ли визуально текущий узел
		/// </summary>
		[Browsable(false)]
		public bool IsVisualEdited
		{
			get
			{
				// True for a non-root focused node when an editor is open or when the node was
				// added by AddNodeVisual.
				if (this.FocusedNode == null)
					return false;

				if (this.FocusedNode == root)
					return false;

				if (this.ActiveEditor != null)
					return true;

				return ((MideviaTreeNode)this.FocusedNode).visualCreated;
        }
		}

		/// <summary>
		/// Возвращает корневой элемент
		/// </summary>
		[Browsable(false)]
		public MideviaTreeNode Root
		{
			get { return root; }
		}

		#endregion

		/// <summary>
		/// Every node the tree creates is a MideviaTreeNode, and this is what makes the casts to
		/// MideviaTreeNode throughout the class valid.
		/// </summary>
		protected override TreeListNode CreateNode(int nodeID, TreeListNodes owner, object tag)
		{
			return new MideviaTreeNode(nodeID, owner, tag);
		}

		private void AppendNode(object nodeData, int parentNodeId)
		{
		}

		private void AppendNode(object nodeData, int parentNodeId, CheckState checkState)
		{
		}

		private void AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex)
		{
		}

		private void AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex, CheckState checkState)
		{
		}

		private void AppendNode(object nodeData, int parentNodeId, object tag)
		{
		}

		private void AppendNode(object nodeData, TreeListNode parentNode)
		{
		}

		private void AppendNode(object nodeData, TreeListNode parentNode, CheckState checkState)
		{
		}

		private void AppendNode(object nodeData, TreeListNode parentNode, object tag)
		{
		}

		private MideviaTreeNode AppendNode(object nodeData, TreeListNode parentNode, long id, int imageIndex, object tag)
		{
			// Appending can move focus inside the base control; the lock keeps those intermediate
			// changes from outside handlers, and the finally still raises one focus event if the
			// append throws.
			LockFocusedNodeChanged();
			TreeListNode prevFNode = this.FocusedNode;
			try
			{
				// A null parentNode puts the node at the top level.
				MideviaTreeNode node = (MideviaTreeNode)base.AppendNode(nodeData, parentNode);
				node.ImageIndex = imageIndex;
				node.SelectImageIndex = imageIndex;
				node.Id = id;
				node.Tag = tag;
				return node;
			}
			finally
			{
				UnlockFocusedNodeChanged(prevFNode);
			}
		}

		#region Инициализация

/// <summary>
/// Текущий узел, то есть перегрузка FocusedNode
/// </summary>
[Browsable(false)]
public new MideviaTreeNode FocusedNode
{
	get { return (MideviaTreeNode)base.FocusedNode; }
	set { base.FocusedNode = value; }
}

		/// <summary>
		/// Загружает данные
		/// </summary>
		public void LoadData()
		{
			// A second call clears existing nodes first, so LoadData can also be used to reload
			// everything.
			if (bLoaded)
				ClearNodes();

			if (hasRoot)
				CreateRoot();
			else
				root = null;

			// The saved expanded ids and focus id at this point decide which nodes CreateNode
			// expands and focuses during the load.
			LoadNodes(root);

			bLoaded = true;
        }
 
		#endregion

		#region Создание, обновление и удаление элементов

		public void RefreshNode(MideviaTreeNode nd_p)
		{
			RefreshNode(nd_p, false);
		}

		public void AddNodeVisual(MideviaTreeNode parentNode, object[] data, int imageIndex, object tag)
		{
			// Without a synthetic root the parent stays null and the new node goes to the top
			// level.
			if (parentNode == null)
				parentNode = root;

			OptionsBehavior.Editable = true;

			// Если родительский элемент не развернут, раскрываем его
			if (parentNode != null && parentNode.HasChildren && !parentNode.Expanded)
				parentNode.Expanded = true;			
		
			// Id -1 together with visualCreated marks the node as not yet stored; validation then
			// raises InsertingNode instead of UpdatingNode.
			MideviaTreeNode node = AppendNode(data, parentNode, -1, imageIndex, tag);
			node.visualCreated = true;

			// A count of 1 means the new node is the only child, so the parent may still be
			// collapsed and is opened to show it.
			if(parentNode!=null && parentNode.Nodes.Count==1)
			parentNode.Expanded = true;

			SetFocusedNode(node);
			ShowEditor();

			// Marking the editor modified makes validation run on close even if the user leaves
			// the text unchanged.
			ActiveEditor.IsModified = true;
		}

		public void DeleteNode(MideviaTreeNode Node)
		{
			if (Node == null || Node == root)
				return;

			// Updated starts false, so with no handler or a handler that leaves it unset nothing
			// is removed.
			DeletingNodeEventArgs ev = new DeletingNodeEventArgs(Node, false);
			OnDeletingNode(ev);

			if (ev.Updated == true)
			{
				// список данных был успешно обновлен
				SetOpenNodes(null, true);

				// помечаем, что текущей записью надо сделать существующий узел
				if (Node.NextNode != null)
				{
					// The focus target is chosen in order: next sibling, previous sibling, parent.
					// For example, deleting id 7 between siblings 5 and 9 sets focus id 9, and
					// CreateNode focuses that node when the parent branch is reloaded.
					_id_current = Node.NextNode.Id;
					RefreshNode(Node.ParentNode, true);
				}
				else if (Node.PrevNode != null)
				{
					_id_current = Node.PrevNode.Id;
					RefreshNode(Node.ParentNode, true);
				}
				else if (Node.ParentNode != null)
				{
					_id_current = Node.ParentNode.Id;
					// The grandparent is reloaded because the parent has just lost its only child.
					RefreshNode(Node.ParentNode.ParentNode, true);
				}
				else
					RefreshNode(null);
			}
		}
		
		#endregion

		#region Событие LoadSubNodes
		
		/// <summary>
		/// Событие. Загрузить данные из источника данных
		/// </summary>
		[Category("MIDEVIA")]
		[Description("Загрузить подобъекты из источника")]
		public event LoadNodesEventHandler LoadSubNodes;

		private void OnLoadSubNodes(LoadNodesEventArgs ev)
		{
			if (this.LoadSubNodes != null)
				this.LoadSubNodes(this, ev);
		}

        public delegate void LoadNodesEventHandler(object sender, LoadNodesEventArgs ev);

		public class LoadNodesEventArgs : EventArgs
		{
			private RalbeFen tree;
			private MideviaTreeNode node;
			private List<long> openedNodes;
			private long id_current;

			public LoadNodesEventArgs(RalbeFen tree, MideviaTreeNode Node, List<long> openedNodes, long id_current)
			{ 
				this.tree = tree;
				this.node = Node;
				this.openedNodes = openedNodes;
				this.id_current = id_current;
			}

			public MideviaTreeNode CreateNode(object[] data, long id, bool hasChildren, int imageIndex, object tag)
			{
				// The node is appended under the branch being loaded, or at the top level when
				// that branch is null.
				MideviaTreeNode nd = tree.AppendNode(data, node, id, imageIndex, tag);
				// Restores the focus that was saved before the reload when the matching id
				// reappears.
				if (id == id_current)
					tree.CurrentNode = nd;				
				if(hasChildren)
				{
					nd.HasChildren = true;
					// Expanding here raises RaiseBeforeExpand on an empty node, so saved expanded
					// branches reload recursively with the same id list.
					if (openedNodes != null && openedNodes.Contains(id))
						nd.Expanded = true;
				}				
				return nd;
			}

			/// <summary>
			/// Получает узел
			/// </summary>
			public MideviaTreeNode Node
			{
				get { return node; }
			}
		}

		/// <summary>
		/// Вставить объект в источник
		/// </summary>
		[Category("MIDEVIA")]
		[Description("Вставить объект в источник")]
		public event UpdatingNodeEventHandler InsertingNode;

		private void OnInsertingNode(UpdatingNodeEventArgs ev)
		{
			if (this.InsertingNode != null)
				this.InsertingNode(this, ev);
		}

		/// <summary>
		/// Обновить объект в источнике
		/// </summary>
		[Category("MIDEVIA")]
		[Description("Обновить объект в источнике")]
		public event UpdatingNodeEventHandler UpdatingNode;

		private void OnUpdatingNode(UpdatingNodeEventArgs ev)
		{
			if (this.UpdatingNode != null)
				this.UpdatingNode(this, ev);
		}
		
		/// <summary>
		/// Событие. Удаление объекта из источника данных
		/// </summary>
		[Category("MIDEVIA")]
		[Description("Удалить объект в источнике")]
		public event DeletingNodeEventHandler DeletingNode;

		private void OnDeletingNode(DeletingNodeEventArgs ev)
		{
			if (DeletingNode != null)
				DeletingNode(this, ev);
		}

        public class UpdatingNodeEventArgs : EventArgs
        {
            private MideviaTreeNode node;
            private bool bUpdated;

            private int columnNum;
            private object value;

            /// <summary>
            /// ColumnNum is the absolute index of the edited column. The handler sets Updated to
            /// true to accept the value; otherwise validation fails.
            /// </summary>
            public UpdatingNodeEventArgs(MideviaTreeNode Node, int columnNum, object value, bool bUpdated)
            {
                node = Node;
                this.bUpdated = bUpdated;
                this.columnNum = columnNum;
                this.value = value;
            }

            public MideviaTreeNode Node
            {
                get { return node; }
            }

            public int ColumnNum
            {
                get { return columnNum; }
            }

            public object Value
            {
                get { return value; }
            }

            public bool Updated
            {
                get { return bUpdated; }
                set { bUpdated = value; }
            }
        }

        public delegate void UpdatingNodeEventHandler(object sender, UpdatingNodeEventArgs ev);

        public class DeletingNodeEventArgs : EventArgs
        {
            private MideviaTreeNode node;
            private bool bUpdated;

            public DeletingNodeEventArgs(MideviaTreeNode Node, bool bUpdated)
            {
                node = Node;
                this.bUpdated = bUpdated;
            }

            public MideviaTreeNode Node
            {
                get { return node; }
            }

            public bool Updated
            {
                get { return bUpdated; }
                set { bUpdated = value; }
            }
        }

        public delegate void DeletingNodeEventHandler(object sender, DeletingNodeEventArgs ev);

		
		
		/// <summary>
		/// Событие. Изменения родительского объекта в источнике данных
		/// </summary>
		[Category("MIDEVIA")]
		[Description("Обновить родителя объекта в источнике")]
		public event UpdatingNodeParentEventHandler UpdatingNodeParent;

		private void OnUpdatingNodeParent(UpdatingNodeParentEventArgs ev)
		{
			if (UpdatingNodeParent != null)
				UpdatingNodeParent(this, ev);
		}

        public class UpdatingNodeParentEventArgs : EventArgs
        {
            private MideviaTreeNode node;
            private MideviaTreeNode nodeParent;
            private bool bUpdated;

            /// <summary>
            /// NodeParent is the new parent chosen by the drop; null means the top level.
            /// </summary>
            public UpdatingNodeParentEventArgs(MideviaTreeNode Node, MideviaTreeNode NodeParent, bool bUpdated)
            {
                node = Node;
                nodeParent = NodeParent;
                this.bUpdated = bUpdated;
            }

            public MideviaTreeNode Node
            {
                get { return node; }
            }

            public MideviaTreeNode NodeParent
            {
                get { return nodeParent; }
            }

            public bool Updated
            {
                get { return bUpdated; }
                set { bUpdated = value; }
            }
        }

        public delegate void UpdatingNodeParentEventHandler(object sender, UpdatingNodeParentEventArgs ev);


		#endregion

		#region Вспомогательные функции

		/// <summary>
		/// Создает корневой элемент
		/// </summary>
		private void CreateRoot()
		{
			if (hasRoot)
			{
				// Id -1 is used for the root, which is never sent to the data handlers.
				root = AppendNode(new object[] { rootText }, null, -1, rootImageIndex, null);
				root.HasChildren = true;
			}
			else
				root = null;
		}

		/// <summary>
		/// Filled by SetOpenNodes before a reload and read by LoadNodesEventArgs during it;
		/// together with _id_current this is the state that survives a rebuild.
		/// </summary>
		private List<long> _openedNodes = null;
		private long _id_current = -1;

		private void LoadNodes(MideviaTreeNode nd_p)
		{
			if (nd_p == null)
				nd_p = root;

			// Unbound-load brackets group every append made by the handler, including nested loads
			// started by CreateNode expansions.
			this.BeginUnboundLoad();
			OnLoadSubNodes(new LoadNodesEventArgs(this, nd_p, _openedNodes, _id_current));
			// The synthetic root is opened after its first level has loaded so its children are
			// visible.
			if (hasRoot && nd_p == root)
				root.Expanded = true;
			this.EndUnboundLoad();
		}

		
		/// <summary>
		/// Сохраняет ID тех узлов, которые были раскрыты при последней загрузке
		/// </summary>
		/// <param name="nd_p">Корневой элемент</param>
		private void SetOpenNodes(MideviaTreeNode nd_p, bool bErase)
		{
			// With bErase the list is rebuilt; without it, ids are appended to the list the caller
			// already started.
			if (bErase && _openedNodes != null)
			{
				_openedNodes.Clear();
				_openedNodes = null;
			}

			if (_openedNodes == null)  _openedNodes = new List<long>();

			// Only expanded nodes are recorded and descended into, so expanded nodes inside a
			// collapsed branch are not remembered; the starting node's own id is not added.
			if (nd_p == null)
			{
				foreach (MideviaTreeNode nd in Nodes)
				{
					if (nd.Expanded)
					{
						_openedNodes.Add(nd.Id);
						SetOpenNodes(nd, false);
					}
				}
			}
			else
			{
				foreach (MideviaTreeNode nd in nd_p.Nodes)
				{
					if (nd.Expanded)
					{
						_openedNodes.Add(nd.Id);
						SetOpenNodes(nd, false);
					}
				}
			}
		}

		private bool bLoaded = false;
		
		/// <summary>
		/// Обновляет основную инфо о данном элементе (загрузка данных из БД)
		/// </summary>
		private void RefreshNode(MideviaTreeNode nd_p, bool bUseSavedValues)
		{
			if (nd_p == null)
				nd_p = root;

			// With saved values the caller has already set _openedNodes and _id_current, and
			// recapturing them here would overwrite that setup.
			if (!bUseSavedValues)
			{
				SetOpenNodes(nd_p, true);
				if (FocusedNode == null)
					_id_current = -1;
				else
					_id_current = FocusedNode.Id;
			}

			if (nd_p != null)
			{
				nd_p.Nodes.Clear();
				nd_p.HasChildren = true;
				// Setting Expanded false and then true on an emptied node makes RaiseBeforeExpand
				// see zero children and call LoadNodes for this branch.
				nd_p.Expanded = false;
				nd_p.Expanded = true;
			}
			else
			{
				// Reached only when there is no synthetic root and the whole tree is reloaded from
				// the top level.
				ClearNodes();
				LoadNodes(root);
            }
		}


		#endregion

		private bool block_RaiseValidatingEditor = false;
		protected override void RaiseValidatingEditor(BaseContainerValidateEditorEventArgs e)
		{
			if (!block_RaiseValidatingEditor)
			{
				// While the first validation is running, any nested call made from the base or a
				// handler is ignored entirely.
				block_RaiseValidatingEditor = true;

				try
				{
					base.RaiseValidatingEditor(e);

					if (e.Valid)
					{
						MideviaTreeNode nd = this.FocusedNode;
						UpdatingNodeEventArgs ev = new UpdatingNodeEventArgs(nd, this.FocusedColumn.AbsoluteIndex, e.Value, false);
						// A node added by AddNodeVisual goes to InsertingNode and an existing node
						// goes to UpdatingNode; in both cases the handler's Updated result decides
						// whether the value is accepted.
						if (nd.visualCreated)
						{
							OnInsertingNode(ev);
						}
						else
							OnUpdatingNode(ev);
						e.Valid = ev.Updated;
					}
				}
				finally
				{
					block_RaiseValidatingEditor = false;
				}
			}

		}

		protected override void RaiseInvalidValueException(InvalidValueExceptionEventArgs e)
		{
			// A rejected value causes no action from the library's default exception handling; the
			// value is simply not accepted.
			e.ExceptionMode = ExceptionMode.NoAction;
			base.RaiseInvalidValueException(e);
		}

		#region OverrideListEvents

		protected override void RaiseCellValueChanged(CellValueChangedEventArgs e)
		{
			base.RaiseCellValueChanged(e);

			MideviaTreeNode nd = (MideviaTreeNode)e.Node;
			MideviaTreeNode ndParent = (MideviaTreeNode)nd.ParentNode;
			// A new node whose handler left Id at -1 is not kept, so focus moves to the parent
			// before the parent branch is reloaded from the source.
			if (nd.visualCreated && nd.Id == -1)
				FocusedNode = ndParent;

			BeginUpdate();
			// Without bUseSavedValues this captures the current focus id and expanded nodes, so
			// the reloaded branch looks the same.
			RefreshNode(ndParent);
			EndUpdate();
		}

		protected override void RaiseHiddenEditor()
		{
			// Closing the editor on a new node that was never stored discards it by reloading its
			// parent.
			if (CurrentNode.visualCreated == true && CurrentNode.Id == -1)
			{
				MideviaTreeNode ndParent = FocusedNode.ParentNode;
				FocusedNode = ndParent;

				BeginUpdate();
				RefreshNode(ndParent);
				EndUpdate();
			}
			OptionsBehavior.Editable = false;
			base.RaiseHiddenEditor();
		}

		protected override void RaiseBeforeExpand(TreeListNode node, ref bool canExpand)
		{
			base.RaiseBeforeExpand(node, ref canExpand);
			// Children are fetched only on the first expansion; a node that already has children
			// expands without a reload.
			if (canExpand && node.Nodes.Count == 0)
				LoadNodes((MideviaTreeNode)node);
		}

		#endregion

		#region Обработка событий на клиентской части элемента

		private void Tree_MouseClick(object sender, MouseEventArgs e)
		{

			TreeListHitInfo hInfo = CalcHitInfo(e.Location);
			// bChangedFocusByMouse is reset on MouseDown and set when focus changes, so a click
			// that moves focus only selects the node and a second click on the focused cell opens
			// the editor.
			if (e.Button == MouseButtons.Left &&
				hInfo.HitInfoType == HitInfoType.Cell &&
				!bChangedFocusByMouse)
			{
				if (!hasRoot || hInfo.Node != root)
				{
					OptionsBehavior.Editable = true;
					ShowEditor();
				}
			}
		}

		protected override void RaisePopupMenuShowing(DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
		{
			if (e.Menu.Items.Count > 0)
			{
				// Each RemoveAt shifts the later items down, so the three calls remove the items
				// at the original positions 2, 3 and 4.
				e.Menu.Items.RemoveAt(2);
				e.Menu.Items.RemoveAt(2);
				e.Menu.Items.RemoveAt(2);
			}

			base.RaisePopupMenuShowing(e);
		}

		private bool bChangedFocusByMouse = false;
		protected override void RaiseAfterFocusNode(TreeListNode node)
		{
			bChangedFocusByMouse = true;
			base.RaiseAfterFocusNode(node);
		}

		private void Tree_MouseDown(object sender, MouseEventArgs e)
		{
			bChangedFocusByMouse = false;
		}

		private void Tree_KeyDown(object sender, KeyEventArgs e)
		{
			if (FocusedNode == null || FocusedNode == root)
				return;

			switch (e.KeyValue)
			{
				case (int)Keys.Left:
					{
						// Left collapses an expanded node; on a collapsed node it moves to the
						// parent, which works like Windows Explorer.
						if (FocusedNode.Expanded)
							FocusedNode.Expanded = false;
						else
							if (FocusedNode.ParentNode != null)
								SetFocusedNode(FocusedNode.ParentNode);
					}
					break;
				case (int)Keys.Right:
					{
						// Right expands a collapsed node; on an expanded node it moves to the next
						// visible node, which is its first child when it has one.
						if (!FocusedNode.Expanded)
							FocusedNode.Expanded = true;
						else
							if (FocusedNode.NextVisibleNode != null)
							SetFocusedNode(FocusedNode.NextVisibleNode);
					}
					break;

				case (int)Keys.F2:
					{
						if (!hasRoot || FocusedNode != root)
							OptionsBehavior.Editable = true;
					}
					break;

			}
		}

		protected override void RaiseEditorKeyDown(KeyEventArgs e)
		{
			switch (e.KeyValue)
			{
				case (int)Keys.Left:
					{
						// When the whole text is selected, an unshifted arrow drops the selection
						// and puts the caret at the start for Left or at the end for Right.
						if (!e.Shift && ((DevExpress.XtraEditors.TextEdit)ActiveEditor).SelectionLength == ActiveEditor.Text.Length)
						{
							ActiveEditor.DeselectAll();
							((DevExpress.XtraEditors.TextEdit)ActiveEditor).SelectionStart = 0;
						}
					}
					break;

				case (int)Keys.Right:
					{
						if (!e.Shift && ((DevExpress.XtraEditors.TextEdit)ActiveEditor).SelectionLength == ActiveEditor.Text.Length)
						{
							ActiveEditor.DeselectAll();
							((DevExpress.XtraEditors.TextEdit)ActiveEditor).SelectionStart = ActiveEditor.Text.Length;
						}
					}
					break;
			}

			base.RaiseEditorKeyDown(e);
		}

		#region Реализация  Drag & Drop
		private int dragImageIndex;
		/// <summary>
		/// Индекс картинки, отображающей присоединение 
		/// </summary>
		public int DragImageIndex
		{
			get { return dragImageIndex; }
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			Point pt = PointToClient(new Point(e.X, e.Y));
			MideviaTreeNode trg = (MideviaTreeNode)CalcHitInfo(pt).Node;
			// Dropping onto empty space is refused before the base logic runs.
			if (trg == null)
			{
                e.Effect = DragDropEffects.None;
				return;
			}
			base.OnDragOver(e);
		}
		/// <summary>
		/// Вызывается при D&D, если собираемся присоединять элемент
		/// </summary>
		protected override void RaiseCalcNodeDragImageIndex(CalcNodeDragImageIndexEventArgs e)
		{
			MideviaTreeNode trg = (MideviaTreeNode)CalcHitInfo(e.PtClient).Node;

			if (trg == null)
			{
				e.ImageIndex = -1;
				return;
			}

			// Dropping onto the synthetic root asks for index 0, which means "into"; the value the
			// base returns is still what gets stored.
			if (trg == root)
				e.ImageIndex = 0;


			base.RaiseCalcNodeDragImageIndex(e);
			// Kept for Tree_DragDrop, which reads index 0 as "make a child of the target" and any
			// other index as "make a sibling", placed under the target's parent.
			dragImageIndex = e.ImageIndex;
		}

		private MideviaTreeNode dragNode = null;
		private MideviaTreeNode dragTargetNode = null;
		private MideviaTreeNode dragRefreshNode = null;
		private long dragNodeId = -1;
		 
		/// <summary>
		/// Обработчик события DragDrop. Проверяет на возможность перетаскивания, перетаскивае
		/// </summary>
		private void Tree_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				Point pt = PointToClient(new Point(e.X, e.Y));
				MideviaTreeNode trg = (MideviaTreeNode)CalcHitInfo(pt).Node;

				dragNode = e.Data.GetData(typeof(MideviaTreeNode)) as MideviaTreeNode;
                if ((root != null) && (trg == root))
                {
                    dragTargetNode = root;
                }
                else
				if (dragImageIndex == 0)
					dragTargetNode = trg;
				else
					dragTargetNode = trg.ParentNode;

				dragRefreshNode = (MideviaTreeNode)dragNode.ParentNode;
				dragNodeId = dragNode.Id;

				// The handler must store the new parent and set Updated; nothing in the tree
				// changes until it does.
				UpdatingNodeParentEventArgs ev = new UpdatingNodeParentEventArgs(dragNode, dragTargetNode, false);
				OnUpdatingNodeParent(ev);

				if (!ev.Updated) // источник данных не был обновлен (ошибка базы данных, иные причины)
				{
					e.Effect = DragDropEffects.None;
					return;
				}

				// источник данных был обновлен - обновить и элемент

				// запоминаем узлы, которые надо будет раскрыть после обновления
				SetOpenNodes(dragTargetNode, true);
				SetOpenNodes(dragRefreshNode, false);
				if (dragTargetNode != null)
					_openedNodes.Add(dragTargetNode.Id);

				// текущим будет перемещенный узел
				_id_current = dragNodeId; 

				// обновление
				if (dragTargetNode == null)
					RefreshNode(null, true);
				else if (dragNode.HasAsParent(dragTargetNode))
					RefreshNode(dragTargetNode, true);
				else if (dragTargetNode.HasAsParent(dragRefreshNode))
					RefreshNode(dragRefreshNode, true);
				else
				{
					RefreshNode(dragTargetNode, true);
					RefreshNode(dragRefreshNode, true);
				}
			}
			finally
			{
				// Whether or not the source accepted the move, the drop ends with no effect
				// reported, and the tree's new layout comes only from the reload above.
				e.Effect = DragDropEffects.None;
			}
		}
		#endregion

		#endregion

		
	}
}
