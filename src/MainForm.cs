/*
 * Builds the main window around one static DockPanel and opens the two side panels on load and
 * from Ctrl+1 and Ctrl+2. Each menu handler shows its panel only while that panel's static sign
 * flag is false, and sets the flag right after Show, so each panel has at most one instance.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace xiaoshuoHelp
{
    /// <summary>
    /// 主窗体：大纲停靠在左，写作技巧停靠在右，编辑窗口作为文档在中间打开。
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// 两个面板都从这里打开和查找编辑窗口
        /// </summary>
        public static DockPanel dockPanel;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem dagangMenuItem;
        private ToolStripMenuItem jiqiaoMenuItem;

        public MainForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            dockPanel = new DockPanel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.dagangMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jiqiaoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dockPanel
            // 
            dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            dockPanel.Name = "dockPanel";
            dockPanel.Theme = new DockTheme();
            // 
            // dagangMenuItem
            // 
            this.dagangMenuItem.Name = "dagangMenuItem";
            this.dagangMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D1;
            this.dagangMenuItem.Text = "大纲";
            this.dagangMenuItem.Click += new System.EventHandler(this.dagangMenuItem_Click);
            // 
            // jiqiaoMenuItem
            // 
            this.jiqiaoMenuItem.Name = "jiqiaoMenuItem";
            this.jiqiaoMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D2;
            this.jiqiaoMenuItem.Text = "写作技巧";
            this.jiqiaoMenuItem.Click += new System.EventHandler(this.jiqiaoMenuItem_Click);
            // 
            // menuStrip1（Mono 只在加入菜单时登记快捷键，所以先设快捷键）
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dagangMenuItem,
            this.jiqiaoMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1200, 760);
            this.Controls.Add(dockPanel);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "小说助手";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Load reuses the menu handlers, so a panel that is already open is not opened a
            // second time.
            dagangMenuItem_Click(sender, e);
            jiqiaoMenuItem_Click(sender, e);
        }

        /// <summary>
        /// 面板关闭时 sign 变回 false，只有此时才再打开，不会重复
        /// </summary>
        private void dagangMenuItem_Click(object sender, EventArgs e)
        {
            if (!LeftForm.sign)
            {
                new LeftForm().Show(dockPanel);
                LeftForm.sign = true;
            }
        }

        private void jiqiaoMenuItem_Click(object sender, EventArgs e)
        {
            if (!jiqiaoForm.sign)
            {
                new jiqiaoForm().Show(dockPanel);
                jiqiaoForm.sign = true;
            }
        }
    }
}
