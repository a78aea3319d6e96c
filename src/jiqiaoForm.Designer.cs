namespace xiaoshuoHelp
{
    partial class jiqiaoForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(jiqiaoForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.newbook = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newjuan = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.newjie = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.jiediandel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.loadf5 = new System.Windows.Forms.ToolStripButton();
            this.treeViewjq = new System.Windows.Forms.TreeView();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newbook,
            this.toolStripSeparator1,
            this.newjuan,
            this.toolStripSeparator3,
            this.newjie,
            this.toolStripSeparator4,
            this.jiediandel,
            this.toolStripSeparator2,
            this.loadf5});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(266, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // newbook
            // 
            this.newbook.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newbook.Image = ((System.Drawing.Image)(resources.GetObject("newbook.Image")));
            this.newbook.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newbook.Name = "newbook";
            this.newbook.Size = new System.Drawing.Size(45, 22);
            this.newbook.Text = "新大项";
            this.newbook.Click += new System.EventHandler(this.newbook_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // newjuan
            // 
            this.newjuan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newjuan.Image = ((System.Drawing.Image)(resources.GetObject("newjuan.Image")));
            this.newjuan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newjuan.Name = "newjuan";
            this.newjuan.Size = new System.Drawing.Size(45, 22);
            this.newjuan.Text = "新小项";
            this.newjuan.Click += new System.EventHandler(this.newjuan_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // newjie
            // 
            this.newjie.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newjie.Image = ((System.Drawing.Image)(resources.GetObject("newjie.Image")));
            this.newjie.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newjie.Name = "newjie";
            this.newjie.Size = new System.Drawing.Size(45, 22);
            this.newjie.Text = "新项名";
            this.newjie.Click += new System.EventHandler(this.newjie_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // jiediandel
            // 
            this.jiediandel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.jiediandel.Image = ((System.Drawing.Image)(resources.GetObject("jiediandel.Image")));
            this.jiediandel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.jiediandel.Name = "jiediandel";
            this.jiediandel.Size = new System.Drawing.Size(51, 22);
            this.jiediandel.Text = " 删 除 ";
            this.jiediandel.Click += new System.EventHandler(this.jiediandel_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // loadf5
            // 
            this.loadf5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.loadf5.Image = ((System.Drawing.Image)(resources.GetObject("loadf5.Image")));
            this.loadf5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.loadf5.Name = "loadf5";
            this.loadf5.Size = new System.Drawing.Size(39, 22);
            this.loadf5.Text = "刷 新";
            this.loadf5.Click += new System.EventHandler(this.loadf5_Click);
            // 
            // treeViewjq
            // 
            this.treeViewjq.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewjq.LabelEdit = true;
            this.treeViewjq.Location = new System.Drawing.Point(0, 25);
            this.treeViewjq.Name = "treeViewjq";
            this.treeViewjq.Size = new System.Drawing.Size(266, 657);
            this.treeViewjq.TabIndex = 2;
            this.treeViewjq.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewjq_AfterLabelEdit);
            this.treeViewjq.DoubleClick += new System.EventHandler(this.treeViewjq_DoubleClick);
            this.treeViewjq.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewjq_MouseDown);
            // 
            // jiqiaoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(266, 682);
            this.Controls.Add(this.treeViewjq);
            this.Controls.Add(this.toolStrip1);
            this.Name = "jiqiaoForm";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRight;
            this.ShowInTaskbar = false;
            this.TabText = "写作技巧";
            this.Text = "写作技巧";
            this.ToolTipText = "写作技巧";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.jiqiaoForm_FormClosing);
            this.Load += new System.EventHandler(this.jiqiaoForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton newbook;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton loadf5;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton jiediandel;
		private System.Windows.Forms.TreeView treeViewjq;
		private System.Windows.Forms.ToolStripButton newjuan;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton newjie;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    }
}
