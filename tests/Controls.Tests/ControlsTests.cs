/*
 * Drives the library's WinForms controls inside real forms. The tree editor, tree list and check
 * list bind one small parent/child table. The lookup editor runs its form until a timer sets the
 * value. The find bar counts matches through its logic object's events. The breadcrumb paints and
 * raises crumb clicks, and the command manager links a command to a menu item. Most tests show the
 * form before asserting, so handles, layout and painting exist when the controls are checked.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Renraro.Win;
using Renraro.Win.CmdMgr;
using Xunit;

namespace Renraro.Tests
{
    // WinForms controls of 011 on the control-library stand-in; run under xvfb-run.
    public class ControlsTests
    {
        /// <summary>
        /// Three levels: ID 1 is the only root, since ParentID 0 matches no row; rows 2 and 4 are
        /// its children, and row 3 sits under row 2. The primary key makes ID unique.
        /// </summary>
        static DataTable tree()
        {
            var t = new DataTable();
            t.Columns.Add("ID", typeof(int));
            t.Columns.Add("ParentID", typeof(int));
            t.Columns.Add("Value");
            t.PrimaryKey = new[] { t.Columns[0] };
            t.Rows.Add(1, 0, "Home");
            t.Rows.Add(2, 1, "Products");
            t.Rows.Add(3, 2, "Lamps");
            t.Rows.Add(4, 1, "News");
            return t;
        }

        /// <summary>
        /// Depth-first walk that yields every descendant of type T in child order. The find-bar
        /// test relies on this order to pick a button by position.
        /// </summary>
        static System.Collections.Generic.IEnumerable<T> all<T>(Control c)
        {
            foreach (Control x in c.Controls)
            {
                if (x is T t) yield return t;
                foreach (T y in all<T>(x)) yield return y;
            }
        }

        /// <summary>
        /// Exposes the protected setDataSource so the test can rebind the editor directly.
        /// </summary>
        class TreeEditor : TableTreeEditor
        {
            public void Bind(object dataSource) => setDataSource(dataSource);
        }

        [Fact]
        public void TableTreeEditorSurvivesAnEmptyDataSource()
        {
            using (var form = new Form())
            {
                var editor = new TreeEditor { Dock = DockStyle.Fill };
                form.Controls.Add(editor);
                form.Show();
                editor.Bind(tree());
                Assert.NotNull(editor.LastHitItem);

                editor.Bind(tree().Clone());   // same columns, no rows: focus leaves all nodes
                // With no rows left, LastHitItem must be null rather than still refer to an item
                // from the old table.
                Assert.Null(editor.LastHitItem);
            }
        }

        [Fact]
        public void TreeListShowsTableAndSelectsItem()
        {
            using (var form = new Form())
            {
                var list = new XTreeList { Dock = DockStyle.Fill };
                form.Controls.Add(list);
                list.DataSource = tree();
                form.Show();

                // Selecting ID 3, the grandchild, must focus it and expand its parent, as the
                // asserts below check.
                list.SelectItemByID(3, 0);

                // Only the root is a top-level node. ID and ParentID get no columns, so Value is
                // the only visible column.
                Assert.Equal(new[] { "Home" }, list.Nodes.Select(n => n["Value"]));
                Assert.Equal(new[] { "colValue" }, list.Columns.Select(c => c.Name));
                Assert.Equal("Lamps", list.FocusedNode["Value"]);
                Assert.True(list.FocusedNode.ParentNode.Expanded);
                Assert.Equal(new object[] { 3 }, XTreeListUtils.GetKeyFieldValues(list.Selection));
            }
        }

        [Fact]
        public void LookupReturnsValueSetWhileOpenAndReenablesItsOwner()
        {
            using (var owner = new Form())
            {
                owner.Show();
                var editor = new LookupEditor(new Label());
                // The second lookup opens the same form again.
                foreach (int value in new[] { 7, 8 })
                {
                    // Each round uses a new timer that stops itself before setting EditValue. The
                    // tick arrives while DoLookup is running, and DoLookup must then return OK
                    // with that value.
                    var timer = new Timer { Interval = 100 };
                    timer.Tick += (s, e) => { timer.Stop(); editor.EditValue = value; };
                    timer.Start();

                    Assert.Equal(DialogResult.OK, editor.DoLookup());
                    Assert.Equal(value, editor.EditValue);
                    // The owner form must be enabled again once each lookup returns.
                    Assert.True(owner.Enabled);
                }
            }
        }

        [Fact]
        public void FindNextStepsThroughMatches()
        {
            string[] items = { "apple", "banana", "apricot" };
            var bl = new FindNextBL();
            // The handlers supply the data. The count is the number of items starting with the
            // search text: "ap" gives 2. The next index wraps with (index % count) + 1, so 1 goes
            // to 2 and 2 goes back to 1.
            bl.GetMatchingCount += (s, e) => { e.MatchingCount = items.Count(i => i.StartsWith((string)e.SearchValue)); e.Handled = true; };
            bl.MoveToNextMatch += (s, e) => { e.CurrentIndex = e.CurrentIndex % bl.MatchingCount + 1; e.Handled = true; };
            using (var form = new Form())
            {
                var bar = new FindNext();
                bar.BindBL(bl);
                form.Controls.Add(bar);
                form.Show();
                // Up, Down and Close buttons; the disabled text box shows the position.
                Button down = all<Button>(bar).ElementAt(1);
                TextEdit indicator = all<TextEdit>(bar).Single(t => !t.Enabled);

                // ButtonEdit derives from TextEdit, so it is excluded. The one remaining enabled
                // TextEdit is the search box.
                all<TextEdit>(bar).Single(t => t.Enabled && !(t is ButtonEdit)).Text = "ap";
                Assert.Equal("1 of 2", indicator.Text);
                down.PerformClick();
                Assert.Equal("2 of 2", indicator.Text);
            }
        }

        [Fact]
        public void BreadcrumbGivenItsTrailOnScreenDrawsItAndRaisesCrumbClick()
        {
            using (var form = new Form { Size = new Size(500, 100) })
            {
                // Value 3 sets the trail's end to the grandchild. After binding, the crumbs run
                // from the root down to row 3.
                var crumbs = new PBreadcrumb { Location = new Point(10, 40), Width = 470, BaseValue = 3, Value = 3 };
                object clicked = null;
                crumbs.CrumbClick += (s, e) => clicked = e.ID;
                form.Controls.Add(crumbs);
                form.Show();
                // Pending messages from showing the form are handled before the paint handler is
                // attached. Only painting caused by setting the data source then sets the flag.
                Application.DoEvents();
                var painted = false;
                crumbs.BackgroundPane.Paint += (s, e) => painted = true;

                crumbs.DataSource = tree();
                Application.DoEvents();
                Assert.True(painted);

                // The root crumb is drawn first, at the left edge of the crumb area.
                Cursor.Position = crumbs.PointToScreen(new Point(23, crumbs.Height / 2));
                // OnClick is protected, so reflection raises it on the pane. The cursor is moved
                // over the crumb first because the click is read at the cursor position.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(crumbs.BackgroundPane, new object[] { EventArgs.Empty });

                // Clicking the root crumb reports ID 1 and moves Value to it.
                Assert.Equal(1, clicked);
                Assert.Equal(1, crumbs.Value);
            }
        }
        [Fact]
        public void CheckListTogglesRowInChecksTable()
        {
            var checks = new DataTable();
            checks.Columns.Add("ID", typeof(int));
            using (var form = new Form())
            {
                var list = new XTreeCheckList { Dock = DockStyle.Fill };
                form.Controls.Add(list);
                list.DataSource = tree();
                list.ChecksDataSource = checks;
                // The handler only adds the toggled row. The second toggle empties the checks
                // table, so the list itself removes the row on uncheck.
                list.Check += (s, node) => checks.Rows.Add(node["ID"]);
                form.Show();
                list.SelectItemByID(3, 0);
                // OnKeyPress is protected. Each space press below toggles the check of the focused
                // node, ID 3.
                MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);

                keyPress.Invoke(list, new object[] { new KeyPressEventArgs(' ') });
                Assert.Equal(3, checks.Rows[0]["ID"]);
                // A parent shows checked while a child is.
                Assert.Equal(Renraro.Win.CheckState.Checked, list.GetCheckState(list.Nodes[0]));

                keyPress.Invoke(list, new object[] { new KeyPressEventArgs(' ') });
                Assert.Equal(0, checks.Rows.Count);
            }
        }

        [Fact]
        public void CommandRunsFromItsMenuItem()
        {
            var manager = new CommandManager();
            int runs = 0;
            // The command's first delegate runs on execution, as the click count below shows.
            manager.Commands.Add(new Command("Go", c => runs++, c => { }));
            var item = new ToolStripMenuItem();
            // Adding the menu item as an instance makes its click run the command and makes its
            // Enabled follow the command's.
            manager.Commands["Go"].CommandInstances.Add(item);

            item.PerformClick();
            manager.Commands["Go"].Enabled = false;

            Assert.Equal(1, runs);
            Assert.False(item.Enabled);
        }
    }
}
