/*
 * Tests the main window and the 大纲 panel. Both panels start docked left and right. Refresh
 * rebuilds the tree from book/booklist.xml and bookcontent/<work>/index.xml and keeps expansion
 * and selection. Creates, deletes and label renames change those files, and Ctrl+1 and Ctrl+2
 * reopen a closed panel. Shortcut feeds keys straight into the main form's ProcessCmdKey.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using static xiaoshuoHelp.Tests.Ui;

namespace xiaoshuoHelp.Tests
{
    /// <summary>The main window and the 大纲 panel.</summary>
    public class LeftFormTests
    {
        /// <summary>
        /// Builds work 新作品0 holding volume 新章卷回0, using the panel's default names.
        /// </summary>
        static void NewVolume()
        {
            Press(Left, "newbook");
            Select(Left, "新作品0");
            Press(Left, "newjuan");
        }

        [Fact]
        public void StartShowsBothPanelsDockedAndRefreshKeepsTheTree()
        {
            Run(() =>
            {
                Assert.Equal(DockState.DockLeft, Left.DockState);
                Assert.Equal(DockState.DockRight, Jiqiao.DockState);
                // The files are written after start, so the first refresh is what loads 书. The
                // later refreshes must keep the expanded volume expanded and the selected section
                // selected.
                System.IO.File.WriteAllText(Dir + "/book/booklist.xml", "<book><bookitem key=\"书\" tag=\"book\" /></book>");
                System.IO.Directory.CreateDirectory(Dir + "/bookcontent/书");
                System.IO.File.WriteAllText(Dir + "/bookcontent/书/index.xml",
                    "<Book><Contents Name=\"卷一\" tag=\"zj\"><Chapter Name=\"第一节\" FileName=\"11\" /></Contents></Book>");
                Press(Left, "shuaxing");
                Select(Left, "书", "卷一").Expand();
                Press(Left, "shuaxing");
                TreeNode section = Select(Left, "书", "卷一", "第一节");
                // Sections carry their FileName as Tag, and volumes carry the index's tag zj.
                Assert.Equal("11", section.Tag);
                Assert.Equal("zj", section.Parent.Tag);
                Assert.True(section.Parent.IsExpanded);
                Press(Left, "shuaxing");
                Assert.Equal("第一节", Tree(Left).SelectedNode.Text);
            });
        }

        [Fact]
        public void NewWorkAndNewVolumeWriteTheirFiles()
        {
            Run(() =>
            {
                Select(Left);
                Assert.Equal(new[] { "错误操作" }, Answer(DialogResult.OK, () => Press(Left, "newjuan")));
                NewVolume();
                Assert.Contains("key=\"新作品0\"", Read("book", "booklist.xml"));
                Assert.Contains("Name=\"新章卷回0\" tag=\"zj\"", Read("bookcontent", "新作品0", "index.xml"));
                Assert.Equal("新章卷回0", Select(Left, "新作品0", "新章卷回0").Text);
            });
        }

        [Fact]
        public void DeleteAVolumeThenTheWork()
        {
            Run(() =>
            {
                NewVolume();
                // After 新节10 is deleted, the next section must be 新节12, not a reused 新节10.
                DeleteDuplicates(Left, "newjie", "新节10", "新节11", "新节12", new[] { "bookcontent", "新作品0", "index.xml" }, "新作品0", "新章卷回0");
                Select(Left, "新作品0", "新章卷回0");
                Press(Left, "newjie");
                Assert.True(Exists("bookcontent", "新作品0", "10.data"));
                Select(Left, "新作品0", "新章卷回0");
                // Cancel must keep the volume and its section's file; only OK deletes them and the
                // Contents entry.
                Answer(DialogResult.Cancel, () => Press(Left, "jiediandel"));
                Assert.True(Exists("bookcontent", "新作品0", "10.data"));
                Select(Left, "新作品0", "新章卷回0");
                Answer(DialogResult.OK, () => Press(Left, "jiediandel"));
                Assert.False(Exists("bookcontent", "新作品0", "10.data"));
                Assert.DoesNotContain("Contents", Read("bookcontent", "新作品0", "index.xml"));
                // The same check at volume level, and then at work level with an empty parent path
                // and booklist.xml.
                DeleteDuplicates(Left, "newjuan", "新章卷回0", "新章卷回1", "新章卷回2", new[] { "bookcontent", "新作品0", "index.xml" }, "新作品0");
                Select(Left, "新作品0");
                Answer(DialogResult.OK, () => Press(Left, "jiediandel"));
                Assert.False(Exists("bookcontent", "新作品0"));
                Assert.DoesNotContain("bookitem", Read("book", "booklist.xml"));
                DeleteDuplicates(Left, "newbook", "新作品0", "新作品1", "新作品2", new[] { "book", "booklist.xml" });
                // With nothing selected, delete and add-section must each pass without a message
                // box.
                Tree(Left).SelectedNode = null;
                Press(Left, "jiediandel");
                Press(Left, "newjie");
                DeleteKeepsTheNameInOtherVolumes(Left, "booklist.xml", "bookcontent");
            });
        }

        [Fact]
        public void RenameAWorkAndAVolume()
        {
            Run(() =>
            {
                NewVolume();
                TreeNode volume = Select(Left, "新作品0", "新章卷回0");
                // The volume rename rewrites its Name in the index, and the work rename must carry
                // that index into the new folder.
                Raise(Tree(Left), "OnAfterLabelEdit", new NodeLabelEditEventArgs(volume, "第一卷"));
                Assert.Contains("Name=\"第一卷\"", Read("bookcontent", "新作品0", "index.xml"));
                RenameGroup(Left, "booklist.xml", "bookcontent", "新作品0", "长篇");
                Assert.Contains("第一卷", Read("bookcontent", "长篇", "index.xml"));
            });
        }

        [Fact]
        public void RightClickSelectsTheNodeUnderThePointer()
        {
            Run(() =>
            {
                NewVolume();
                TreeView tree = Tree(Left);
                TreeNode volume = Select(Left, "新作品0", "新章卷回0");
                TreeNode work = volume.Parent;
                // The cursor rests on the work while the volume is selected. A left press must
                // keep the selection, and a right press must move it to the work.
                Cursor.Position = tree.PointToScreen(new System.Drawing.Point(work.Bounds.X + 5, work.Bounds.Y + 5));
                Raise(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Same(volume, tree.SelectedNode);
                Raise(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                Assert.Same(work, tree.SelectedNode);
            });
        }

        [Fact]
        public void ShortcutReopensAClosedPanelOnce()
        {
            Run(() =>
            {
                // Panels are looked up afresh each time, and the lookup gives null once a panel is
                // closed.
                Func<Form>[] panels = { () => Left, () => Jiqiao };
                Keys[] keys = { Keys.Control | Keys.D1, Keys.Control | Keys.D2 };
                for (int i = 0; i < 2; i++)
                {
                    Form panel = panels[i]();
                    // While the panel is open, the shortcut must not add a second one. After
                    // Close, two presses must bring back exactly one, because the SingleOrDefault
                    // lookup throws on two.
                    Shortcut(keys[i]);
                    Assert.Same(panel, panels[i]());
                    panel.Close();
                    Assert.Null(panels[i]());
                    Shortcut(keys[i]);
                    Shortcut(keys[i]);
                    Assert.NotNull(panels[i]());
                }
                Assert.Equal(DockState.DockLeft, Left.DockState);
                Assert.Equal(DockState.DockRight, Jiqiao.DockState);
            });
        }

        static void Shortcut(Keys keys)
        {
            // 0x100 is WM_KEYDOWN. WParam holds only the key code, while Ctrl travels in keyData,
            // which ProcessCmdKey matches against the menu items' ShortcutKeys.
            Message message = Message.Create(Main.Handle, 0x100, (IntPtr)(keys & Keys.KeyCode), IntPtr.Zero);
            object[] args = { message, keys };
            // ProcessCmdKey is protected, so it is invoked by reflection, on the UI thread that
            // Run uses.
            typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Main, args);
        }
    }
}
