/*
 * Holds one SqlConnectionStringBuilder between calls. The ConnectionString setter replaces it with
 * one parsed from the given string and copies four of its values into the boxes. The getter writes
 * the boxes back into that same builder. So keys the boxes don't show survive a round trip only
 * when the setter ran first; otherwise the getter starts from an empty builder.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Renraro.Win
{
	/// <summary>
	/// Edits a SQL Server connection string: server, database, and a SQL login (Windows
	/// authentication while the user name is empty). Other keys of the string are kept.
	/// </summary>
	public class SqlDatabaseConnector : UserControl
	{
		private readonly TextBox serverBox = new TextBox { Dock = DockStyle.Fill };
		private readonly TextBox databaseBox = new TextBox { Dock = DockStyle.Fill };
		private readonly TextBox userBox = new TextBox { Dock = DockStyle.Fill };
		private readonly TextBox passwordBox = new TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = true };
		private readonly Label databaseLabel = new Label { Text = "Database:", AutoSize = true, Anchor = AnchorStyles.Left };
		private SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();

		public SqlDatabaseConnector()
		{
			// Two columns, the first a fixed 90 pixels for captions; the panel fills cells left to
			// right, so each addRow call puts its label and box on the next row.
			var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			addRow(table, new Label { Text = "Server:", AutoSize = true, Anchor = AnchorStyles.Left }, serverBox);
			addRow(table, databaseLabel, databaseBox);
			addRow(table, new Label { Text = "User name:", AutoSize = true, Anchor = AnchorStyles.Left }, userBox);
			addRow(table, new Label { Text = "Password:", AutoSize = true, Anchor = AnchorStyles.Left }, passwordBox);
			Controls.Add(table);
		}

		private static void addRow(TableLayoutPanel table, Label label, TextBox box)
		{
			table.Controls.Add(label);
			table.Controls.Add(box);
		}

		public string DatabaseCaption
		{
			get => databaseLabel.Text;
			set => databaseLabel.Text = value;
		}

		public string ConnectionString
		{
			get
			{
				builder.DataSource = serverBox.Text;
				builder.InitialCatalog = databaseBox.Text;
				// An empty user name turns on Windows authentication and removes any stored login,
				// so a password typed without a user name never reaches the string.
				builder.IntegratedSecurity = userBox.Text == "";
				if (builder.IntegratedSecurity)
				{
					builder.Remove("User ID");
					builder.Remove("Password");
				}
				else
				{
					builder.UserID = userBox.Text;
					builder.Password = passwordBox.Text;
				}
				return builder.ConnectionString;
			}
			set
			{
				// Null gives an empty builder and blank boxes. A malformed string makes the
				// builder constructor throw ArgumentException before the field or the boxes
				// change.
				builder = new SqlConnectionStringBuilder(value ?? "");
				serverBox.Text = builder.DataSource;
				databaseBox.Text = builder.InitialCatalog;
				userBox.Text = builder.UserID;
				passwordBox.Text = builder.Password;
			}
		}
	}
}
