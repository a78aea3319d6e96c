/*
 * Shows a docked side panel with a three-level tree of writing items, kept as XML and .data files
 * under the application folder, and lets the user add, rename, delete and open them. The root "杂项"
 * lists groups read from book\otherlist.xml. Each group's folder under otheritem holds an
 * index.xml whose Contents elements become sub-items; their child elements become entries, and
 * each entry's FileName names a .data file. Every add and delete loads the XML, changes it, saves
 * it and then calls Bind_TreeView, which records expanded and selected paths before clearing the
 * tree and restores them afterwards. Each node's Tag ("top", "book", "zj" or a file key) chooses
 * the branch that the edit, delete and double-click handlers take, and entry editors in
 * MainForm.dockPanel are found by comparing their ToolTipText with the file key.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;

namespace xiaoshuoHelp
{
	public partial class jiqiaoForm : WeifenLuo.WinFormsUI.Docking.DockContent
	{
		/// <summary>
		/// Reset to false in FormClosing; nothing in this class sets it to true.
		/// </summary>
		public static bool sign = false;
		/// <summary>
		/// Keys are FullPath strings of expanded nodes, such as "杂项\新杂项0", each with the value
		/// true; collapsed nodes are removed, so only expanded paths stay. Because it is static, it
		/// is shared by every instance of the panel and survives each rebuild.
		/// </summary>
		public static Hashtable NodesStatus = new Hashtable();
        
		/// <summary>
		/// Set during GetTreeNodesStatus when a selected node is met; if nothing is selected, it
		/// keeps its earlier value.
		/// </summary>
		string SelectNodeFullPath = string.Empty; //选中节点的路径
		public jiqiaoForm()
		{
			InitializeComponent();
		}
		void jiqiaoForm_Load(object sender, EventArgs e)
		{			
			// The tree is empty until the form loads, so the first build happens here.
			Bind_TreeView();
		}
		#region  绑定并创建其它类
		/// <summary>
		/// Rebuilds the whole tree from disk. The state must be read before Clear, because
		/// afterwards there are no nodes left to read it from.
		/// </summary>
		private void Bind_TreeView()
		{
			// Keeps the selected node highlighted while the tree lacks focus, for example after a
			// toolbar click or while a message box is open.
			treeViewjq.HideSelection = false;

            GetTreeNodesStatus(treeViewjq.Nodes); //读取treeView所有节点的展开折叠状态
            treeViewjq.Nodes.Clear(); //清空
			
			TreeNode treeNode = new TreeNode();
			treeNode.Text="杂项";
			// The "top" tag makes the edit, delete and double-click handlers skip the root.
			treeNode.Tag="top";
			treeViewjq.Nodes.Add(treeNode); 
			CreateChildNodes(treeNode);
			// Runs after every child is built, because only nodes that exist can be expanded or
			// selected by path.
			SetTreeNodesStatus(treeViewjq.Nodes); //设置节点的展开折叠状态		

		}
		/// <summary>
		/// Each book/bookitem element gives a group node whose text comes from key and whose Tag
		/// comes from tag; newbook writes "book". Nothing here catches errors, so a missing list
		/// file or an item without key or tag throws out of the caller.
		/// </summary>
		public void CreateChildNodes(TreeNode treenode)
        {
			string listpath = Application.StartupPath + "\\book\\otherlist.xml";
			XmlDocument doc = new XmlDocument();
			// With no resolver, loading does not fetch external resources such as DTDs; every load
			// in this class sets this.
			doc.XmlResolver = null;
			doc.Load(listpath);					

			foreach(XmlNode node1 in doc.SelectNodes("book/bookitem"))
			{
				
				TreeNode treeNode = new TreeNode();
				treeNode.Text= node1.Attributes["key"].Value;
				treeNode.Tag=node1.Attributes["tag"].Value;
				treenode.Nodes.Add(treeNode);	
				// The group's children are read from a folder named by the key text, so the key
				// and the folder name must match.
				CreateBookChildNodes( treeNode);
				
			}
					
			// The root is expanded whatever its saved state was.
			treenode.Expand() ; //展开	
		
        }
		/// <summary>
		/// Reads otheritem\&lt;name&gt;\index.xml. Each Contents element becomes a sub-item whose
		/// Tag is its tag attribute, and each child element becomes an entry whose Tag is its
		/// FileName. Errors are swallowed: a missing folder or index leaves the group empty. A
		/// sub-item is added only after all its entries are read, so a bad entry drops that
		/// sub-item and all later ones, while earlier ones stay.
		/// </summary>
		public void CreateBookChildNodes(TreeNode treenode)
		{
			try{
				string pathname=  Application.StartupPath + "\\otheritem\\" + treenode.Text + "\\index.xml";
				XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.Load(pathname);
					foreach(XmlNode node1 in doc.SelectNodes("Book/Contents"))
					{						
						TreeNode treeNode1 = new TreeNode();
						treeNode1.Text= node1.Attributes["Name"].Value; //章卷
						treeNode1.Tag=node1.Attributes["tag"].Value;	
						foreach (XmlNode node2 in node1.ChildNodes)
						 {
							TreeNode treeNode2 = new TreeNode();
							treeNode2.Text = node2.Attributes["Name"].Value; //节名
							treeNode2.Tag = node2.Attributes["FileName"].Value;
							treeNode1.Nodes.Add(treeNode2);			
						 }
						treenode.Nodes.Add(treeNode1);
					}
					pathname=null;
				}catch{}			  
		}
		public TreeNode GetMouseNode(TreeView tv, Control currentForm)
        {
            // tv.Location is relative to the form's client area, so this gives the screen position
            // of the tree's top-left corner. Example: with the client origin at screen (100,200)
            // and the tree at (0,25), p is (100,225); a mouse at (150,260) gives b = (50,35).
            Point p = currentForm.PointToScreen(tv.Location); //求的p不包含标题栏的坐标
            Point b = new Point(MousePosition.X - p.X, MousePosition.Y - p.Y); //Position读取鼠标相对于屏幕的坐标，减去窗口大小为p
            return tv.GetNodeAt(b);
        }
		/// <summary>
		/// A right click does not change TreeView.SelectedNode by itself, so the node under the
		/// pointer is selected here and toolbar actions then apply to it.
		/// </summary>
		void treeViewjq_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
		    {
		        TreeNode node = GetMouseNode(treeViewjq, this);		       
		        if (node != null)
		        {                   
		            treeViewjq.SelectedNode = node;                   
		        }
		    }
		}
		public void loadf5_Click(object sender, EventArgs e)
		{
			// Rereads everything from disk, so changes made outside the panel appear.
			Bind_TreeView();	
		}
		#endregion
		#region  设置并读取节点数组树的状态
		/// <summary>
		/// Walks depth-first through every node, including children of collapsed nodes, so a child
		/// can stay marked expanded while its parent is closed.
		/// </summary>
		private  void GetTreeNodesStatus(TreeNodeCollection nodes)
        {          
            foreach (TreeNode n in nodes)
            {
                if (n.IsExpanded) //节点是否已展开
                {                    
                    // A node collapsed since the last rebuild loses its key in the else branch.
                    NodesStatus[n.FullPath] = true; 
                }
                else
                {                    
                    NodesStatus.Remove(n.FullPath); 
                }              
                if (n.IsSelected) //节点是否已选定
                {                   
                    SelectNodeFullPath = n.FullPath; 
                }                 
                GetTreeNodesStatus(n.Nodes);
            }
        }		
        /// <summary>
        /// Matches nodes by FullPath text, not by position. Siblings with the same text share one
        /// path and both take that status; if several nodes match SelectNodeFullPath, the last one
        /// walked is selected.
        /// </summary>
        private void SetTreeNodesStatus(TreeNodeCollection nodes)
        {            
      
            foreach (TreeNode n in nodes)
            {
                // A Hashtable indexer returns null for a missing key rather than throwing.
                if (NodesStatus[n.FullPath] != null) 
                {
                    n.Expand(); //展开节点
                }
               
                if (n.FullPath == SelectNodeFullPath) //节点是否已选定
                {                    
                    treeViewjq.SelectedNode = n; //选中节点
                }
                SetTreeNodesStatus(n.Nodes);
            }
        }
		#endregion
		#region  面板关闭事件，变更sign值，防止快捷键产生重复窗口
        void jiqiaoForm_FormClosing(object sender, FormClosingEventArgs e)
        {	
			jiqiaoForm.sign = false;
	
		}
		#endregion
			
		#region  编辑事件
		/// <summary>
		/// e.Label is null when the edit is cancelled, and e.Node.Text still holds the old text
		/// during this event, so both checks skip edits that change nothing.
		/// </summary>
		void treeViewjq_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
		
		    if (treeViewjq.SelectedNode.Tag.ToString() != null && treeViewjq.SelectedNode.Tag.ToString() != "")
		    {
		    	string tag = treeViewjq.SelectedNode.Tag.ToString();
                switch (tag)
		        {
					// The root's text is fixed in Bind_TreeView, so a rename is not saved and the
					// next rebuild restores it.
					case "top": //根节点
						break;
		            case "book": //项名
						if(e.Label != null && e.Label != e.Node.Text)
						{
							// A rename that is cancelled or fails keeps the old label, which
							// still names the group's folder.
							e.CancelEdit = !editbook(e.Label,e.Node.Text);
						}         
						break;
		            case "zj": //新章
						if(e.Label != null && e.Label != e.Node.Text)
						{
							string bookname = treeViewjq.SelectedNode.Parent.Text;
							editzj(e.Label,e.Node.Text,bookname);
						}                    
						break;
		            // Entries are matched by their FileName tag, not by name, so two entries with
		            // the same name are kept apart; the group is the grandparent.
		            default:
						if(e.Label != null && e.Label != e.Node.Text)
						{
							string bookname = treeViewjq.SelectedNode.Parent.Parent.Text;
							editcontent(e.Label,e.Node.Tag,bookname);
						}
		                break;
		        } 
		     }
		}	
		/// <summary>
		/// Returns true only when OK was chosen and the folder move did not throw.
		/// </summary>
		private bool editbook(string newname,string oldname)
		{
			// OK renames. Cancel does nothing, leaving the user to close open windows first, and
			// returns false so that the tree keeps the old label.
			DialogResult res = MessageBox.Show("修改前请先关闭已打开的窗口\n点[确认]修改\n点[取消]关闭已打开的窗口!",
			                                   "修改作品操作",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning );
	        if (res == DialogResult.OK)
	        { 
				
				string listpath = Application.StartupPath + "\\book\\otherlist.xml";
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
                doc.Load(listpath);		
				
				foreach(XmlNode node1 in doc.SelectNodes("book/bookitem"))
				{
					// Only the first bookitem with the old key is renamed; the break below ends
					// the search.
					if(node1.Attributes["key"].Value == oldname)
					{				
						XmlElement element1 =(XmlElement)node1;
						element1.SetAttribute("key",newname);	
						// The folder is moved before the list is saved. If Move throws, for
						// example because the target name exists, both keep the old name.
						string newpath=Application.StartupPath + "\\otheritem\\"+newname;
						string oldpath=Application.StartupPath + "\\otheritem\\"+oldname;
						try
						{
							System.IO.Directory.Move(oldpath,newpath);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message, "错误操作", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						doc.Save(listpath);  					
						// Open documents whose window title equals the old group name are hidden.
						if(FinddockPaneltext(oldname)!= null)
							{
							  foreach (IDockContent content1 in MainForm.dockPanel.Documents)
							  {
								  if(content1.DockHandler.Form.Text==oldname)
								  {
									  content1.DockHandler.Hide();
								  }
							  }
							}
						
						break;
					}
				}	
				listpath=null;
	       }			
			return res == DialogResult.OK;
		}		
		/// <summary>
		/// Renames the first Contents element with the old name and saves only when one matches.
		/// Entry .data files are keyed by FileName, so they are untouched.
		/// </summary>
		private void editzj(string newname,string oldname,string bookname)
		{
				string listpath = Application.StartupPath + "\\otheritem\\"+bookname+"\\"+"index.xml";
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
                doc.Load(listpath);	
				foreach(XmlNode node1 in doc.SelectNodes("Book/Contents"))
					{					
						if(node1.Attributes["Name"].Value == oldname)
						{
							XmlElement element1 =(XmlElement)node1;
							element1.SetAttribute("Name",newname);
							doc.Save(listpath);  	
							break;
						}
					}
				listpath=null;				
					
		}
		/// <summary>
		/// Finds the entry by FileName, renames it and saves. Any editor open for that key is
		/// hidden and a new JqAddForm is shown with the new name. The break leaves only the inner
		/// loop, so later sub-items are still scanned.
		/// </summary>
		private void editcontent(string newname,object file,string bookname)
		{
				string listpath = Application.StartupPath + "\\otheritem\\"+bookname+"\\"+"index.xml";
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
                doc.Load(listpath);						
				foreach(XmlNode node1 in doc.SelectNodes("Book/Contents"))
				{
											
					foreach (XmlNode node2 in node1.ChildNodes)
					{
							if(node2.Attributes["FileName"].Value==file.ToString() )
							{
								XmlElement element =(XmlElement)node2;
								element.SetAttribute("Name",newname);						
								doc.Save(listpath);
								
								foreach (IDockContent content1 in MainForm.dockPanel.Documents)
                                    {					
												if(content1.DockHandler.ToolTipText==file.ToString() )
												{
													     content1.DockHandler.Hide();
												}												
                                    }	
								JqAddForm jqf = new JqAddForm();						
								jqf.JqAddFormpram(bookname,newname,file.ToString());						
								jqf.Show(MainForm.dockPanel);			
								break;
							}
					}
				}
				listpath=null;
		}
		#endregion
		#region  增加项名
		public void newbook_Click(object sender, EventArgs e)
		{
			// Example: with three bookitem children, count is 3, so the name is "新杂项3"; if that
			// name exists, it becomes "新杂项4".
			int count=0;
			string listpath = Application.StartupPath + "\\book\\otherlist.xml";
			XmlDocument doc=new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(listpath);					

			// count is the number of existing items, so the first new group is "新杂项0". After a
			// delete, count can repeat an existing name, so it rises below until the name is
			// unused.
			foreach(XmlNode node1 in doc.SelectNodes("book"))
			{
				
				foreach (XmlNode node2 in node1.ChildNodes)
					{
						count++;
					}
			}
			// count is an integer, so the built XPath literal never holds a quote.
			while (doc.SelectSingleNode("book/bookitem[@key='新杂项"+count+"']") != null)
				count++;
			//添加书名
			XmlNode book=doc.SelectSingleNode("book");
			XmlElement item = doc.CreateElement("bookitem");
			item.SetAttribute("key", "新杂项"+count);
			item.SetAttribute("tag", "book");
			book.AppendChild(item);
			doc.Save(listpath);
			listpath=null;
			
			//创建新书文件夹
			string bookpath =  Application.StartupPath + "\\otheritem\\" + "新杂项"+count;
					// If the folder already exists, its contents and any index.xml are kept, and
					// the new group lists them.
					if (!Directory.Exists(bookpath))
					{
						Directory.CreateDirectory(bookpath);
						string indexpath =  Application.StartupPath + "\\otheritem\\" + "新杂项"+count +"\\index.xml";
						//创建新书索引
						if (!File.Exists(indexpath))
						{
							// The new index has only a declaration and an empty Book root, so the
							// group shows no children until a sub-item is added.
							XmlDocument doc1 = new XmlDocument();
							XmlDeclaration xmldecl;
							xmldecl=doc1.CreateXmlDeclaration("1.0","utf-8",null);
							doc1.AppendChild(xmldecl);
							XmlElement root=doc1.CreateElement("Book");
							doc1.AppendChild(root);
							doc1.Save(indexpath);
						}
					}
					Bind_TreeView();	
		}

		#endregion
		#region  增加章卷
		/// <summary>
		/// Works only when a group node (Tag "book") is selected. Any exception, including a null
		/// SelectedNode or a missing index, ends in the catch and its "no work selected" message.
		/// </summary>
		void newjuan_Click(object sender, EventArgs e)
		{
			try{
			if (treeViewjq.SelectedNode.Text != "") //添加前先要求选择节点不为空
			{
				if(treeViewjq.SelectedNode.Tag.ToString()=="book")
				{
					int count=0;
					string bookname=treeViewjq.SelectedNode.Text;
					string listpath =  Application.StartupPath + "\\otheritem\\" + bookname +"\\"+"index.xml";
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.Load(listpath);	
					// Example: a Book with two Contents gives count 2 and the name "新小项2".
					foreach(XmlNode node1 in doc.SelectNodes("Book"))
					{						
						foreach (XmlNode node2 in node1.ChildNodes)
						{
							count++;
						}
					}
					//添加索引
					XmlNode book=doc.SelectSingleNode("Book");
					XmlElement item = doc.CreateElement("Contents");			
					// count includes every child node of Book, so names keep rising with the
					// number of sections; after a delete it rises until the name is unused.
					while (doc.SelectSingleNode("Book/Contents[@Name='新小项"+count+"']") != null)
						count++;
					item.SetAttribute("Name", "新小项"+count);//count 章节号
					item.SetAttribute("tag", "zj");
					book.AppendChild(item);
					doc.Save(listpath);
					listpath=null;
					
					Bind_TreeView();
					// The rebuild restores the selected group by its path, so this opens it and
					// shows the new sub-item.
					treeViewjq.SelectedNode.Expand() ; //展开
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
		#endregion

		#region  增加项名
        private void newjie_Click(object sender, EventArgs e)
		{
			// i becomes the 1-based position of the selected sub-item; row is the running total of
			// entries in it and all earlier sub-items.
			int row=0,i=0;
			try{
				if (treeViewjq.SelectedNode.Text != "") //添加前先要求选择节点不为空
				{
					if(treeViewjq.SelectedNode.Tag.ToString()=="zj")
					{					
						string bookname=treeViewjq.SelectedNode.Parent.Text;
						string listpath =  Application.StartupPath + "\\otheritem\\"+bookname +"\\"+"index.xml";
						XmlDocument doc = new XmlDocument();
						doc.XmlResolver = null;
						doc.Load(listpath);	
						foreach(XmlNode node1 in doc.SelectNodes("Book/Contents"))
						{
							i++;
							// Example: if the first sub-item holds 2 entries and the second holds
							// 3, selecting the second gives i=2 and row=5. i + row.ToString()
							// joins strings, giving "25", the name "新项名25" and the file 25.data.
							row+=node1.ChildNodes.Count;
							if(node1.Attributes["Name"].Value == treeViewjq.SelectedNode.Text)
							{
								//添加索引
								XmlElement item = doc.CreateElement("Chapter");
								while (File.Exists(Application.StartupPath + "\\otheritem\\"+bookname+"\\"+i +row.ToString()+".data"))
									row++;
								item.SetAttribute("Name", "新项名"+i +row);//count 章节号
								// The same joined digits become the file key. After a delete, or
								// when different (i, row) pairs join to the same text, e.g. 1 and
								// 12 versus 11 and 2, the key can repeat an existing file, so row
								// rose above until no file has that key.
								item.SetAttribute("FileName", i +row.ToString());//filename
								node1.AppendChild(item);
								doc.Save(listpath);				
								
								//建新相应文件	
								string datapath =  Application.StartupPath + "\\otheritem\\"+bookname+"\\"+i +row.ToString()+".data";
								// After the while loop, the file is absent unless it was created
								// in between; only then is an editor opened for it.
								if (!File.Exists(datapath))
								{
									FileStream fs=File.Create(datapath);	
									fs.Close();
									
									JqAddForm jq = new JqAddForm();
								     jq.JqAddFormpram(treeViewjq.SelectedNode.Parent.Text, "新项名"+i +row, i +row.ToString());
									 jq.Show(MainForm.dockPanel);
									 // Brings the new editor forward by looking it up through its
									 // file key.
									 if (FindDocument(i +row.ToString())!=null)
										{
											System.Windows.Forms.Form form = FindDocument(i +row.ToString()) as Form;
											form.Focus();
										}
								}
								break;
							}						
						}					
						listpath=null;								
						Bind_TreeView();
						// The selected sub-item is restored by path during the rebuild, so
						// expanding it shows the new entry.
						treeViewjq.SelectedNode.Expand() ; //展开
					}
					else
					{
						MessageBox.Show("选择新章卷回！请先选择新章卷回，之后再点添加[新节]按钮!", "错误操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
					}				
					
				}
				else
				{
					MessageBox.Show("选择新章卷回！", "错误操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				}				
				
		
			}
			catch{
				// Rebuilds and focuses any editor whose key matches i and row as they were when
				// the exception happened; if it was thrown before the loop, that key is "00".
				Bind_TreeView();
				// Nothing may be selected, for instance when the button is pressed with no
				// node selected.
				if (treeViewjq.SelectedNode != null)
					treeViewjq.SelectedNode.Expand() ; //展开
				if (FindDocument( i +row.ToString())!=null)
					{
						System.Windows.Forms.Form form = FindDocument(i +row.ToString()) as Form;
						form.Focus();
					}
			}
		}

		#endregion
		
		#region  删除节点
		/// <summary>
		/// The tag chooses what is removed; each kind needs confirmation with OK, and the root
		/// cannot be deleted.
		/// </summary>
		private void jiediandel_Click(object sender, EventArgs e)
		{
			if (treeViewjq.SelectedNode == null)
				return;
			DialogResult res;
			string tag = treeViewjq.SelectedNode.Tag.ToString();
                switch (tag)
		         {
				   case "top": //根节点
						return;
		            case "book": //项名
				        res = MessageBox.Show("删除[" + treeViewjq.SelectedNode.Text + "]" + "的所有内容" + "\n点[确认]删除\n取消操作点[取消]!", "删除操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				       if (res == DialogResult.OK) //
				         { 
				           delbook(treeViewjq.SelectedNode.Text);               
			   	         }                                                                  
						 break;
		            case "zj": //新章
				        res = MessageBox.Show("删除[" + treeViewjq.SelectedNode.Text + "]" + "的所属内容" + "\n点[确认]删除\n取消操作点[取消]!", "删除操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				        if (res == DialogResult.OK) //
				        { 
				          delzj(treeViewjq.SelectedNode.Parent.Text,treeViewjq.SelectedNode.Text);               
			   	        }   
						break;
		            default:
						res = MessageBox.Show("删除[" + treeViewjq.SelectedNode.Text + "]" + "\n点[确认]删除\n取消操作点[取消]!", "删除操作", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				        if (res == DialogResult.OK) //
				        { 
				           deljie(treeViewjq.SelectedNode.Parent.Parent.Text,treeViewjq.SelectedNode.Parent.Text,treeViewjq.SelectedNode.Text);               
			   	        }
		                break;
		          }                     
		
		}
		/// <summary>
		/// Removes every bookitem with that key and deletes the group's folder with all its files,
		/// hides documents titled with the group name, then saves the list and rebuilds. If the
		/// folder delete throws, the list is not saved.
		/// </summary>
		private void delbook(string bookstr)
		{
			string listpath = Application.StartupPath + "\\book\\otherlist.xml";	
			string bookpath =  Application.StartupPath + "\\otheritem\\" + bookstr ;	
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(listpath);
			XmlNode book = doc.SelectSingleNode("book");
			// The loop walks a copy of ChildNodes, so removing a child does not end it early and
			// every duplicate key is removed.
			foreach (XmlNode cNode0 in book.ChildNodes.Cast<XmlNode>().ToArray())
			{
				if (cNode0.Attributes["key"].Value == bookstr)
				{
					book.RemoveChild(cNode0);
					if (Directory.Exists(bookpath))
						{
						// The true argument deletes the folder recursively, including index.xml
						// and every .data file.
						Directory.Delete(bookpath, true);
						}
				}
			}
				if(FinddockPaneltext(bookstr)!= null)
				{
					foreach (IDockContent content1 in MainForm.dockPanel.Documents)
                     {					
							if(content1.DockHandler.Form.Text==bookstr)
							{
								content1.DockHandler.Hide();
							}									
                        }	
				}				
			doc.Save(listpath);
			Bind_TreeView();	
		}
		/// <summary>
		/// Removes every Contents element with that name. For each of its entries the .data file is
		/// deleted, and only when that file existed are documents with its key hidden. ToArray
		/// copies the children so that removing one does not disturb the loop.
		/// </summary>
		private void delzj(string bookstr,string zjstr)
		{
			string listpath = Application.StartupPath + "\\otheritem\\"+bookstr+"\\"+"index.xml";
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(listpath);					

			foreach(XmlNode node1 in doc.SelectNodes("Book"))
			{
				foreach (XmlNode cNode0 in node1.ChildNodes.Cast<XmlNode>().ToArray())
				{
					if (cNode0.Attributes["Name"].Value == zjstr)
					{
						if (cNode0.ChildNodes.Count>0)
						{
							foreach (XmlNode cNode1 in cNode0.ChildNodes)
							{
							   // Files sit directly in the group folder as <FileName>.data.
							   string datapath = Application.StartupPath + "\\otheritem\\"+bookstr+"\\"+cNode1.Attributes["FileName"].Value+ ".data" ;
							if (File.Exists(datapath))
								{
									File.Delete(datapath);
									
									foreach (IDockContent content1 in MainForm.dockPanel.Documents)
                                    {					
												if(content1.DockHandler.ToolTipText==cNode1.Attributes["FileName"].Value )
												{
													     content1.DockHandler.Hide();
												}												
                                    }	
								}								
							}	
						}							
							
						node1.RemoveChild(cNode0);
					}						
				}
			}			
			doc.Save(listpath);
			Bind_TreeView();
		}
		/// <summary>
		/// Removes matching entries under the named sub-item. File deletion and hiding errors are
		/// swallowed, and the element is removed and saved even if the file stays.
		/// </summary>
		private void deljie(string bookstr,string zjstr,string jiestr)
		{
			string listpath = Application.StartupPath + "\\otheritem\\"+bookstr+"\\"+"index.xml";
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(listpath);		
			foreach(XmlNode node1 in doc.SelectNodes("Book/Contents"))
			{					
				foreach (XmlNode cNode0 in node1.ChildNodes.Cast<XmlNode>().ToArray())
				{
					// Only entries of the selected sub-item match; one of the same name under
					// another sub-item stays.
					if (node1.Attributes["Name"].Value == zjstr && cNode0.Attributes["Name"].Value == jiestr)
					{
						string  datapath = Application.StartupPath + "\\otheritem\\"+bookstr+"\\"+ cNode0.Attributes["FileName"].Value + ".data" ;
						if (File.Exists(datapath))
							{
								try
								{							
									File.Delete(datapath);
								}
								catch
								{}
								try
								{							
									foreach (IDockContent content1 in MainForm.dockPanel.Documents)
	                                    {					
													if(content1.DockHandler.ToolTipText==cNode0.Attributes["FileName"].Value )
													{
														     content1.DockHandler.Hide();
													}												
	                                    }
								}
								catch
								{}								
								
							}
						node1.RemoveChild(cNode0);
					}						
				}
			}			
			doc.Save(listpath);
			Bind_TreeView();
		}
        
		#endregion
		#region  双击文件
		/// <summary>
		/// Only entry nodes pass the switch; their Tag is the file key, and the group is the
		/// grandparent. A new editor is opened when none has that key; otherwise the open one is
		/// focused.
		/// </summary>
		void treeViewjq_DoubleClick(object sender, EventArgs e)
		{
			if (treeViewjq.SelectedNode == null)
				return;
			string tag = treeViewjq.SelectedNode.Tag.ToString();
                switch (tag)
		        {
					case "top": //根节点
						return;
		            case "book": //项名
						return;
		            case "zj": //新章
						return;
		        } 
			
			if (FindDocument(treeViewjq.SelectedNode.Tag.ToString()) == null)
            {
                JqAddForm jq = new JqAddForm();
                jq.JqAddFormpram(treeViewjq.SelectedNode.Parent.Parent.Text,treeViewjq.SelectedNode.Text,treeViewjq.SelectedNode.Tag.ToString());
			    jq.Show(MainForm.dockPanel);
            }
			else
			{
				System.Windows.Forms.Form frm = FindDocument(treeViewjq.SelectedNode.Tag.ToString()) as Form;
				frm.Focus();
			}
		}
        /// <summary>
        /// Returns the first document whose ToolTipText equals the text, or null. Entry editors are
        /// found this way by file key.
        /// </summary>
        private IDockContent FindDocument(string text)
        {
            foreach (IDockContent content in MainForm.dockPanel.Documents)
            {
                if (content.DockHandler.ToolTipText == text)
                    return content;       
            }
            return null;
        }
        /// <summary>
        /// Same search as FindDocument, but by window title; used to find documents named after a
        /// group.
        /// </summary>
        private IDockContent FinddockPaneltext(string text)
        {
            foreach (IDockContent content in MainForm.dockPanel.Documents)
            {
                if (content.DockHandler.Form.Text == text)
                    return content;       
            }
            return null;
        }
		#endregion
		
	}
}
