namespace ZenveVex
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtDataPath = new DevExpress.XtraEditors.TextEdit();
            this.btnBrowserData = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnStart = new DevExpress.XtraEditors.SimpleButton();
            this.MainListView = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnAbout = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.cb_HideUnidentifiedDesc = new DevExpress.XtraEditors.CheckEdit();
            this.cb_AllIdentified = new DevExpress.XtraEditors.CheckEdit();
            this.cb_UserDBSlot = new DevExpress.XtraEditors.CheckEdit();
            this.CheckUpdateTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainListView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cb_HideUnidentifiedDesc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_AllIdentified.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_UserDBSlot.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Controls.Add(this.txtDataPath);
            this.panelControl1.Controls.Add(this.btnBrowserData);
            this.panelControl1.Location = new System.Drawing.Point(322, 12);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(300, 65);
            this.panelControl1.TabIndex = 6;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(13, 10);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(81, 14);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "选择 Data 目录";
            // 
            // txtDataPath
            // 
            this.txtDataPath.Location = new System.Drawing.Point(13, 30);
            this.txtDataPath.Name = "txtDataPath";
            this.txtDataPath.Properties.ReadOnly = true;
            this.txtDataPath.Size = new System.Drawing.Size(207, 21);
            this.txtDataPath.TabIndex = 3;
            // 
            // btnBrowserData
            // 
            this.btnBrowserData.Location = new System.Drawing.Point(226, 29);
            this.btnBrowserData.Name = "btnBrowserData";
            this.btnBrowserData.Size = new System.Drawing.Size(60, 22);
            this.btnBrowserData.TabIndex = 2;
            this.btnBrowserData.Text = "浏览(&D)";
            this.btnBrowserData.Click += new System.EventHandler(this.btnBrowserData_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(549, 279);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(73, 41);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "关闭(&C)";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnStart
            // 
            this.btnStart.Enabled = false;
            this.btnStart.Location = new System.Drawing.Point(439, 279);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(104, 41);
            this.btnStart.TabIndex = 9;
            this.btnStart.Text = "开始转换(&S)";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // MainListView
            // 
            this.MainListView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2});
            this.MainListView.Location = new System.Drawing.Point(12, 91);
            this.MainListView.Name = "MainListView";
            this.MainListView.BeginUnboundLoad();
            this.MainListView.AppendNode(new object[] {
            "11111",
            "222"}, -1);
            this.MainListView.EndUnboundLoad();
            this.MainListView.OptionsBehavior.Editable = false;
            this.MainListView.OptionsView.ShowIndicator = false;
            this.MainListView.OptionsView.ShowRoot = false;
            this.MainListView.Size = new System.Drawing.Size(610, 175);
            this.MainListView.TabIndex = 11;
            this.MainListView.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.MainListView_CustomDrawNodeCell);
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "必备的文件清单";
            this.treeListColumn1.FieldName = "必须的文件清单";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowSort = false;
            this.treeListColumn1.OptionsColumn.ReadOnly = true;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 500;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "状态";
            this.treeListColumn2.FieldName = "状态";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.OptionsColumn.AllowSort = false;
            this.treeListColumn2.OptionsColumn.ReadOnly = true;
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 1;
            this.treeListColumn2.Width = 143;
            // 
            // btnAbout
            // 
            this.btnAbout.Location = new System.Drawing.Point(12, 279);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(75, 41);
            this.btnAbout.TabIndex = 12;
            this.btnAbout.Text = "关于(&A)";
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.cb_HideUnidentifiedDesc);
            this.panelControl2.Controls.Add(this.cb_AllIdentified);
            this.panelControl2.Controls.Add(this.cb_UserDBSlot);
            this.panelControl2.Location = new System.Drawing.Point(12, 12);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(300, 65);
            this.panelControl2.TabIndex = 14;
            // 
            // cb_HideUnidentifiedDesc
            // 
            this.cb_HideUnidentifiedDesc.Location = new System.Drawing.Point(145, 9);
            this.cb_HideUnidentifiedDesc.Name = "cb_HideUnidentifiedDesc";
            this.cb_HideUnidentifiedDesc.Properties.Caption = "隐藏未鉴定装备的描述";
            this.cb_HideUnidentifiedDesc.Size = new System.Drawing.Size(146, 19);
            this.cb_HideUnidentifiedDesc.TabIndex = 16;
            // 
            // cb_AllIdentified
            // 
            this.cb_AllIdentified.Location = new System.Drawing.Point(10, 34);
            this.cb_AllIdentified.Name = "cb_AllIdentified";
            this.cb_AllIdentified.Properties.Caption = "生成免鉴定补丁 [使外观、名称等都如同已鉴定]";
            this.cb_AllIdentified.Size = new System.Drawing.Size(281, 19);
            this.cb_AllIdentified.TabIndex = 15;
            // 
            // cb_UserDBSlot
            // 
            this.cb_UserDBSlot.EditValue = true;
            this.cb_UserDBSlot.Location = new System.Drawing.Point(10, 9);
            this.cb_UserDBSlot.Name = "cb_UserDBSlot";
            this.cb_UserDBSlot.Properties.Caption = "使用item_db的洞数";
            this.cb_UserDBSlot.Size = new System.Drawing.Size(129, 19);
            this.cb_UserDBSlot.TabIndex = 14;
            // 
            // CheckUpdateTimer
            // 
            this.CheckUpdateTimer.Enabled = true;
            this.CheckUpdateTimer.Interval = 3000;
            this.CheckUpdateTimer.Tick += new System.EventHandler(this.CheckUpdateTimer_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 332);
            this.Controls.Add(this.panelControl2);
            this.Controls.Add(this.btnAbout);
            this.Controls.Add(this.MainListView);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.panelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "星海乐园 - 物品信息转换器";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainListView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cb_HideUnidentifiedDesc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_AllIdentified.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_UserDBSlot.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.TextEdit txtDataPath;
        private DevExpress.XtraEditors.SimpleButton btnBrowserData;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnStart;
        private DevExpress.XtraTreeList.TreeList MainListView;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraEditors.SimpleButton btnAbout;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.CheckEdit cb_UserDBSlot;
        private DevExpress.XtraEditors.CheckEdit cb_AllIdentified;
        private DevExpress.XtraEditors.CheckEdit cb_HideUnidentifiedDesc;
        private System.Windows.Forms.Timer CheckUpdateTimer;
    }
}
