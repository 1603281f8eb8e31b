/*
 * Asks whether to install the version an UpdateHelper found. Load writes the new and current
 * versions into the message. Update replaces the files and, on success, queues an application
 * restart; Cancel only closes the dialog.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZenveVex
{
    public partial class UpdateForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Both properties must be set before Show: Load reads UpdateHelper, and the success path
        /// calls BeginInvoke on MainForm.
        /// </summary>
        public UpdateHelper UpdateHelper { get; set; }

        public MainForm MainForm { get; set; }

        public UpdateForm()
        {
            InitializeComponent();
        }

        private void UpdateForm_Load(object sender, EventArgs e)
        {
            lblMessage.Text = "发现新版本 " + UpdateHelper.NewVersion + "（当前版本 " + UpdateHelper.CurrentVersion + "），是否立即更新？";
        }

        /// <summary>
        /// 立即更新按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // UpdateFiles runs on the UI thread and blocks until every download and write is done,
            // so both buttons are disabled to prevent a second click.
            btnUpdate.Enabled = false;
            btnCancel.Enabled = false;
            if (UpdateHelper.UpdateFiles())
            {
                XtraMessageBox.Show("已成功更新到 " + UpdateHelper.NewVersion + "，程序将重新启动！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                MainForm.BeginInvoke(new MethodInvoker(Application.Restart)); //关闭本窗口后在主窗口的消息循环中重新启动
                this.Close();
            }
            else
            {
                XtraMessageBox.Show("更新文件失败，程序未做任何更改！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
            }
        }

        /// <summary>
        /// 以后再说按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
