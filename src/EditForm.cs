/*
 * Opens one text file as a dockable document and saves the whole text back on every edit.
 * EditFormpram must be called once, after construction: it sets the window's three labels, builds
 * the path from folder, book and file, and loads the file if it exists. It hooks TextChanged only
 * after that load, so filling the box does not write the file straight back. A subclass must set
 * folder in its constructor, because EditFormpram reads folder when it builds the path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace xiaoshuoHelp
{
    /// <summary>
    /// 节编辑窗口，作为文档停靠在主窗体中间。Text 是作品名（删除、改名作品时按它隐藏窗口），
    /// TabText 是节名，ToolTipText 是 FileName（FindDocument 按它查找）。
    /// </summary>
    public class EditForm : DockContent
    {
        private System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// 文件所在目录，JqAddForm 为 otheritem
        /// </summary>
        protected string folder = "bookcontent";
        /// <summary>
        /// Full path of the data file; it stays null until EditFormpram sets it.
        /// </summary>
        private string fileName;

        public EditForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // EditForm
            // 
            this.ClientSize = new System.Drawing.Size(600, 500);
            this.Controls.Add(this.textBox1);
            this.Name = "EditForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 打开 folder\作品\FileName.data
        /// </summary>
        /// <param name="book">作品名</param>
        /// <param name="title">节名</param>
        /// <param name="file">FileName</param>
        public void EditFormpram(string book, string title, string file)
        {
            this.Text = book;
            this.TabText = title;
            this.ToolTipText = file;
            // Example: folder bookcontent, book 新作品0 and file 10 give
            // StartupPath\bookcontent\新作品0\10.data.
            fileName = Application.StartupPath + "\\" + folder + "\\" + book + "\\" + file + ".data";
            // A missing file leaves the box empty, and the first edit creates the file.
            if (File.Exists(fileName))
                textBox1.Text = File.ReadAllText(fileName);
            // 光标放在开头：Mono 否则在获得焦点时全选，第一次按键就会替换全文
            textBox1.Select(0, 0);
            // 每次修改立即写入文件，被隐藏的窗口不会再写
            textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke replaces the whole file with the current text; WriteAllText throws if
            // the book's folder no longer exists.
            File.WriteAllText(fileName, textBox1.Text);
        }
    }
}
