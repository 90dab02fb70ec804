/*
 * Builds a demo window with two controls side by side. On the left, an ExListView of eight columns
 * and forty rows is paired with a FixedHeaderPanel. The panel's ParentView and the list's
 * SyncNamePanel point at each other, both join the form, and only then is InitHeader called. A
 * check box hides or shows column 1 through HideColumns and ShowColumns. On the right, an
 * ExTreeListView holds three root items, each with two children that each have one grandchild, and
 * DoResizeSyncNamePanel runs again when the form is first shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Calvivel.View.ExListView;
using Calvivel.View.ExTreeListView;

namespace CalvivelExample
{
    /// <summary>
    /// ExListView with its fixed first column, a button that hides and shows a column, and an
    /// ExTreeListView with nested rows.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form() { Text = "Calvivel", ClientSize = new Size(760, 300) };

            ExListView list = new ExListView() { Location = new Point(10, 40), Size = new Size(360, 250) };
            for (int c = 0; c < 8; c++)
            {
                list.Columns.Add("Column " + c, 90);
            }
            for (int r = 0; r < 40; r++)
            {
                ListViewItem item = new ListViewItem("Row " + r);
                // The item's own text fills column 0, so sub-items start at 1, and row 3, for
                // example, gets "3-1" to "3-7" for eight cells in all.
                for (int c = 1; c < 8; c++)
                {
                    item.SubItems.Add(r + "-" + c);
                }
                list.Items.Add(item);
            }
            FixedHeaderPanel panel = new FixedHeaderPanel() { ParentView = list };
            list.SyncNamePanel = panel;
            form.Controls.Add(list);
            form.Controls.Add(panel);
            list.InitHeader();

            CheckBox hide = new CheckBox() { Text = "Hide column 1", Location = new Point(10, 10), AutoSize = true };
            hide.CheckedChanged += delegate
            {
                if (hide.Checked)
                {
                    list.HideColumns(new int[] { 1 });
                }
                else
                {
                    list.ShowColumns(new int[] { 1 });
                }
            };
            form.Controls.Add(hide);

            ExTreeListView tree = new ExTreeListView() { Location = new Point(390, 40), Size = new Size(360, 250), TreeIndent = ExTreeListView.Indent.Icon, FullRowSelect = true };
            tree.Columns.Add("Name", 200);
            tree.Columns.Add("Value", 120);
            for (int i = 0; i < 3; i++)
            {
                ExTreeListViewItem root = new ExTreeListViewItem(tree, null) { Text = "Item " + i };
                root.SubItems.Add(i.ToString());
                for (int j = 0; j < 2; j++)
                {
                    // The parent goes to the constructor, and the child is still added to
                    // root.Children by hand two lines below.
                    ExTreeListViewItem child = new ExTreeListViewItem(tree, root) { Text = "Item " + i + "." + j };
                    child.SubItems.Add(i + "." + j);
                    child.Children.Add(new ExTreeListViewItem(tree, child) { Text = "Item " + i + "." + j + ".0" });
                    root.Children.Add(child);
                }
                // Only roots go into tree.Items; deeper levels are reached through each item's
                // Children.
                tree.Items.Add(root);
            }
            form.Controls.Add(tree);

            // The list's scroll bars are laid out only once the form is shown.
            form.Shown += delegate { list.DoResizeSyncNamePanel(); };
            Application.Run(form);
        }
    }
}
