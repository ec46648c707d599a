/*
 * Typed stack built from a TreeListMultiSelection, whose Pop and Peek return TreeListNode instead
 * of object.
 */
using System.Collections;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Renraro.Win
{
	public class TreeListMultiSelectionStack : Stack
	{
		public TreeListMultiSelectionStack(TreeListMultiSelection selection) : base(selection)
		{}

		public new TreeListNode Pop()
		{
			return (TreeListNode)base.Pop();
		}

		public new TreeListNode Peek()
		{
			return (TreeListNode)base.Peek();
	}
}
}
