/*
 * A debug window that subscribes by reflection to every public event of an object and logs each
 * firing into a text box, newest first. A grid lists the events with a Monitor flag and a firing
 * count. ShowEventsOn fills the grid table, attaches one private Eventer to each event except
 * three excluded names, and shows the form. When an event fires, its Eventer calls writeLine.
 * writeLine logs the event and increments its Count only if the Active checkbox is ticked and the
 * row's Monitor flag is true. The grid table must exist before any handler fires, since writeLine
 * looks rows up in it.
 */
using System;
using System.Data;
using System.Text;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renraro.Debug
{
	public class EventSpy : System.Windows.Forms.Form
	{
		private System.Data.DataTable eventsList;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGridView grid;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TextBox textBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox activeCheck;
		private System.Windows.Forms.Label label2;
		private StringBuilder sb = new StringBuilder();
		public EventSpy()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// New text is inserted at the front, so the newest lines appear at the top. Once the
		/// buffer exceeds 128000 characters, the oldest text at the end is cut off. The whole text
		/// box is replaced on each call.
		/// </summary>
		public void Write(string text)
		{
			this.sb.Insert(0,text);
			if(this.sb.Length>128000) this.sb.Length=128000;
			this.textBox.Text = this.sb.ToString();;
		}

		public void WriteLine(string text)
		{
			this.Write(text + "\r\n");
		}
		
		/// <summary>
		/// Relies on exactly one grid row per event name; getEventData returns null otherwise.
		/// Count only increases for events that pass the display check.
		/// </summary>
		private void writeLine(EventInfo eInfo, string text)
		{
			if(displayEvent(eInfo.Name))
			{
			this.Write(text + "\r\n");
			DataRow row = getEventData(eInfo.Name);
			row["Count"] = ((int)row["Count"])+1;
			}
		}

		public void ShowEventsOn(object any)
		{
			Type anyType = any.GetType();
			EventInfo[] events = anyType.GetEvents();
			initGrid(events);
			foreach(EventInfo eInfo in events)
			{
				// These three events get no handler at all. Their grid rows are also set to
				// Monitor false in initGrid.
				if(eInfo.Name != "MouseDownHit"
					&& eInfo.Name != "LookupNodeSelecting"
					&& eInfo.Name != "LookupNodeSelected")
				{
					// The Eventer is not stored here. It lives on through the delegate the target
					// holds, and nothing in this class removes it.
					Eventer eventer = new Eventer(eInfo,any, new Eventer.OutputMethod(writeLine));
				}
			}
			this.Show();
		}
		/// <summary>
		/// Builds a fresh table on each call and replaces the previous one. Handlers attached
		/// earlier look rows up by name in whichever table is current.
		/// </summary>
		public void initGrid(EventInfo[] events)
		{
			eventsList = new DataTable();
			eventsList.Columns.Add("Monitor",typeof(bool)).DefaultValue = true;
			eventsList.Columns.Add("Name").Caption = "Event Name";
			eventsList.Columns.Add("Count",typeof(int)).DefaultValue = 0;
			
			foreach(EventInfo eInfo in events) eventsList.Rows.Add(new object[]{true,eInfo.Name,0});
			// exclude some events from display grid
			foreach(DataRow row in eventsList.Select("Name IN('MouseDownHit','LookupNodeSelecting','LookupNodeSelected')")) row["Monitor"] = false;

			this.grid.DataSource = this.eventsList;
		}


		/// <summary>
		/// An event is logged only when both the global Active checkbox and that event's Monitor
		/// cell are true.
		/// </summary>
		private bool displayEvent(string name)
		{
			DataRow eventData = getEventData(name);
			if(this.activeCheck.Checked && (bool)eventData["Monitor"]) return true;
			return false;
		}

		private DataRow getEventData(string name)
		{
			DataRow[] rows = this.eventsList.Select("Name='" + name + "'");
			// Returns null when no row matches, or when more than one does.
			if(rows.Length!=1) return null;
			return rows[0];
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grid = new System.Windows.Forms.DataGridView();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.panel1 = new System.Windows.Forms.Panel();
			this.activeCheck = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Location = new System.Drawing.Point(0, 19);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(576, 153);
			this.grid.TabIndex = 0;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.grid);
			this.splitContainer1.Panel1.Controls.Add(this.panel1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.textBox);
			this.splitContainer1.Size = new System.Drawing.Size(576, 501);
			this.splitContainer1.SplitterDistance = 172;
			this.splitContainer1.TabIndex = 2;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.activeCheck);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(576, 19);
			this.panel1.TabIndex = 2;
			// 
			// activeCheck
			// 
			this.activeCheck.AutoSize = true;
			this.activeCheck.Checked = true;
			this.activeCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.activeCheck.Location = new System.Drawing.Point(64, 1);
			this.activeCheck.Name = "activeCheck";
			this.activeCheck.Size = new System.Drawing.Size(56, 17);
			this.activeCheck.TabIndex = 3;
			this.activeCheck.Text = "Active";
			this.activeCheck.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(1, 1);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Events";
			// 
			// textBox
			// 
			this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox.Location = new System.Drawing.Point(0, 0);
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox.Size = new System.Drawing.Size(576, 325);
			this.textBox.TabIndex = 3;
			// 
			// EventSpy
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(576, 501);
			this.Controls.Add(this.splitContainer1);
			this.Name = "EventSpy";
			this.Text = "EventSpy";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Bridges one event to writeLine. It builds a delegate of the event's own handler type
		/// onto the instance method "method". CreateDelegate throws if that type's signature is not
		/// compatible with (object, EventArgs).
		/// </summary>
		[System.Reflection.Obfuscation(Feature="warn-on-reflection", Exclude=true)]
		private class Eventer
		{
			public delegate void OutputMethod(EventInfo eInfo, string text);
			EventInfo eInfo;
			OutputMethod outputMethod;
			public Eventer(EventInfo eInfo, object target, OutputMethod outputMethod)
			{
				this.eInfo = eInfo;
				this.outputMethod = outputMethod;
				// The handler is found by the name "method", so renaming that method breaks this
				// lookup.
				MethodInfo mInfo = this.GetType().GetMethod("method", BindingFlags.Static| BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod);
				eInfo.AddEventHandler(target,Delegate.CreateDelegate(eInfo.EventHandlerType,this,mInfo));
			}
			public void method(object sender, EventArgs e)
			{
				// The time stamp has only minutes and seconds, e.g. "07.42: Click".
				this.outputMethod(this.eInfo,DateTime.Now.ToString("mm.ss") + ": " + eInfo.Name);
			}
		}
	}
}
