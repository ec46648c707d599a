/*
 * Connects UI items to Command objects. Each executor keeps a table from item to Command, filled
 * by InstanceAdded, where subclasses also hook the item's click event. The click handler looks up
 * the Command and calls OnExecute. Enable, Visible and Check push state onto the item. Each
 * subclass casts the item to its own control type (ToolStripMenuItem, BarButtonItem or Button), so
 * any other type throws InvalidCastException.
 */
namespace Renraro.Win.CmdMgr
{
	using System.Windows.Forms;
	using System;
	using System.Collections;
	using DevExpress.XtraBars;

	public abstract class CommandExecutor
	{
		public abstract void Enable(object item, bool bEnable);
		public abstract void Visible(object item, bool visible);
		public abstract void Check(object item, bool bCheck);
		public virtual void InstanceAdded(object item, Command cmd)
		{
			// Hashtable.Add throws ArgumentException if the same item is registered twice on one
			// executor.
			hashInstances.Add(item, cmd);
		}
		protected Command GetCommandForInstance(object item)
		{
			// Returns null for an item that was never registered.
			return hashInstances[item] as Command;
		}

		protected Hashtable hashInstances = new Hashtable();
	}

	public class MenuCommandExecutor : CommandExecutor
	{
		public override void InstanceAdded(object item, Command cmd)
		{
			var menuItem = (ToolStripMenuItem)item;
			menuItem.Click += new EventHandler(menuItem_Click);
			base.InstanceAdded (item, cmd);
		}
		public override void Enable(object item, bool bEnable)
		{
			var menu = (ToolStripMenuItem)item;
			menu.Enabled = bEnable;
		}

		public override void Visible(object item, bool visible)
		{
			var menu = (ToolStripMenuItem)item;
			menu.Visible = visible;
		}

		public override void Check(object item, bool bCheck)
		{
			var menu = (ToolStripMenuItem)item;
			menu.Checked = bCheck;
		}

		private void menuItem_Click(object sender, EventArgs e)
		{
			Command cmd = GetCommandForInstance(sender);
			cmd.OnExecute();
		}
	}

	public class ToolbarCommandExecutor : CommandExecutor
	{
		public override void InstanceAdded(object item, Command cmd)
		{
			var button = (BarButtonItem)item;
			// Removing the handler before adding it leaves at most one subscription of this
			// handler on the button.
			button.ItemClick -= new ItemClickEventHandler(button_ItemClick);
			button.ItemClick += (button_ItemClick);
			base.InstanceAdded (item, cmd);
		}

		private void button_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The lookup key is e.Item, the clicked bar item, which matches what InstanceAdded
			// registered.
			Command cmd = GetCommandForInstance(e.Item);
			cmd.OnExecute();
		}
		public override void Enable(object item, bool bEnable)
		{
			var button = (BarButtonItem)item;
			button.Enabled = bEnable;
		}
		public override void Visible(object item, bool visible)
		{
			var button = (BarButtonItem)item;
			// Hiding maps to Never, so the item disappears instead of only being disabled.
			button.Visibility = (visible) ? BarItemVisibility.Always : BarItemVisibility.Never;
		}
		public override void Check(object item, bool bCheck)
		{
			var button = (BarButtonItem)item;
			// The button is switched to check style so that Down shows as a pressed state.
			button.ButtonStyle = BarButtonStyle.Check;
			button.Down = bCheck;
		}
	}

	public class ButtonCommandExecutor : CommandExecutor
	{
		public override void InstanceAdded(object item, Command cmd)
		{
			var button = (Button)item;
			button.Click -= new EventHandler(button_ItemClick);
			button.Click += new EventHandler(button_ItemClick);
			base.InstanceAdded (item, cmd);
		}

		private void button_ItemClick(object sender, EventArgs e)
		{
			Command cmd = GetCommandForInstance(sender);
			cmd.OnExecute();
		}
		public override void Enable(object item, bool bEnable)
		{
			var button = (Button)item;
			button.Enabled = bEnable;
		}
		public override void Visible(object item, bool visible)
		{
			var button = (Button)item;
			button.Visible = visible;
		}
		public override void Check(object item, bool bCheck)
		{
			var button = (Button)item;
		}
	}

}
