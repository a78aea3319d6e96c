using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace xiaoshuoHelp.Tests
{
    /// <summary>
    /// One MainForm, run on its own UI thread as Program runs it; each test runs on that thread
    /// over fresh book/, bookcontent/ and otheritem/ folders under the output folder.
    /// </summary>
    public static class Ui
    {
        public static MainForm Main;
        static DialogResult answer;
        static readonly List<string> captions = new List<string>();
        public static readonly string Dir = Application.StartupPath;

        // Not a static constructor: the UI thread reads Ui's fields, which would wait for it.
        static void Start()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Reset();
            Thread thread = new Thread(() =>
            {
                Main = new MainForm();
                Main.Shown += delegate { ready.Set(); };
                // Message boxes are modal forms: this answers them, and cancels one that no test expects.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 20;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        if (form.GetType().Name == "MessageBoxForm" && form.Visible && form.DialogResult == DialogResult.None)
                        {
                            captions.Add(form.Text);
                            form.DialogResult = answer == DialogResult.None ? DialogResult.Cancel : answer;
                        }
                };
                timer.Start();
                Application.Run(Main);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        public static void Run(Action test)
        {
            Exception error = null;
            if (Main == null)
                Start();
            Main.Invoke((MethodInvoker)delegate
            {
                try
                {
                    foreach (IDockContent content in MainForm.dockPanel.Contents.ToArray())
                        if (content is EditForm)
                            ((Form)content).Close();
                    Reset();
                    // A panel that a failed test left closed comes back; an open one stays single.
                    Get<ToolStripMenuItem>(Main, "dagangMenuItem").PerformClick();
                    Get<ToolStripMenuItem>(Main, "jiqiaoMenuItem").PerformClick();
                    Press(Left, "shuaxing");
                    Press(Jiqiao, "loadf5");
                    captions.Clear();
                    test();
                    Assert.Empty(captions);
                }
                catch (Exception e) { error = e; }
            });
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        static void Reset()
        {
            foreach (string dir in new[] { "bookcontent", "otheritem", "book" })
                if (Directory.Exists(Path.Combine(Dir, dir)))
                    Directory.Delete(Path.Combine(Dir, dir), true);
            Directory.CreateDirectory(Path.Combine(Dir, "book"));
            File.WriteAllText(Path.Combine(Dir, "book", "booklist.xml"), "<book />");
            File.WriteAllText(Path.Combine(Dir, "book", "otherlist.xml"), "<book />");
        }

        public static LeftForm Left { get { return MainForm.dockPanel.Contents.OfType<LeftForm>().SingleOrDefault(); } }
        public static jiqiaoForm Jiqiao { get { return MainForm.dockPanel.Contents.OfType<jiqiaoForm>().SingleOrDefault(); } }
        public static EditForm[] Editors { get { return MainForm.dockPanel.Documents.OfType<EditForm>().ToArray(); } }
        public static TextBox Box(EditForm editor) { return editor.Controls.OfType<TextBox>().Single(); }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        public static TreeView Tree(Form panel)
        {
            return Get<TreeView>(panel, panel is LeftForm ? "treeView1" : "treeViewjq");
        }

        /// <summary>Presses a toolbar item of a panel by its field name.</summary>
        public static void Press(Form panel, string item)
        {
            Get<ToolStripItem>(panel, item).PerformClick();
        }

        /// <summary>Selects the node at the path of texts below the root, as a click would.</summary>
        public static TreeNode Select(Form panel, params string[] path)
        {
            TreeNode node = Tree(panel).Nodes[0];
            foreach (string text in path)
                node = node.Nodes.Cast<TreeNode>().First(n => n.Text == text);
            Tree(panel).SelectedNode = node;
            return node;
        }

        /// <summary>
        /// Runs the action, answering each message box it shows with the result; returns their captions.
        /// </summary>
        public static List<string> Answer(DialogResult result, Action action)
        {
            int start = captions.Count;
            answer = result;
            try { action(); }
            finally { answer = DialogResult.None; }
            List<string> seen = captions.Skip(start).ToList();
            captions.RemoveRange(start, seen.Count);
            return seen;
        }

        /// <summary>
        /// Makes first and second under parent, deletes first and makes one more, which gets third,
        /// a name of its own. Then names it second in the file, deletes one of the two, and checks
        /// that neither the tree nor the file holds that name.
        /// </summary>
        public static void DeleteDuplicates(Form panel, string add, string first, string second, string third, string[] file, params string[] parent)
        {
            Action<string> delete = name =>
            {
                Select(panel, parent.Concat(new[] { name }).ToArray());
                Answer(DialogResult.OK, () => Press(panel, "jiediandel"));
            };
            Action create = () =>
            {
                Select(panel, parent);
                Press(panel, add);
            };
            create();
            create();
            delete(first);
            create();
            Assert.Equal(new[] { second, third }, Select(panel, parent).Nodes.Cast<TreeNode>().Select(n => n.Text));
            File.WriteAllText(Path.Combine(Dir, Path.Combine(file)), Read(file).Replace("\"" + third + "\"", "\"" + second + "\""));
            Refresh(panel);
            Assert.Equal(2, Select(panel, parent).Nodes.Cast<TreeNode>().Count(n => n.Text == second));
            delete(second);
            Assert.DoesNotContain(Select(panel, parent).Nodes.Cast<TreeNode>(), n => n.Text == second);
            Assert.DoesNotContain("\"" + second + "\"", Read(file));
        }

        /// <summary>
        /// Lists one work or group whose two volumes each hold a section 第一节, deletes the first
        /// volume's, and checks that the other stays with its file.
        /// </summary>
        public static void DeleteKeepsTheNameInOtherVolumes(Form panel, string list, string folder)
        {
            File.WriteAllText(Path.Combine(Dir, "book", list), "<book><bookitem key=\"书\" tag=\"book\" /></book>");
            Directory.CreateDirectory(Path.Combine(Dir, folder, "书"));
            File.WriteAllText(Path.Combine(Dir, folder, "书", "index.xml"), "<Book><Contents Name=\"卷一\" tag=\"zj\"><Chapter Name=\"第一节\" FileName=\"11\" />" +
                "</Contents><Contents Name=\"卷二\" tag=\"zj\"><Chapter Name=\"第一节\" FileName=\"21\" /></Contents></Book>");
            File.WriteAllText(Path.Combine(Dir, folder, "书", "21.data"), "");
            Refresh(panel);
            Select(panel, "书", "卷一", "第一节");
            Answer(DialogResult.OK, () => Press(panel, "jiediandel"));
            Assert.Empty(Select(panel, "书", "卷一").Nodes);
            Assert.Equal("21", Select(panel, "书", "卷二", "第一节").Tag);
            Assert.True(Exists(folder, "书", "21.data"));
        }

        /// <summary>
        /// Renames a work or group by editing its label: Cancel, and OK onto a name whose folder
        /// exists, keep the old label, list entry and folder; then OK renames all three.
        /// </summary>
        public static void RenameGroup(Form panel, string list, string folder, string old, string name)
        {
            List<string> seen = null;
            // The label is typed into the tree's own edit box, so the tree decides what it shows.
            Func<DialogResult, string> rename = result =>
            {
                TreeNode node = Select(panel, old);
                node.BeginEdit();
                Tree(panel).Controls.OfType<TextBox>().Single().Text = name;
                seen = Answer(result, () => node.EndEdit(false));
                return node.Text;
            };
            Assert.Equal(old, rename(DialogResult.Cancel));
            Directory.CreateDirectory(Path.Combine(Dir, folder, name));
            Assert.Equal(old, rename(DialogResult.OK));
            Assert.Equal(new[] { "修改作品操作", "错误操作" }, seen);
            Assert.Contains("key=\"" + old + "\"", Read("book", list));
            Assert.True(Exists(folder, old, "index.xml"));
            Directory.Delete(Path.Combine(Dir, folder, name));
            Assert.Equal(name, rename(DialogResult.OK));
            Assert.Contains("key=\"" + name + "\"", Read("book", list));
            Assert.False(Exists(folder, old));
        }

        public static void Refresh(Form panel)
        {
            Press(panel, panel is LeftForm ? "shuaxing" : "loadf5");
        }

        public static string Read(params string[] path)
        {
            return File.ReadAllText(Path.Combine(Dir, Path.Combine(path)));
        }

        public static bool Exists(params string[] path)
        {
            string full = Path.Combine(Dir, Path.Combine(path));
            return File.Exists(full) || Directory.Exists(full);
        }
    }
}
