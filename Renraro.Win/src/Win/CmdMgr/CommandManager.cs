namespace Renraro.Win.CmdMgr
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using DevExpress.XtraBars;

	/// <summary>
	/// Holds the commands of a screen. Whenever the application is idle every command's update
	/// handler runs, so handlers can set Enabled from the current state.
	/// </summary>
	public class CommandManager : Component
	{
		private readonly Hashtable executors = new Hashtable();

		public CommandManager()
		{
			Commands = new CommandsList(this);
			Application.Idle += new EventHandler(onIdle);
		}

		public CommandsList Commands { get; }

		private void onIdle(object sender, EventArgs e)
		{
			foreach (Command cmd in Commands)
				cmd.ProcessUpdates();
		}

		/// <summary>
		/// One executor per kind of UI item: menu items, toolbar buttons and buttons.
		/// </summary>
		internal CommandExecutor GetExecutor(object item)
		{
			Type kind = item is ToolStripMenuItem ? typeof(MenuCommandExecutor)
				: item is BarButtonItem ? typeof(ToolbarCommandExecutor)
				: item is Button ? typeof(ButtonCommandExecutor)
				: throw new ArgumentException("No command executor for " + item.GetType().FullName);
			if (executors[kind] == null)
				executors[kind] = Activator.CreateInstance(kind);
			return (CommandExecutor)executors[kind];
		}

		protected override void Dispose(bool disposing)
		{
			Application.Idle -= new EventHandler(onIdle);
			base.Dispose(disposing);
		}
	}

	public class CommandsList : IEnumerable
	{
		private readonly ArrayList list = new ArrayList();
		private readonly CommandManager manager;

		internal CommandsList(CommandManager manager)
		{
			this.manager = manager;
		}

		public Command this[string name]
		{
			get
			{
				foreach (Command cmd in list)
					if (cmd.Name == name)
						return cmd;
				return null;
			}
		}

		public void Add(Command cmd)
		{
			cmd.Manager = manager;
			list.Add(cmd);
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	/// <summary>
	/// A named action shared by all its UI items (CommandInstances). Enabled is passed on to every
	/// item through the item's executor.
	/// </summary>
	public class Command
	{
		public delegate void ExecuteHandler(Command cmd);
		public delegate void UpdateHandler(Command cmd);

		private readonly ExecuteHandler execute;
		private readonly UpdateHandler update;
		private bool enabled = true;

		public Command(string name, ExecuteHandler execute, UpdateHandler update)
		{
			Name = name;
			this.execute = execute;
			this.update = update;
			CommandInstances = new CommandInstances(this);
		}

		public string Name { get; }
		public CommandInstances CommandInstances { get; }
		internal CommandManager Manager { get; set; }

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				foreach (object item in CommandInstances)
					Manager.GetExecutor(item).Enable(item, value);
			}
		}

		public void OnExecute()
		{
			if (execute != null)
				execute(this);
		}

		internal void ProcessUpdates()
		{
			if (update != null)
				update(this);
		}
	}

	public class CommandInstances : IEnumerable
	{
		private readonly ArrayList items = new ArrayList();
		private readonly Command cmd;

		internal CommandInstances(Command cmd)
		{
			this.cmd = cmd;
		}

		/// <summary>
		/// The command must already be in a CommandManager, which picks the executor for the item.
		/// </summary>
		public void Add(object item)
		{
			items.Add(item);
			cmd.Manager.GetExecutor(item).InstanceAdded(item, cmd);
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}
