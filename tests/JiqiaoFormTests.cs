/*
 * Tests the 写作技巧 panel in the same way as the 大纲 panel. Groups are listed in book/otherlist.xml,
 * sub-items and entries in otheritem/<group>/index.xml, and entry text is edited through
 * JqAddForm. NewSubItem builds group 新杂项0 with sub-item 新小项0 and returns that node. The delete and
 * rename tests pass this panel's button names, file paths and default names to the shared checks
 * in Ui.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static xiaoshuoHelp.Tests.Ui;

namespace xiaoshuoHelp.Tests
{
    /// <summary>The 写作技巧 panel: book/otherlist.xml and otheritem/.</summary>
    public class JiqiaoFormTests
    {
        static TreeNode NewSubItem()
        {
            Press(Jiqiao, "newbook");
            Select(Jiqiao, "新杂项0");
            Press(Jiqiao, "newjuan");
            return Select(Jiqiao, "新杂项0", "新小项0");
        }

        [Fact]
        public void RefreshShowsTheListedGroups()
        {
            Run(() =>
            {
                // Writes the list and the index by hand and then refreshes, so loading is tested
                // apart from the create buttons. The root stays 杂项, and each entry's Tag is its
                // FileName.
                System.IO.File.WriteAllText(Dir + "/book/otherlist.xml", "<book><bookitem key=\"人物\" tag=\"book\" /></book>");
                System.IO.Directory.CreateDirectory(Dir + "/otheritem/人物");
                System.IO.File.WriteAllText(Dir + "/otheritem/人物/index.xml",
                    "<Book><Contents Name=\"主角\" tag=\"zj\"><Chapter Name=\"性格\" FileName=\"11\" /></Contents></Book>");
                Press(Jiqiao, "loadf5");
                Assert.Equal("杂项", Tree(Jiqiao).Nodes[0].Text);
                Assert.Equal("11", Select(Jiqiao, "人物", "主角", "性格").Tag);
            });
        }

        [Fact]
        public void NewGroupAndSubItemWriteTheirFiles()
        {
            Run(() =>
            {
                Select(Jiqiao);
                // With only the root selected, adding a sub-item is refused with one 错误操作 box, and
                // Answer returns its caption.
                Assert.Equal(new[] { "错误操作" }, Answer(DialogResult.OK, () => Press(Jiqiao, "newjuan")));
                NewSubItem();
                Assert.Contains("key=\"新杂项0\"", Read("book", "otherlist.xml"));
                Assert.Contains("Name=\"新小项0\" tag=\"zj\"", Read("otheritem", "新杂项0", "index.xml"));
            });
        }

        [Fact]
        public void NewEntryEditorWritesUnderOtheritemAndOpensOnce()
        {
            Run(() =>
            {
                NewSubItem();
                // Adds entry 新项名10 with file 10 and opens it in a JqAddForm whose Text is the
                // group.
                Press(Jiqiao, "newjie");
                EditForm editor = Editors.Single();
                Assert.IsType<JqAddForm>(editor);
                Assert.Equal("新杂项0", editor.Text);
                Assert.Equal("新项名10", editor.TabText);
                Box(editor).Text = "技巧";
                Assert.Equal("技巧", Read("otheritem", "新杂项0", "10.data"));
                editor.Close();
                Select(Jiqiao, "新杂项0", "新小项0", "新项名10");
                // Two double-clicks must leave one editor, and that editor shows the text written
                // before Close.
                Raise(Tree(Jiqiao), "OnDoubleClick", EventArgs.Empty);
                Raise(Tree(Jiqiao), "OnDoubleClick", EventArgs.Empty);
                Assert.Equal("技巧", Box(Editors.Single()).Text);
            });
        }

        [Fact]
        public void DeleteAnEntryASubItemAndTheGroup()
        {
            Run(() =>
            {
                NewSubItem();
                Press(Jiqiao, "newjie");
                Select(Jiqiao, "新杂项0", "新小项0", "新项名10");
                // Deleting an entry must close its editor and remove its data file.
                Answer(DialogResult.OK, () => Press(Jiqiao, "jiediandel"));
                Assert.Empty(Editors);
                Assert.False(Exists("otheritem", "新杂项0", "10.data"));
                // The expected names show that an entry added after a deletion gets 新项名12 rather
                // than reusing 新项名10.
                DeleteDuplicates(Jiqiao, "newjie", "新项名10", "新项名11", "新项名12", new[] { "otheritem", "新杂项0", "index.xml" }, "新杂项0", "新小项0");
                Select(Jiqiao, "新杂项0", "新小项0");
                Press(Jiqiao, "newjie");
                Select(Jiqiao, "新杂项0", "新小项0");
                // Deleting a sub-item must also remove the entry just created under it, together
                // with that entry's data file.
                Answer(DialogResult.OK, () => Press(Jiqiao, "jiediandel"));
                Assert.Empty(Editors);
                Assert.False(Exists("otheritem", "新杂项0", "10.data"));
                Assert.DoesNotContain("Contents", Read("otheritem", "新杂项0", "index.xml"));
                DeleteDuplicates(Jiqiao, "newjuan", "新小项0", "新小项1", "新小项2", new[] { "otheritem", "新杂项0", "index.xml" }, "新杂项0");
                Select(Jiqiao, "新杂项0");
                Answer(DialogResult.OK, () => Press(Jiqiao, "jiediandel"));
                Assert.False(Exists("otheritem", "新杂项0"));
                Assert.DoesNotContain("bookitem", Read("book", "otherlist.xml"));
                DeleteDuplicates(Jiqiao, "newbook", "新杂项0", "新杂项1", "新杂项2", new[] { "book", "otherlist.xml" });
                // With nothing selected, adding an entry must show no message box, because Run
                // fails on any caption that Answer did not take.
                Tree(Jiqiao).SelectedNode = null;
                Press(Jiqiao, "newjie");
                DeleteKeepsTheNameInOtherVolumes(Jiqiao, "otherlist.xml", "otheritem");
            });
        }

        [Fact]
        public void RenameAGroupASubItemAndAnEntry()
        {
            Run(() =>
            {
                TreeNode subItem = NewSubItem();
                Press(Jiqiao, "newjie");
                TreeNode entry = Select(Jiqiao, "新杂项0", "新小项0", "新项名10");
                // Renaming an entry retitles its open editor. Renaming the group afterwards must
                // leave no editor open, and the moved index must keep both earlier renames.
                Raise(Tree(Jiqiao), "OnAfterLabelEdit", new NodeLabelEditEventArgs(entry, "对话"));
                Assert.Equal("对话", Editors.Single().TabText);
                subItem = Select(Jiqiao, "新杂项0", "新小项0");
                Raise(Tree(Jiqiao), "OnAfterLabelEdit", new NodeLabelEditEventArgs(subItem, "描写"));
                RenameGroup(Jiqiao, "otherlist.xml", "otheritem", "新杂项0", "手法");
                Assert.Empty(Editors);
                string index = Read("otheritem", "手法", "index.xml");
                Assert.Contains("Name=\"描写\"", index);
                Assert.Contains("Name=\"对话\" FileName=\"10\"", index);
            });
        }

        [Fact]
        public void RightClickSelectsTheNodeUnderThePointer()
        {
            Run(() =>
            {
                TreeNode subItem = NewSubItem();
                TreeView tree = Tree(Jiqiao);
                TreeNode group = subItem.Parent;
                // The MouseEventArgs carry 0,0, so the panel has to find the node under the real
                // cursor placed here over the group.
                Cursor.Position = tree.PointToScreen(new System.Drawing.Point(group.Bounds.X + 5, group.Bounds.Y + 5));
                Raise(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                Assert.Same(group, tree.SelectedNode);
            });
        }
    }
}
