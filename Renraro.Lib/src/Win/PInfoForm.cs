/*
 * Builds a fixed-size dialog with a message label on top, a hidden read-only details box filling
 * the middle and a button row at the bottom.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Renraro.Win
{
	/// <summary>
	/// Shows a message; "More" shows the added detail messages below it.
	/// </summary>
	public class PInfoForm : Form
	{
		private readonly Label messageLabel = new Label { Dock = DockStyle.Top, Height = 60, Padding = new Padding(8) };
		private readonly TextBox detailsBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Visible = false };
		private readonly Button moreButton = new Button { Text = "More", Size = new Size(75, 23) };

		public PInfoForm()
		{
			var okButton = new Button { Text = "OK", Size = new Size(75, 23), DialogResult = DialogResult.OK };
			// Right-to-left flow puts the first added button, OK, at the far right, with More to
			// its left.
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(okButton);
			buttons.Controls.Add(moreButton);
			moreButton.Click += (s, e) => detailsBox.Visible = !detailsBox.Visible;
			// Order matters: docking lays out the last added controls first, so the button row and
			// label take their edges before the details box fills what is left.
			Controls.Add(detailsBox);
			Controls.Add(messageLabel);
			Controls.Add(buttons);
			AcceptButton = okButton;
			ClientSize = new Size(420, 220);
			StartPosition = FormStartPosition.CenterParent;
		}

		public string Message
		{
			get => messageLabel.Text;
			set => messageLabel.Text = value;
		}

		public bool HideMoreButton
		{
			get => !moreButton.Visible;
			set => moreButton.Visible = !value;
		}

		public void AddMessage(string message)
		{
			// A line break goes only between messages, so the first message has none in front of
			// it.
			detailsBox.AppendText((detailsBox.TextLength > 0 ? "\r\n" : "") + message);
		}
	}
}
