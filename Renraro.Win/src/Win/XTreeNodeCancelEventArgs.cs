/*
 * Cancelable event arguments tied to a tree list node; the two constructors differ only in whether
 * Cancel starts false or at a given value.
 */
using System.ComponentModel;
using DevExpress.XtraTreeList.Nodes;

namespace Renraro.Win
{
	public class XTreeNodeCancelEventArgs : CancelEventArgs
	{
		private readonly TreeListNode _node;

		public TreeListNode Node
		{
			get
			{
				return this._node;
			}
		}

		public XTreeNodeCancelEventArgs(TreeListNode node) : base()
		{
			this._node = node;
		}

		public XTreeNodeCancelEventArgs(TreeListNode node, bool cancel) : base(cancel)
		{
			this._node = node;
		}
	}

}
