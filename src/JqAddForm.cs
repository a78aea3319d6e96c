/*
 * An editor whose files sit under otheritem: the constructor changes folder before JqAddFormpram
 * passes its three arguments on to EditFormpram.
 */
namespace xiaoshuoHelp
{
    /// <summary>
    /// 写作技巧条目编辑窗口：同 EditForm，文件是 otheritem\大项\FileName.data
    /// </summary>
    public class JqAddForm : EditForm
    {
        public JqAddForm()
        {
            folder = "otheritem";
        }

        public void JqAddFormpram(string group, string name, string file)
        {
            EditFormpram(group, name, file);
        }
    }
}
