/*
 * Shows the works, their volumes and their sections as a tree in a left-docked panel, and keeps
 * that tree in step with XML files under the application folder. The list of works comes from
 * book\booklist.xml. Each work has a folder under bookcontent holding index.xml, which lists its
 * volumes and their sections, plus one .data file per section. Toolbar buttons and in-place label
 * edits change those files and then call Bind_TreeView. Bind_TreeView rebuilds the whole tree from
 * disk and keeps expansion and selection through the static NodesStatus table and
 * SelectNodeFullPath. Sections open as EditForm windows in MainForm.dockPanel, and FindDocument
 * finds an open one by comparing a document's ToolTipText with the section's file name.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace xiaoshuoHelp
{
    /// <summary>
    /// Dock content for the outline. Its tree has four levels, told apart by Tag: the root is
    /// "top", works are "book", volumes are "zj", and a section's Tag is its file name.
    /// </summary>
    public class LeftForm : DockContent
    {
        /// <summary>
        /// LabelEdit is switched on, so names can be edited in place; treeView1_AfterLabelEdit
        /// writes each edit back to the XML files.
        /// </summary>
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton shuaxing;
        /// <summary>
        /// newbook, newjuan, newjie and jiediandel are ToolStripLabels that act as buttons through
        /// their Click handlers; shuaxing is a real ToolStripButton.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel newbook;
        private System.Windows.Forms.ToolStripLabel newjuan;
        private System.Windows.Forms.ToolStripLabel newjie;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel jiediandel;
        /// <summary>
        /// Stays null here because InitializeComponent adds nothing to it, so Dispose skips it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// 是否已关闭
        /// </summary>
        public static bool sign = false;
        /// <summary>
        /// 保存当前节点
        /// </summary>
        public static Hashtable NodesStatus = new Hashtable();
        /// <summary>
        /// FullPath of the node that was selected before the last rebuild. It keeps its old value
        /// when no node was selected, and stays empty until a rebuild first finds a selection.
        /// </summary>
        private string SelectNodeFullPath = string.Empty;
        // 清理所有正在使用的资源。
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not on the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Builds a two-row table with the 24-pixel toolbar on top and the tree filling the rest,
        /// and wires the tree, toolbar and form events to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeftForm));
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.newbook = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.newjuan = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newjie = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.jiediandel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.shuaxing = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.LabelEdit = true;
            this.treeView1.Location = new System.Drawing.Point(3, 27);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(218, 694);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
            this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.treeView1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(224, 724);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newbook,
            this.toolStripSeparator2,
            this.newjuan,
            this.toolStripSeparator1,
            this.newjie,
            this.toolStripSeparator3,
            this.jiediandel,
            this.toolStripSeparator4,
            this.shuaxing});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(224, 24);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // newbook
            // 
            this.newbook.Name = "newbook";
            this.newbook.Size = new System.Drawing.Size(41, 21);
            this.newbook.Text = "新作品";
            this.newbook.Click += new System.EventHandler(this.newbook_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 24);
            // 
            // newjuan
            // 
            this.newjuan.Name = "newjuan";
            this.newjuan.Size = new System.Drawing.Size(53, 21);
            this.newjuan.Text = "新章卷回";
            this.newjuan.Click += new System.EventHandler(this.newjuan_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 24);
            // 
            // newjie
            // 
            this.newjie.Name = "newjie";
            this.newjie.Size = new System.Drawing.Size(29, 21);
            this.newjie.Text = "新节";
            this.newjie.Click += new System.EventHandler(this.newjie_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 24);
            // 
            // jiediandel
            // 
            this.jiediandel.Name = "jiediandel";
            this.jiediandel.Size = new System.Drawing.Size(29, 21);
            this.jiediandel.Text = "删除";
            this.jiediandel.Click += new System.EventHandler(this.jiediandel_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 24);
            // 
            // shuaxing
            // 
            this.shuaxing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.shuaxing.Image = ((System.Drawing.Image)(resources.GetObject("shuaxing.Image")));
            this.shuaxing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.shuaxing.Name = "shuaxing";
            this.shuaxing.Size = new System.Drawing.Size(33, 21);
            this.shuaxing.Text = "刷新";
            this.shuaxing.Click += new System.EventHandler(this.shuaxing_Click);
            // 
            // LeftForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(224, 724);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LeftForm";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.ShowInTaskbar = false;
            this.TabText = "大纲";
            this.Text = "大纲";
            this.ToolTipText = "大纲";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LeftForm_FormClosing);
            this.Load += new System.EventHandler(this.LeftForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Only builds the controls; the tree is filled later by LeftForm_Load.
        /// </summary>
        public LeftForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }
        private void LeftForm_Load(object sender, EventArgs e)
        {
            // The tree is still empty at this point, so nothing is captured. Only NodesStatus
            // entries left by an earlier instance are applied, because that table is static.
            Bind_TreeView();
        }
        /// <summary>
        /// 绑定树形结构
        /// </summary>
        public void Bind_TreeView()
        {
            // Keeps the selected node highlighted when focus moves to an editor window, so the
            // node the toolbar buttons act on stays visible.
            treeView1.HideSelection = false;
            // Must run before Clear, because it reads IsExpanded and IsSelected from the nodes
            // that are about to be discarded.
            GetTreeNodesStatus(treeView1.Nodes);//获取treeView1的展开情况
            treeView1.Nodes.Clear();
            TreeNode tnTop = new TreeNode();//初始化
            tnTop.Text = "作品";
            // Tag "top" marks the root; the rename, delete and double-click switches do nothing
            // for it.
            tnTop.Tag = "top";
            tnTop.Expand();//设置节点为展开
            treeView1.Nodes.Add(tnTop);//添加根节点
            CreateChildNodes(tnTop);//树节点生成方法
            // State is matched by FullPath, so a node whose text changed, such as a renamed work,
            // comes back collapsed and unselected.
            SetTreeNodesStatus(treeView1.Nodes);//设置treeView1的展开情况
        }
        /// <summary>
        /// 树节点生成方法
        /// </summary>
        /// <param name="treenode">树节点</param>
        public void CreateChildNodes(TreeNode treenode)
        {
            //利用XmlDocument类操作XML文件
            XmlDocument xdd;
            // No try/catch here: a missing or malformed booklist.xml lets the exception reach the
            // caller, unlike the per-work files below.
            string filename = Application.StartupPath + "\\book\\booklist.xml";
            xdd = new XmlDocument();
            xdd.Load(filename);
            //查询book节点把所有book放在一个XmlNodeList中
            XmlNodeList xnl = xdd.SelectNodes("book/bookitem");
            //遍历循环把xml转换成Tree
            foreach (XmlNode chapterNode in xnl)//XmlNode
            {
                TreeNode chapterTreeNode = new TreeNode();//定义一个chapterTreeNode用来存储从XmlNode里的获得的节点信息。           
                // Each bookitem needs both a key and a tag attribute. The key is the work's
                // display name and also its folder name under bookcontent.
                chapterTreeNode.Text = chapterNode.Attributes["key"].Value;//设置节点标题
                chapterTreeNode.Tag = chapterNode.Attributes["tag"].Value;
                treenode.Nodes.Add(chapterTreeNode);//添加节点
                // Loads the work's volumes at once, so the whole tree is built eagerly on every
                // rebind.
                CreateBookChildNodes(chapterTreeNode);
            }
            treenode.Expand();
        }
        /// <summary>
        /// Adds the volumes and sections of one work, read from bookcontent\&lt;node
        /// Text&gt;\index.xml. For a work named A, that is &lt;startup&gt;\bookcontent\A\index.xml.
        /// </summary>
        public void CreateBookChildNodes(TreeNode treenode)
        {
            // Any failure is swallowed: a missing folder or index.xml, bad XML, or a missing
            // attribute. Volumes added before the failure stay, and the volume being built is
            // dropped, because it is added only after its sections.
            try
            {
                //利用XmlDocument类操作XML文件
                XmlDocument xdd;
                string filename = Application.StartupPath + "\\bookcontent\\" + treenode.Text + "\\index.xml";
                xdd = new XmlDocument();
                xdd.Load(filename);
                //查询book节点把所有book放在一个XmlNodeList中
                XmlNodeList xnl = xdd.SelectNodes("Book/Contents");
                //遍历循环把xml转换成Tree
                foreach (XmlNode chapterNode in xnl)//XmlNode
                {
                    TreeNode chapterTreeNode = new TreeNode();//定义一个chapterTreeNode用来存储从XmlNode里的获得的节点信息。           
                    chapterTreeNode.Text = chapterNode.Attributes["Name"].Value;//设置节点标题
                    // The volume's tag attribute, "zj" for volumes made by newjuan_Click, decides
                    // how the tree handlers treat the node.
                    chapterTreeNode.Tag = chapterNode.Attributes["tag"].Value;
                    //遍历循环把xml转换成Tree
                    foreach (XmlNode bookNode in chapterNode.ChildNodes)//XmlNode
                    {
                        TreeNode bookTreeNode = new TreeNode();//定义一个chapterTreeNode用来存储从XmlNode里的获得的节点信息。           
                        bookTreeNode.Text = bookNode.Attributes["Name"].Value;//设置节点标题
                        // A section's Tag is its FileName, the base name of its .data file; any
                        // Tag other than top, book or zj is handled as a section.
                        bookTreeNode.Tag = bookNode.Attributes["FileName"].Value;
                        chapterTreeNode.Nodes.Add(bookTreeNode);//添加节点
                    }
                    treenode.Nodes.Add(chapterTreeNode);//添加节点
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Works from the global cursor position instead of event coordinates, and takes
        /// tv.Location as a client point of currentForm; the table panel sits at the form's origin.
        /// Example: tree at (3,27), form client origin on screen at (100,200), cursor at (150,300):
        /// p is (103,227) and the lookup point is (47,73).
        /// </summary>
        public TreeNode GetMouseNode(TreeView tv, Control currentForm)
        {
            Point p = currentForm.PointToScreen(tv.Location);
            Point mouP = new Point(Control.MousePosition.X - p.X, Control.MousePosition.Y - p.Y);
            // GetNodeAt returns null when the point is not on a node.
            return tv.GetNodeAt(mouP);

        }
        private void treeView1_MouseDown(object sender, MouseEventArgs e)
        {
            // Selects the node under a right-click, so the toolbar actions then act on that node.
            if (e.Button == MouseButtons.Right)
            {
                TreeNode currNode = GetMouseNode(treeView1, this);
                // A click on empty space leaves the current selection unchanged.
                if (currNode != null)
                {
                    treeView1.SelectedNode = currNode;
                }

            }
        }

        private void EditTSMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 刷新目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void shuaxing_Click(object sender, EventArgs e)
        {
            // Rebuilds from disk, which also picks up changes made to the files outside this form.
            Bind_TreeView();
        }

        /// <summary>
        /// Walks the whole tree depth-first. Expanded nodes are added to NodesStatus by FullPath
        /// and collapsed ones are removed. Entries for paths not in the current tree are left
        /// alone, so a node that vanishes and later returns gets its state back.
        /// </summary>
        private void GetTreeNodesStatus(TreeNodeCollection nodes)
        {
            foreach (TreeNode tn in nodes)
            {
                if (tn.IsExpanded == true)//判断某节点是否已经被展开
                    LeftForm.NodesStatus[tn.FullPath] = true;
                else//记录节点的展开状态
                    LeftForm.NodesStatus.Remove(tn.FullPath);
                // SelectNodeFullPath is overwritten only when a selected node is found, so with no
                // selection the previous path survives.
                if (tn.IsSelected == true)
                    SelectNodeFullPath = tn.FullPath;
                GetTreeNodesStatus(tn.Nodes);//使用递归来确保所有TreeView里的节点都被保存状态
            }
        }


        /// <summary>
        /// Runs on the freshly built tree: each node whose FullPath is in NodesStatus is expanded,
        /// and the node whose path equals SelectNodeFullPath becomes selected. Nothing is collapsed
        /// here, so nodes expanded during building, such as the root, stay open.
        /// </summary>
        private void SetTreeNodesStatus(TreeNodeCollection nodes)
        {
            foreach (TreeNode tn in nodes)
            {
                // Only true is ever stored, so a non-null lookup means the node was expanded.
                if (LeftForm.NodesStatus[tn.FullPath] != null)
                    tn.Expand();
                if (tn.FullPath == SelectNodeFullPath)
                    treeView1.SelectedNode = tn;
                SetTreeNodesStatus(tn.Nodes);
            }
        }

        private void LeftForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Resets the static flag on closing; the flag is shared by every LeftForm instance.
            sign = false;
        }
        /// <summary>
        /// 重命名节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            string bookstr;//所属作品
            // The node's kind is read from the selected node's Tag, while the old and new text
            // come from e.Node.
            if (treeView1.SelectedNode.Tag.ToString() != null & treeView1.SelectedNode.Tag.ToString() != "")
            {
                switch (treeView1.SelectedNode.Tag.ToString())
                {
                    case "top":
                        // The root has no file behind it, so its new label lives only in the tree
                        // until the next rebuild puts back "作品".
                        break;
                    case "book":
                        //加label != null为了阻止拖动节点后出现的节点重命名状态确保label有值给出一个其他的问题
                        if (e.Label != null && e.Label != e.Node.Text)
                        {
                            // A rename that is cancelled or fails keeps the old label, which
                            // still names the work's folder.
                            e.CancelEdit = !editbook(e.Label, e.Node.Text);
                        }
                        break;
                    case "zj":
                        // The volume is found by its old Name in the parent work's index.xml; the
                        // tree keeps the new label even if no volume matched.
                        if (e.Label != null && e.Label != e.Node.Text)
                        {
                            bookstr = treeView1.SelectedNode.Parent.Text;
                            editzj(e.Label, e.Node.Text, bookstr);
                        }
                        break;
                    default:
                        if (e.Label != null && e.Label != e.Node.Text)
                        {
                            // A section's work is two levels up. editcontent finds the section by
                            // its Tag, the file name, not by its old display name.
                            bookstr = treeView1.SelectedNode.Parent.Parent.Text;
                            editcontent(e.Label, e.Node.Tag, bookstr);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// 重命名book
        /// </summary>
        /// <param name="newname"></param>
        private bool editbook(string newname, string oldname)
        {
            // The question asks the user to close open editors first. Only OK proceeds; Cancel
            // leaves the XML and the folder untouched, and returns false.
            DialogResult dr = MessageBox.Show("修改前请先关闭已打开的窗口\n点[确认]修改\n点[取消]关闭已打开的窗口!", "修改作品操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (dr == DialogResult.OK)
            {
                string filename = Application.StartupPath + "\\book\\booklist.xml";
                XmlDocument xmlDoc;
                xmlDoc = new XmlDocument();
                xmlDoc.Load(filename);
                XmlNodeList xmlNodeList = xmlDoc.SelectNodes("book/bookitem");
                foreach (XmlNode chapterNode in xmlNodeList)
                {
                    // Only the first bookitem with the old key is renamed, because of the break
                    // below.
                    if (chapterNode.Attributes["key"].Value == oldname)
                    {
                        XmlElement chapterNodeEle = (XmlElement)chapterNode;
                        // The folder is moved before booklist.xml is saved. If Directory.Move
                        // throws, for example because the target name exists, the list and the
                        // folder keep the old name.
                        chapterNodeEle.SetAttribute("key", newname);
                        //保存保改文件夹
                        string newpath = Application.StartupPath + "\\bookcontent\\" + newname;
                        // Example: renaming A to B moves <startup>\bookcontent\A to
                        // <startup>\bookcontent\B. index.xml and the .data files move with the
                        // folder, so their paths follow the new name.
                        string oldpath = Application.StartupPath + "\\bookcontent\\" + oldname;
                        try
                        {
                            Directory.Move(oldpath, newpath);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "错误操作", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // The key already changed in memory is discarded, because the document
                            // is not saved on this path.
                            return false;
                        }
                        //保存保改        
                        xmlDoc.Save(filename);

                        //关闭相关窗口
                        if (FinddockPaneltext(oldname) != null)
                        {
                            // Open windows whose Form.Text equals the old work name are hidden;
                            // FinddockPaneltext only checks first that at least one exists.
                            foreach (IDockContent doc in MainForm.dockPanel.Documents)
                            {
                                if (doc.DockHandler.Form.Text == oldname)
                                {
                                    doc.DockHandler.Hide();
                                }
                            }
                        }
                        break;
                    }
                }
            }
            // OK also returns true when no bookitem had the old name, so the new label is kept in
            // that case.
            return dr == DialogResult.OK;
        }
        /// <summary>
        /// 重命名章卷回
        /// </summary>
        /// <param name="newname"></param>
        private void editzj(string newname, string oldname, string bookname)
        {
            // Only the first volume named oldname is renamed, and the file is saved only then;
            // with no match nothing is written. Sections keep their FileName, so their .data files
            // need no change.
            string filename = Application.StartupPath + "\\bookcontent\\" + bookname + "\\index.xml";
            XmlDocument xmlDoc;
            xmlDoc = new XmlDocument();
            xmlDoc.Load(filename);
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("Book/Contents");
            foreach (XmlNode chapterNode in xmlNodeList)
            {
                if (chapterNode.Attributes["Name"].Value == oldname)
                {
                    XmlElement chapterNodeEle = (XmlElement)chapterNode;
                    chapterNodeEle.SetAttribute("Name", newname);
                    //保存更改        
                    xmlDoc.Save(filename);
                    break;
                }
            }
        }
        /// <summary>
        /// 重命名章节
        /// </summary>
        /// <param name="newname"></param>
        private void editcontent(string newname, object file, string bookname)
        {
            // The section is matched by FileName across all volumes of the work.
            string filename = Application.StartupPath + "\\bookcontent\\" + bookname + "\\index.xml";
            XmlDocument xmlDoc;
            xmlDoc = new XmlDocument();
            xmlDoc.Load(filename);
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("Book/Contents");
            foreach (XmlNode chapterNode in xmlNodeList)
            {
                foreach (XmlNode bookNode in chapterNode.ChildNodes)
                {
                    if (bookNode.Attributes["FileName"].Value == file.ToString())
                    {
                        XmlElement chapterNodeEle = (XmlElement)bookNode;
                        chapterNodeEle.SetAttribute("Name", newname);
                        //保存保改        
                        xmlDoc.Save(filename);
                        // Open editors of this section are hidden by their ToolTipText, and a
                        // fresh EditForm is opened with the new name.
                        foreach (IDockContent doc in MainForm.dockPanel.Documents)
                        {
                            if (doc.DockHandler.ToolTipText == file.ToString())
                            {
                                doc.DockHandler.Hide();
                            }
                        }
                        EditForm EditF = new EditForm();
                        EditF.EditFormpram(bookname, newname, file.ToString());
                        EditF.Show(MainForm.dockPanel);
                        // The break ends only the loop over this volume's sections; later volumes
                        // are still scanned.
                        break;
                    }
                }
            }
        }
        /// 新作品按钮
        private void newbook_Click(object sender, EventArgs e)
        {
            //计算book数量
            int s = 0;
            //利用XmlDocument类操作XML文件
            XmlDocument xdd;
            string filename = Application.StartupPath + "\\book\\booklist.xml";
            xdd = new XmlDocument();
            xdd.Load(filename);
            //查询book节点把所有book放在一个XmlNodeList中
            XmlNodeList xnl = xdd.SelectNodes("book");
            //遍历循环把xml转换成Tree
            foreach (XmlNode chapterNode in xnl)//XmlNode
            {
                // Counts every child of the book root, which equals the number of works when the
                // list holds only bookitem elements. Example: with 新作品0 and 新作品1 listed, s is 2
                // and the new work is 新作品2; after 新作品0 is deleted, s is 1, clashes with 新作品1, and
                // the loop below raises it to 2.
                foreach (XmlNode bookNode in chapterNode.ChildNodes)//XmlNode
                {
                    s++;
                }
            }
            // After a delete the count can repeat an existing work's number, so it rises until
            // the name is unused.
            while (xdd.SelectSingleNode("book/bookitem[@key='新作品" + s + "']") != null)
                s++;
            XmlNode xn = xdd.SelectSingleNode("book");
            XmlElement xml = xdd.CreateElement("bookitem");
            xml.SetAttribute("key", "新作品" + s);
            xml.SetAttribute("tag", "book");
            // The new work goes to the end of the list, so it shows last in the tree.
            xn.AppendChild(xml);
            // booklist.xml is saved before the folder is made.
            xdd.Save(filename);
            //建立目录
            {
                filename = null;
                string newfile = Application.StartupPath + "\\bookcontent\\新作品" + s;
                // If a folder with that name already exists, it is used as it is and no index.xml
                // is created.
                if (!Directory.Exists(newfile))
                {
                    Directory.CreateDirectory(newfile);
                    string newfiles = Application.StartupPath + "\\bookcontent\\新作品" + s + "\\index.xml";
                    if (!File.Exists(newfiles))
                    {
                        XmlDocument myDocument = new XmlDocument();
                        // The new index.xml holds only the declaration and an empty Book root,
                        // which newjuan_Click later fills with Contents elements.
                        XmlDeclaration dec = myDocument.CreateXmlDeclaration("1.0", "utf-8", null);
                        myDocument.AppendChild(dec);
                        XmlElement element = myDocument.CreateElement("Book");
                        myDocument.AppendChild(element);
                        myDocument.Save(newfiles);
                    }
                }
            }
            Bind_TreeView();
        }
        /// <summary>
        /// 新章卷按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newjuan_Click(object sender, EventArgs e)
        {
            // Any exception in here, including a null SelectedNode or a missing index.xml, ends in
            // the "no work selected" message.
            try
            {
                if (treeView1.SelectedNode.Text != "")
                {
                    // Only a work node can take a new volume; other kinds of node get a message
                    // instead.
                    if (treeView1.SelectedNode.Tag.ToString() == "book")
                    {
                        //计算Contents数量
                        int s = 0;
                        string bookstr = treeView1.SelectedNode.Text;//所属book
                        string filename = Application.StartupPath + "\\bookcontent\\" + bookstr + "\\index.xml";
                        XmlDocument xdd;
                        xdd = new XmlDocument();
                        xdd.Load(filename);
                        XmlNodeList xnl = xdd.SelectNodes("Book");
                        foreach (XmlNode chapterNode in xnl)
                        {
                            // s counts the Book root's children, that is, the existing volumes.
                            // Example: with 新章卷回0 and 新章卷回1 present, s is 2 and the new volume is
                            // 新章卷回2.
                            foreach (XmlNode bookNode in chapterNode.ChildNodes)
                            {
                                s++;
                            }
                        }
                        // After a delete the count can repeat an existing volume's number, so it
                        // rises until the name is unused.
                        while (xdd.SelectSingleNode("Book/Contents[@Name='新章卷回" + s + "']") != null)
                            s++;
                        XmlNode xn = xdd.SelectSingleNode("Book");
                        XmlElement xml = xdd.CreateElement("Contents");
                        xml.SetAttribute("Name", "新章卷回" + s);
                        // The tag "zj" is what makes the tree treat the new element as a volume.
                        xml.SetAttribute("tag", "zj");
                        xn.AppendChild(xml);
                        xdd.Save(filename);
                        filename = null;
                        //更新菜单
                        Bind_TreeView();
                        // The rebuild restores the work as the selected node through
                        // SelectNodeFullPath, so this expands the work to show its new volume.
                        treeView1.SelectedNode.Expand();
                    }
                    else
                    {
                        MessageBox.Show("选择作品有误！请先选择作品名，之后再点新章卷回按钮!", "错误操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    }
                }
                else
                {
                    MessageBox.Show("选择作品有误！", "错误操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                }
            }
            catch
            {
                MessageBox.Show("没有选择作品！", "错误操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            }
        }
        /// <summary>
        /// 新节按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newjie_Click(object sender, EventArgs e)
        {
            // Declared outside the try so the catch block can reuse the last computed file name to
            // find its window.
            int zjinttag = 0;
            int bookinttag = 0;
            try
            {
                if (treeView1.SelectedNode.Text != "")
                {
                    if (treeView1.SelectedNode.Tag.ToString() == "zj")
                    {
                        //添加新节在章卷回部分的index里
                        string bookstr = treeView1.SelectedNode.Parent.Text;//所属book
                        string filename = Application.StartupPath + "\\bookcontent\\" + bookstr + "\\index.xml";
                        XmlDocument xdd;
                        xdd = new XmlDocument();
                        xdd.Load(filename);
                        XmlNodeList xnl = xdd.SelectNodes("Book/Contents");
                        foreach (XmlNode ChildNode in xnl)
                        {
                            // bookinttag becomes the 1-based position of the selected volume, and
                            // zjinttag the total number of sections in it and in all volumes
                            // before it.
                            bookinttag++;
                            zjinttag = zjinttag + ChildNode.ChildNodes.Count;
                            // int + string concatenates, so the file name is the digits of
                            // bookinttag followed by those of zjinttag. Example: the selected
                            // volume is second, the first has 3 sections and this one 2:
                            // bookinttag is 2, zjinttag is 5, the FileName is "25", the name is
                            // 新节25 and the file is 25.data.
                            if (ChildNode.Attributes["Name"].Value == treeView1.SelectedNode.Text)
                            {
                                // After a delete, or for other counts that join to the same
                                // digits, the number can repeat an existing section's file, so
                                // zjinttag rises until no file has that name.
                                while (File.Exists(Application.StartupPath + "\\bookcontent\\" + bookstr + "\\" + bookinttag + zjinttag.ToString() + ".data"))
                                    zjinttag++;
                                // The Chapter element gets no tag attribute; the tree uses its
                                // FileName as the Tag instead.
                                XmlElement chapterNodeEle = xdd.CreateElement("Chapter");
                                chapterNodeEle.SetAttribute("Name", "新节" + bookinttag + zjinttag);
                                chapterNodeEle.SetAttribute("FileName", bookinttag + zjinttag.ToString());
                                ChildNode.AppendChild(chapterNodeEle);
                                // index.xml is saved before the .data file is created.
                                xdd.Save(filename);
                                //建立新节文本文件
                                string fileName = Application.StartupPath + "\\bookcontent\\" + bookstr + "\\" + bookinttag + zjinttag.ToString() + ".data";
                                // The loop above left the file name unused, so the file is new
                                // and its editor opens.
                                if (!File.Exists(fileName))
                                {
                                    // File.Create returns an open stream; it is closed at once,
                                    // leaving an empty file.
                                    FileStream fs = File.Create(fileName);
                                    fs.Close();
                                    //打开子编辑窗口
                                    EditForm EditF = new EditForm();
                                    // Passes the work name, the section name and the file name.
                                    EditF.EditFormpram(treeView1.SelectedNode.Parent.Text, "新节" + bookinttag + zjinttag, bookinttag + zjinttag.ToString());
                                    EditF.Show(MainForm.dockPanel);
                                    //如果已打开相关窗口则激活窗口
                                    if (FindDocument(bookinttag + zjinttag.ToString()) != null)
                                    {
                                        // If a window with this file name is found, it gets focus.
                                        Form frm = FindDocument(bookinttag + zjinttag.ToString()) as Form;
                                        frm.Focus();
                                    }
                                }
                                filename = null;
                                //更新菜单
                                Bind_TreeView();
                                // The rebuild reselects the volume, which is then expanded to show
                                // the new section.
                                treeView1.SelectedNode.Expand();
                                // Stops at the first volume with the selected name.
                                break;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("选择新章卷回！请先选择新章卷回，之后再点添加[新节]按钮!", "错误操作未选新章卷回", MessageBoxButtons.OK, MessageBoxIcon.Question);
                    }
                }
                else
                {
                    MessageBox.Show("选择新章卷回！", "错误操作选择为空", MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
            }
            catch
            {
                //再次加载菜单防止前面添加成功而显示出错
                Bind_TreeView();
                // Nothing may be selected, for instance when the button is pressed with no node
                // selected.
                if (treeView1.SelectedNode != null)
                    treeView1.SelectedNode.Expand();
                //如果已打开相关窗口则激活窗口
                if (FindDocument(bookinttag + zjinttag.ToString()) != null)
                {
                    // If the failure came before any volume was scanned, both counters are still 0
                    // and the lookup is for "00".
                    Form frm = FindDocument(bookinttag + zjinttag.ToString()) as Form;
                    frm.Focus();
                }
            }
        }
        /// <summary>
        /// 删除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void jiediandel_Click(object sender, EventArgs e)
        {
            // Nothing is deleted while no node is selected.
            if (treeView1.SelectedNode == null)
                return;
            // The kind of node decides which XML entries and files are removed; each branch asks
            // first, and only OK deletes anything.
            switch (treeView1.SelectedNode.Tag.ToString())
            {
                case "top":
                    // The root cannot be deleted.
                    break;
                case "book":
                    DialogResult dr = MessageBox.Show("删除[" + treeView1.SelectedNode.Text + "]的所有内容\n点[确认]删除\n取消操作点[取消]!", "删除操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (dr == DialogResult.OK)
                    {
                        delbook(treeView1.SelectedNode.Text);
                    }
                    break;
                case "zj":
                    DialogResult dr1 = MessageBox.Show("删除[" + treeView1.SelectedNode.Text + "]的所属内容\n点[确认]删除\n取消操作点[取消]!", "删除操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (dr1 == DialogResult.OK)
                    {
                        // A volume is identified by its work, the parent node, and its own name.
                        delzj(treeView1.SelectedNode.Parent.Text, treeView1.SelectedNode.Text);
                    }
                    break;
                default:
                    DialogResult dr2 = MessageBox.Show("删除[" + treeView1.SelectedNode.Text + "]\n点[确认]删除\n取消操作点[取消]!", "删除操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (dr2 == DialogResult.OK)
                    {
                        // A section is passed by work, volume and display name, not by its file
                        // name.
                        deljie(treeView1.SelectedNode.Parent.Parent.Text, treeView1.SelectedNode.Parent.Text, treeView1.SelectedNode.Text);
                    }
                    break;
            }
        }
        /// <summary>
        /// 删除book
        /// </summary>
        /// <param name="bookstr"></param>
        private void delbook(string bookstr)
        {
            string filename = Application.StartupPath + "\\book\\booklist.xml";
            string delfilename = Application.StartupPath + "\\bookcontent\\" + bookstr;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(filename);
            XmlNode xmlNode = xmlDoc.SelectSingleNode("book");
            // ToArray copies the children first, so removing from ChildNodes does not disturb the
            // loop. Every bookitem with this key is removed, and its folder is deleted recursively
            // along with index.xml and all .data files.
            foreach (XmlNode xmlChildNode in xmlNode.ChildNodes.Cast<XmlNode>().ToArray())
            {
                if (xmlChildNode.Attributes["key"].Value == bookstr)
                {
                    xmlNode.RemoveChild(xmlChildNode);
                    if (Directory.Exists(delfilename))
                    {
                        Directory.Delete(delfilename, true);
                    }
                }
            }
            // Open windows whose title equals the work name are hidden.
            if (FinddockPaneltext(bookstr) != null)
            {
                foreach (IDockContent doc in MainForm.dockPanel.Documents)
                {
                    if (doc.DockHandler.Form.Text == bookstr)
                    {
                        doc.DockHandler.Hide();
                    }
                }
            }
            // The list is saved only after the folder is gone; if Directory.Delete throws, this
            // save is not reached and the work stays listed.
            xmlDoc.Save(filename);
            Bind_TreeView();
        }
        /// <summary>
        /// 删除章卷
        /// </summary>
        /// <param name="zjstr"></param>
        private void delzj(string bookstr, string zjstr)
        {
            string filename = Application.StartupPath + "\\bookcontent\\" + bookstr + "\\index.xml";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(filename);
            // Scans the Book root's children directly, so every volume with this Name is removed
            // along with its sections' .data files.
            XmlNodeList xmlNodeList1 = xmlDoc.SelectNodes("Book");
            foreach (XmlNode xmlChildNode in xmlNodeList1)
            {
                foreach (XmlNode xmlChildNode1 in xmlChildNode.ChildNodes.Cast<XmlNode>().ToArray())
                {
                    if (xmlChildNode1.Attributes["Name"].Value == zjstr)
                    {
                        if (xmlChildNode1.ChildNodes.Count > 0)
                        {
                            foreach (XmlNode xmlChildNode2 in xmlChildNode1.ChildNodes)
                            {
                                // Each section's file is <work folder>\<FileName>.data.
                                string delstr = Application.StartupPath + "\\bookcontent\\" + bookstr + "\\" + xmlChildNode2.Attributes["FileName"].Value + ".data";
                                if (File.Exists(delstr))
                                {
                                    File.Delete(delstr);
                                    // Editors for a section are hidden only when its file existed
                                    // and was deleted.
                                    foreach (IDockContent doc in MainForm.dockPanel.Documents)
                                    {
                                        if (doc.DockHandler.ToolTipText == xmlChildNode2.Attributes["FileName"].Value)
                                        {
                                            doc.DockHandler.Hide();
                                        }
                                    }
                                }
                            }
                        }
                        xmlChildNode.RemoveChild(xmlChildNode1);
                    }
                }
            }
            xmlDoc.Save(filename);
            Bind_TreeView();
        }
        /// <summary>
        /// 删除章节
        /// </summary>
        /// <param name="jiestr"></param>
        private void deljie(string bookstr, string zjstr, string jiestr)
        {
            string filename = Application.StartupPath + "\\bookcontent\\" + bookstr + "\\index.xml";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(filename);
            XmlNodeList xmlNodeList1 = xmlDoc.SelectNodes("Book/Contents");
            foreach (XmlNode xmlChildNode in xmlNodeList1)
            {
                foreach (XmlNode xmlChildNode1 in xmlChildNode.ChildNodes.Cast<XmlNode>().ToArray())
                {
                    // Sections are matched by display Name in the selected volume, so every section
                    // there sharing that name is affected, and none in other volumes.
                    if (xmlChildNode.Attributes["Name"].Value == zjstr && xmlChildNode1.Attributes["Name"].Value == jiestr)
                    {
                        string delstr = Application.StartupPath + "\\bookcontent\\" + bookstr + "\\" + xmlChildNode1.Attributes["FileName"].Value + ".data";
                        //尝试直接删除文件快速然后删除xml节点
                        if (File.Exists(delstr))
                        {
                            //尝试直接删除
                            try
                            {
                                // Errors from deleting the file are ignored, and the XML entry is
                                // still removed below.
                                File.Delete(delstr);
                            }
                            catch
                            {
                            }
                            //关闭相关窗口
                            try
                            {
                                // The section's editors are found by a ToolTipText equal to its
                                // FileName.
                                foreach (IDockContent doc in MainForm.dockPanel.Documents)
                                {
                                    if (doc.DockHandler.ToolTipText == xmlChildNode1.Attributes["FileName"].Value)
                                    {
                                        doc.DockHandler.Hide();
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        xmlChildNode.RemoveChild(xmlChildNode1);
                    }
                }
            }
            // Saved once, after all matching sections are removed.
            xmlDoc.Save(filename);
            Bind_TreeView();
        }

        private void treeView1_DoubleClick(object sender, EventArgs e)
        {
            // A double-click with nothing selected does nothing.
            if (treeView1.SelectedNode == null)
                return;
            switch (treeView1.SelectedNode.Tag.ToString())
            {
                // Only section nodes open an editor; the root, works and volumes are ignored.
                case "top":
                    break;
                case "book":
                    break;
                case "zj":
                    break;
                default:
                    //加条件判断当窗口开启时激活窗口而不重复开启
                    if (FindDocument(treeView1.SelectedNode.Tag.ToString()) == null)
                    {
                        // Opens the section's editor with the work (the grandparent), the section
                        // name and the file name; an editor already open for that file name is
                        // focused instead of opening a second one.
                        EditForm frm = new EditForm();
                        frm.EditFormpram(treeView1.SelectedNode.Parent.Parent.Text, treeView1.SelectedNode.Text, treeView1.SelectedNode.Tag.ToString());
                        frm.Show(MainForm.dockPanel);
                    }
                    else
                    {
                        Form frm = FindDocument(treeView1.SelectedNode.Tag.ToString()) as Form;
                        frm.Focus();
                    }
                    break;
            }
        }

        #region 主窗体用到的子方法
        /// <summary>
        /// 查找已打开窗口
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private IDockContent FindDocument(string text)
        {
            // Returns the first document in MainForm.dockPanel whose ToolTipText equals text, or
            // null; used here to find a section editor by its file name.
            foreach (IDockContent doc in MainForm.dockPanel.Documents)
            {
                if (doc.DockHandler.ToolTipText == text)
                    return doc;
            }

            return null;
        }
        /// <summary>
        /// 查找已打开窗口用于修改关闭文件
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private IDockContent FinddockPaneltext(string text)
        {
            // The same search, but on the form's Text, the window title; used here with work
            // names.
            foreach (IDockContent doc in MainForm.dockPanel.Documents)
            {
                if (doc.DockHandler.Form.Text == text)
                    return doc;
            }
            return null;
        }
        #endregion
    }
}
