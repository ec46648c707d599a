/*
 * Mouse event arguments that also carry the tree list hit info; Node is read from that hit info on
 * every access.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Renraro.Win
{
	public class XTreeMouseEventArgs : MouseEventArgs
	{
		private readonly TreeListHitInfo _hitInfo;

		public TreeListHitInfo HitInfo
		{
			get
			{
				return this._hitInfo;
			}
		}

		public TreeListNode Node
		{
			get
			{
				return this._hitInfo.Node;
			}
		}
	
		/// <summary>
		/// Mouse data goes to the base unchanged; the hit info is stored as given.
		/// </summary>
		public XTreeMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta, TreeListHitInfo hitInfo) : base(button, clicks, x, y, delta) 
		{
			this._hitInfo = hitInfo;
		}
	}
}
