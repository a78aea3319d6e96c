/*
 * Tests the section editor end to end through the 大纲 panel: creating, opening by double-click,
 * typing, renaming and deleting. Each test checks the editor's labels against the files under
 * bookcontent. NewSection builds work 新作品0, volume 新章卷回0 and section 新节10, whose file is 10. Each
 * test runs inside Ui.Run, which starts from empty folders.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static xiaoshuoHelp.Tests.Ui;

namespace xiaoshuoHelp.Tests
{
    /// <summary>The section editor as the 大纲 panel opens it.</summary>
    public class EditorTests
    {
        /// <summary>
        /// Each Select sets the node that the next toolbar button acts on, and the names are the
        /// panel's defaults.
        /// </summary>
        static TreeNode NewSection()
        {
            Press(Left, "newbook");
            Select(Left, "新作品0");
            Press(Left, "newjuan");
            Select(Left, "新作品0", "新章卷回0");
            Press(Left, "newjie");
            return Select(Left, "新作品0", "新章卷回0", "新节10");
        }

        /// <summary>
        /// Raises the protected OnDoubleClick by reflection on whichever node is selected.
        /// </summary>
        static void DoubleClick()
        {
            Raise(Tree(Left), "OnDoubleClick", EventArgs.Empty);
        }

        [Fact]
        public void NewSectionOpensAnEditorOnAnEmptyFile()
        {
            Run(() =>
            {
                NewSection();
                EditForm editor = Editors.Single();
                Assert.Equal("新作品0", editor.Text);
                Assert.Equal("新节10", editor.TabText);
                Assert.Equal("10", editor.ToolTipText);
                // The data file exists and is empty before any typing.
                Assert.Equal("", Read("bookcontent", "新作品0", "10.data"));
                Assert.Equal("", Box(editor).Text);
                Assert.Contains("<Chapter Name=\"新节10\" FileName=\"10\" />", Read("bookcontent", "新作品0", "index.xml"));
            });
        }

        [Fact]
        public void DoubleClickOpensASectionOnceAndNothingElse()
        {
            Run(() =>
            {
                NewSection();
                Editors.Single().Close();
                // A double-click with no node selected, and another on a volume, must each open
                // nothing. Two double-clicks on the section must give one editor.
                Tree(Left).SelectedNode = null;
                DoubleClick();
                Select(Left, "新作品0", "新章卷回0");
                DoubleClick();
                Assert.Empty(Editors);
                Select(Left, "新作品0", "新章卷回0", "新节10");
                DoubleClick();
                DoubleClick();
                Assert.Equal("新节10", Editors.Single().TabText);
            });
        }

        [Fact]
        public void TypedTextIsInTheFileAndAReopenedEditorShowsIt()
        {
            Run(() =>
            {
                NewSection();
                // Setting Text fires TextChanged, so the file holds the text without any save
                // step.
                Box(Editors.Single()).Text = "第一段";
                Assert.Equal("第一段", Read("bookcontent", "新作品0", "10.data"));
                Editors.Single().Close();
                // The section is still selected after Close, so this reopens it and reads the text
                // back from the file.
                DoubleClick();
                Assert.Equal("第一段", Box(Editors.Single()).Text);
            });
        }

        [Fact]
        public void RenamedSectionReopensWithTheNewTabText()
        {
            Run(() =>
            {
                TreeNode section = NewSection();
                EditForm old = Editors.Single();
                Box(old).Text = "正文";
                // Ends the label edit directly with the new label. The test expects the old editor
                // to be hidden and a new one with the same file 10 and the typed text, so the
                // rename keeps the data file.
                Raise(Tree(Left), "OnAfterLabelEdit", new NodeLabelEditEventArgs(section, "开端"));
                EditForm renamed = Editors.Single();
                Assert.True(old.IsHidden);
                Assert.Equal("开端", renamed.TabText);
                Assert.Equal("10", renamed.ToolTipText);
                Assert.Equal("正文", Box(renamed).Text);
                Assert.Contains("Name=\"开端\" FileName=\"10\"", Read("bookcontent", "新作品0", "index.xml"));
            });
        }

        [Fact]
        public void DeletedSectionOrWorkHidesItsEditorAndStaysDeleted()
        {
            Run(() =>
            {
                NewSection();
                EditForm editor = Editors.Single();
                Box(editor).Text = "草稿";
                // OK answers the confirmation box, and the test expects the hidden editor to drop
                // out of Editors.
                Answer(DialogResult.OK, () => Press(Left, "jiediandel"));
                Assert.True(editor.IsHidden);
                Assert.Empty(Editors);
                editor.Close();
                Assert.False(Exists("bookcontent", "新作品0", "10.data"));
                Assert.DoesNotContain("Chapter", Read("bookcontent", "新作品0", "index.xml"));

                // Second case: deleting the whole work while a new section's editor is open must
                // hide that editor and remove the work's folder.
                Select(Left, "新作品0", "新章卷回0");
                Press(Left, "newjie");
                editor = Editors.Single();
                Select(Left, "新作品0");
                Answer(DialogResult.OK, () => Press(Left, "jiediandel"));
                Assert.True(editor.IsHidden);
                editor.Close();
                Assert.False(Exists("bookcontent", "新作品0"));
            });
        }
    }
}
