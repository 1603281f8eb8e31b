using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using DevExpress.UserSkins;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;

namespace ZenveVex
{
    public partial class MainForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// One output entry per id. Description lists hold raw lines. type is used only by the
        /// identification options and is not written.
        /// </summary>
        private class MS_ItemInfoItem
        {
            public String unidentifiedDisplayName;
            public String unidentifiedResourceName;
            public ArrayList unidentifiedDescriptionName;
            public String identifiedDisplayName;
            public String identifiedResourceName;
            public ArrayList identifiedDescriptionName;
            public int id;
            public int slotCount;
            public int ClassNum;
            public int type;
        }

        private class MS_ItemDBItem
        {
            public int id;
            public int slot_count;
            public int type;
            public int weight;
            public int view;
        }

        /// <summary>
        /// The id and the text between the first and second '#'.
        /// </summary>
        private class MS_SplitItem
        {
            public int id;
            public string value;
        }

        /// <summary>
        /// The id and the untrimmed lines of one description block.
        /// </summary>
        private class MS_DescriptionItem
        {
            public int id;
            public ArrayList Description;
        }

        #region 全局参数

        /// <summary>
        /// Set only by the browse dialog; empty until a directory is chosen.
        /// </summary>
        public string szDataDirectoryPath = string.Empty;

        /// <summary>
        /// Sorted by id, which sets the order of entries in the output file.
        /// </summary>
        private SortedDictionary<int, MS_ItemInfoItem> G_ItemInfoList = new SortedDictionary<int, MS_ItemInfoItem>();

        private UpdateHelper m_UpdateHelper = null;

        #endregion

        #region 构造函数

        public MainForm()
        {
            SkinManager.EnableFormSkins();
            BonusSkins.Register(); 
            InitializeComponent();
        }

        #endregion 

        #region 事件

        private void MainForm_Load(object sender, EventArgs e)
        {
            System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath);
            this.Text = "星海乐园 - 物品信息转换器 Ver." + info.FileVersion;
            ReCheckFileExists("Init");
            // Created in Load. The timer's first tick comes 3000 ms later, and the check is
            // skipped if this is still null.
            m_UpdateHelper = new UpdateHelper(Application.ProductVersion, 0);
            m_UpdateHelper.CheckUpdateCompleted += new UpdateHelper.CheckUpdateCompletedEventHandler(this.m_UpdateHelper_CheckUpdateCompleted);
            // Deletes every *.delete file under the startup folder and its subfolders. A file that
            // cannot be deleted throws out of Load.
            string[] szFilesList = System.IO.Directory.GetFiles(Application.StartupPath, "*.delete", SearchOption.AllDirectories);
            foreach (string szTempFile in szFilesList)
                System.IO.File.Delete(szTempFile);
        }

        private void m_UpdateHelper_CheckUpdateCompleted(object sender, bool bHasNewVersion)
        {
            // The completion event can arrive on another thread, so the handler calls itself again
            // on the UI thread. Invoke is skipped once the form is disposed.
            if (this.InvokeRequired)
            {
                UpdateHelper.CheckUpdateCompletedEventHandler d =
                    new UpdateHelper.CheckUpdateCompletedEventHandler(m_UpdateHelper_CheckUpdateCompleted);
                if (!this.IsDisposed)
                    this.Invoke(d, new object[] { sender, bHasNewVersion });
            }
            else if (bHasNewVersion && !this.IsDisposed)
            {
                UpdateForm uForm = new UpdateForm();
                uForm.UpdateHelper = m_UpdateHelper;
                uForm.MainForm = this;
                uForm.ShowDialog(this);
                uForm.Dispose();
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 浏览目录按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrowserData_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.ShowNewFolderButton = false;
                dlg.Description = "请选择要处理的Data目录...";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtDataPath.Text = dlg.SelectedPath;
                    szDataDirectoryPath = dlg.SelectedPath;
                    ReCheckFileExists(szDataDirectoryPath);
                }
            }
        }

        /// <summary>
        /// "Init" is a marker, not a path: every row shows "..." and Start stays disabled.
        /// Otherwise Start is enabled only when all eight files exist in szDirPath.
        /// </summary>
        private void ReCheckFileExists(string szDirPath)
        {
            bool IsStartLoadFile = true;
            String[] szFileList = { 
                "idnum2itemdesctable.txt",
                "idnum2itemdisplaynametable.txt",
                "idnum2itemresnametable.txt",
                "itemslotcounttable.txt",
                "num2itemdesctable.txt",
                "num2itemdisplaynametable.txt",
                "num2itemresnametable.txt",
                "item_db.txt"
            };
            MainListView.Nodes.Clear();
            for (int i = 0; i < szFileList.Length; i++)
            {
                string szTempValue = null;
                string szStateString = null;
                szTempValue = szFileList[i];
                if (szDirPath == "Init")
                {
                    IsStartLoadFile = false;
                    szStateString = "...";
                }
                else if (File.Exists(szDirPath + "\\" + szTempValue))
                    szStateString = "已存在";
                else
                {
                    IsStartLoadFile = false;
                    szStateString = "不存在";
                }
                // The state text must match the strings tested in MainListView_CustomDrawNodeCell,
                // or the row keeps the default color.
                MainListView.Nodes.TreeList.AppendNode(new Object[] { szTempValue, szStateString }, null, CheckState.Unchecked);
            }
            btnStart.Enabled = IsStartLoadFile;
        }
        
        /// <summary>
        /// 开始转换按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, EventArgs e)
        {
            cb_UserDBSlot.Enabled = false;
            cb_AllIdentified.Enabled = false;
            cb_HideUnidentifiedDesc.Enabled = false;
            btnStart.Enabled = false;
            string szSavePath = string.Empty;
            // The finally block re-enables all four controls on every exit, including a cancelled
            // save dialog and the missing-file return.
            try
            {
                using (SaveFileDialog fileDialog = new SaveFileDialog())
                {
                    fileDialog.Filter = "Iteminfo文件(*.lua)|";
                    fileDialog.FileName = "iteminfo.lua";
                    if (fileDialog.ShowDialog() == DialogResult.OK)
                        szSavePath = fileDialog.FileName;
                }
                // Cancelling the dialog leaves szSavePath empty and stops here.
                if (szSavePath.Trim() == "")
                    return;

                SortedDictionary<int, MS_ItemDBItem> File_item_db = new SortedDictionary<int, MS_ItemDBItem>();      //itemdb里的数据
                SortedDictionary<int, MS_SplitItem> File_itemslotcounttable = new SortedDictionary<int, MS_SplitItem>();      //itemslotcounttable里的数据
                SortedDictionary<int, MS_DescriptionItem> File_idnum2itemdesctable = new SortedDictionary<int, MS_DescriptionItem>();  //idnum2itemdesctable
                SortedDictionary<int, MS_SplitItem> File_idnum2itemdisplaynametable = new SortedDictionary<int, MS_SplitItem>();//idnum2itemdisplaynametable
                SortedDictionary<int, MS_SplitItem> File_idnum2itemresnametable = new SortedDictionary<int, MS_SplitItem>();//idnum2itemresnametable
                SortedDictionary<int, MS_DescriptionItem> File_num2itemdesctable = new SortedDictionary<int, MS_DescriptionItem>(); //num2itemdesctable
                SortedDictionary<int, MS_SplitItem> File_num2itemdisplaynametable = new SortedDictionary<int, MS_SplitItem>(); //num2itemdisplaynametable
                SortedDictionary<int, MS_SplitItem> File_num2itemresnametable = new SortedDictionary<int, MS_SplitItem>(); //num2itemresnametable


                String[] szFileList = { 
                    "idnum2itemdesctable.txt",
                    "idnum2itemdisplaynametable.txt",
                    "idnum2itemresnametable.txt",
                    "itemslotcounttable.txt",
                    "num2itemdesctable.txt",
                    "num2itemdisplaynametable.txt",
                    "num2itemresnametable.txt",
                    "item_db.txt"
                };
                // The files are checked again here because they can change after the directory was
                // chosen. The list view is refreshed before the message is shown.
                for (int i = 0; i < szFileList.Length; i++)
                {
                    if (!File.Exists(szDataDirectoryPath + "\\" + szFileList[i]))
                    {
                        ReCheckFileExists(szDataDirectoryPath);
                        XtraMessageBox.Show("很抱歉，" + szFileList[i] + " 文件不存在，无法进行转换！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                //处理itemdb
                MS_F_LoadItemDB(szDataDirectoryPath + "\\item_db.txt", File_item_db);
                MS_F_LoadSplitData(szDataDirectoryPath + "\\itemslotcounttable.txt", File_itemslotcounttable);
                MS_F_LoadDescriptionData(szDataDirectoryPath + "\\idnum2itemdesctable.txt", File_idnum2itemdesctable);
                MS_F_LoadSplitData(szDataDirectoryPath + "\\idnum2itemdisplaynametable.txt", File_idnum2itemdisplaynametable);
                MS_F_LoadSplitData(szDataDirectoryPath + "\\idnum2itemresnametable.txt", File_idnum2itemresnametable);
                MS_F_LoadDescriptionData(szDataDirectoryPath + "\\num2itemdesctable.txt", File_num2itemdesctable);
                MS_F_LoadSplitData(szDataDirectoryPath + "\\num2itemdisplaynametable.txt", File_num2itemdisplaynametable);
                MS_F_LoadSplitData(szDataDirectoryPath + "\\num2itemresnametable.txt", File_num2itemresnametable);

                // Rebuilt on each conversion, so the edits MS_F_SaveIteminfo makes to entries do
                // not carry over to the next run.
                G_ItemInfoList.Clear();
                foreach (KeyValuePair<int, MS_ItemDBItem> item in File_item_db)
                {
                    MS_ItemInfoItem itemAdd = new MS_ItemInfoItem();
                    itemAdd.id = item.Key;
                    itemAdd.ClassNum = item.Value.view;
                    if (File_num2itemdisplaynametable.ContainsKey(item.Key))
                        itemAdd.unidentifiedDisplayName = File_num2itemdisplaynametable[item.Key].value;
                    if (File_num2itemresnametable.ContainsKey(item.Key))
                        itemAdd.unidentifiedResourceName = File_num2itemresnametable[item.Key].value;
                    if (File_num2itemdesctable.ContainsKey(item.Key))
                        itemAdd.unidentifiedDescriptionName = File_num2itemdesctable[item.Key].Description;
                    else
                        itemAdd.unidentifiedDescriptionName = new ArrayList();

                    if (File_idnum2itemdisplaynametable.ContainsKey(item.Key))
                        itemAdd.identifiedDisplayName = File_idnum2itemdisplaynametable[item.Key].value;
                    if (File_idnum2itemresnametable.ContainsKey(item.Key))
                        itemAdd.identifiedResourceName = File_idnum2itemresnametable[item.Key].value;
                    if (File_idnum2itemdesctable.ContainsKey(item.Key))
                        itemAdd.identifiedDescriptionName = File_idnum2itemdesctable[item.Key].Description;
                    else
                        itemAdd.identifiedDescriptionName = new ArrayList();

                    if (cb_UserDBSlot.Checked) //使用item_db设置
                        itemAdd.slotCount = item.Value.slot_count;
                    else //使用ItemSlotCountTable设置
                    {
                        if (File_itemslotcounttable.ContainsKey(item.Key))
                            itemAdd.slotCount = Convert.ToInt32(File_itemslotcounttable[item.Key].value);
                    }

                    // item_db keys are already unique and the list was just cleared, so this add
                    // always happens.
                    if (!G_ItemInfoList.ContainsKey(item.Key))
                        G_ItemInfoList.Add(item.Key, itemAdd);
                }

                // These calls add ids that appear only in the text tables and rewrite the names
                // and descriptions of existing entries from the same tables. Ids missing from
                // item_db end with type 0 and ClassNum 0.
                MS_F_InsertDataToItemInfo(G_ItemInfoList, MS_FuncType.MT_UNIDENTIFIEDDISPLAYNAME, File_num2itemdisplaynametable);
                MS_F_InsertDataToItemInfo(G_ItemInfoList, MS_FuncType.MT_UNIDENTIFIEDRESOURCENAME, File_num2itemresnametable);
                MS_F_InsertDataToItemInfo(G_ItemInfoList, MS_FuncType.MT_UNIDENTIFIEDDESCRIPTIONNAME, File_num2itemdesctable);
                MS_F_InsertDataToItemInfo(G_ItemInfoList, MS_FuncType.MT_IDENTIFIEDDISPLAYNAME, File_idnum2itemdisplaynametable);
                MS_F_InsertDataToItemInfo(G_ItemInfoList, MS_FuncType.MT_IDENTIFIEDRESOURCENAME, File_idnum2itemresnametable);
                MS_F_InsertDataToItemInfo(G_ItemInfoList, MS_FuncType.MT_IDENTIFIEDDESCRIPTIONNAME, File_idnum2itemdesctable);
                // This call overwrites slotCount from itemslotcounttable for every id in that
                // table, whatever cb_UserDBSlot says. The loop below restores the item_db value
                // when the box is checked, so it must stay after this call.
                MS_F_InsertDataToItemInfo(G_ItemInfoList, MS_FuncType.MT_SLOTCOUNT, File_itemslotcounttable);

                // type is set only here, from item_db; entries added by the calls above keep 0.
                foreach (KeyValuePair<int, MS_ItemDBItem> item in File_item_db)
                {
                    if (G_ItemInfoList.ContainsKey(item.Key))
                    {
                        if (cb_UserDBSlot.Checked)
                        {
                            G_ItemInfoList[item.Key].slotCount = item.Value.slot_count;
                        }
                        G_ItemInfoList[item.Key].type = item.Value.type;
                    }
                }
                if (MS_F_SaveIteminfo(szSavePath, G_ItemInfoList))
                    XtraMessageBox.Show("已成功将 Data 中的物品描述文件转换成 iteminfo.lua ！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    XtraMessageBox.Show("转换成 iteminfo.lua 文件的过程中发生错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                cb_AllIdentified.Enabled = true;
                cb_HideUnidentifiedDesc.Enabled = true;
                cb_UserDBSlot.Enabled = true;
                btnStart.Enabled = true;
            }
        }

        /// <summary>
        /// Reads item_db.txt with the system ANSI code page. A line is kept only if it has at least
        /// 19 comma-separated fields followed by three brace groups. Columns 0 (id), 3 (type), 6
        /// (weight), 10 (slot count) and 18 (view) are read. Empty columns become 0; other
        /// non-integer text throws FormatException. On a repeated id the first line wins. Returns
        /// false only when the file does not exist.
        /// </summary>
        private bool MS_F_LoadItemDB(String szDBFileName, SortedDictionary<int, MS_ItemDBItem> data)
        {
            if (!File.Exists(szDBFileName))
                return false;
            FileStream tempDB = new FileStream(szDBFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            if (tempDB == null)
                return false;
            StreamReader tempReader = new StreamReader(tempDB, System.Text.Encoding.Default);
            if (tempReader == null)
            {
                tempDB.Close();
                return false;
            }
            data.Clear();
            tempReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            string szLineText = tempReader.ReadLine();
            while (szLineText != null)
            {
                if (szLineText.Trim() == "")//为空
                {
                    szLineText = tempReader.ReadLine();
                    continue;
                }
                // Also skips any line shorter than two characters after trimming.
                if (szLineText.Trim().Length < 2 || szLineText.Trim().Substring(0, 2) == "//") //注释
                {
                    szLineText = tempReader.ReadLine();
                    continue;
                }
                if (!Regex.IsMatch(szLineText, @"^.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,.*?,{.*},{.*},{.*}", RegexOptions.Multiline))//非法行
                {
                    szLineText = tempReader.ReadLine();
                    continue;
                }
                string[] szSplitArray = szLineText.Split(',');
                // Commas inside the brace groups also split, so the count can exceed 22. Only
                // indices up to 18 are read, so the extra parts do not matter.
                if (szSplitArray.Length < 22 || szSplitArray[0].Trim() == "")//元素不足
                {
                    szLineText = tempReader.ReadLine();
                    continue;
                }

                MS_ItemDBItem tempItem = new MS_ItemDBItem();
                tempItem.id = Convert.ToInt32(szSplitArray[0]);
                tempItem.slot_count = szSplitArray[10] == "" ? 0 : Convert.ToInt32(szSplitArray[10]);
                tempItem.type = szSplitArray[3] == "" ? 0 : Convert.ToInt32(szSplitArray[3]);
                tempItem.weight = szSplitArray[6] == "" ? 0 : Convert.ToInt32(szSplitArray[6]);
                tempItem.view = szSplitArray[18] == "" ? 0 : Convert.ToInt32(szSplitArray[18]);
                if (!data.ContainsKey(tempItem.id))
                {
                    data.Add(tempItem.id, tempItem);
                }
                szLineText = tempReader.ReadLine();
            }
            tempDB.Close();
            return true;
        }

        /// <summary>
        /// Reads lines of the form id#value#; for example, 1201#Knife# gives id 1201 and value
        /// "Knife". Text after the second '#' is ignored and the value is kept untrimmed. Lines
        /// with no digits before the first '#', or with an empty value, are skipped. On a repeated
        /// id the first line wins.
        /// </summary>
        private bool MS_F_LoadSplitData(String szDBFileName, SortedDictionary<int, MS_SplitItem> data)
        {
            if (!File.Exists(szDBFileName))
                return false;
            FileStream tempDB = new FileStream(szDBFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            if (tempDB == null)
                return false;
            StreamReader tempReader = new StreamReader(tempDB, System.Text.Encoding.Default);
            if (tempReader == null)
            {
                tempDB.Close();
                return false;
            }

            data.Clear();
            tempReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            string szLineText = tempReader.ReadLine();
            while (szLineText != null)
            {
                if (szLineText.Trim() == "")//为空
                {
                    szLineText = tempReader.ReadLine();
                    continue;
                }
                if (szLineText.Trim().Length < 2 || szLineText.Trim().Substring(0, 2) == "//") //注释
                {
                    szLineText = tempReader.ReadLine();
                    continue;
                }
                // The pattern anchors the digits at the start, so part 0 holds only digits by the
                // time it reaches Convert.ToInt32.
                if (!Regex.IsMatch(szLineText, @"^[0-9]*?#.*?#", RegexOptions.Multiline))//非法行
                {
                    szLineText = tempReader.ReadLine();
                    continue;
                }
                string[] szSplitArray = szLineText.Split('#');
                if (szSplitArray.Length < 3 || szSplitArray[0].Trim() == "" || szSplitArray[1].Trim() == "")//元素不足
                {
                    szLineText = tempReader.ReadLine();
                    continue;
                }

                MS_SplitItem tempItem = new MS_SplitItem();
                tempItem.id = Convert.ToInt32(szSplitArray[0]);
                tempItem.value = szSplitArray[1];
                if (!data.ContainsKey(tempItem.id))
                {
                    data.Add(tempItem.id, tempItem);
                }
                szLineText = tempReader.ReadLine();
            }
            tempDB.Close();
            return true;
        }

        /// <summary>
        /// Reads blocks of three kinds of line: a header holding only digits and '#', the
        /// description lines, and a closing line that trims to '#'. For example, "1201#", "A
        /// knife.", "#" gives id 1201 with the single line "A knife.". Description lines are stored
        /// untrimmed. Lines outside a block that are not headers are skipped. On a repeated id the
        /// first block wins.
        /// </summary>
        private bool MS_F_LoadDescriptionData(String szDBFileName, SortedDictionary<int, MS_DescriptionItem> data)
        {
            if (!File.Exists(szDBFileName))
                return false;
            FileStream tempDB = new FileStream(szDBFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            if (tempDB == null)
                return false;
            StreamReader tempReader = new StreamReader(tempDB, System.Text.Encoding.Default);
            if (tempReader == null)
            {
                tempDB.Close();
                return false;
            }

            data.Clear();
            tempReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            string szLineText = tempReader.ReadLine();
            while (szLineText != null)
            {
                if (szLineText.Trim() == "")
                {
                    szLineText = tempReader.ReadLine();
                    continue;
                }
                if (szLineText.Trim().Length < 2 || szLineText.Trim().Substring(0, 2) == "//")
                {
                    szLineText = tempReader.ReadLine();
                    continue;
                }
                // A header must end with '#', so "1201# text" is not a header.
                if (Regex.IsMatch(szLineText, @"^[0-9]*?#$", RegexOptions.Multiline))
                {
                    MS_DescriptionItem desItem = new MS_DescriptionItem();
                    string[] szSplitArray = szLineText.Split('#');
                    // A header that is a bare '#' is skipped without reading its block, so its
                    // description lines are then handled as ordinary lines.
                    if (szSplitArray.Length < 2 || szSplitArray[0].Trim() == "")
                    {
                        szLineText = tempReader.ReadLine();
                        continue;
                    }
                    desItem.id = Convert.ToInt32(szSplitArray[0]);
                    desItem.Description = new ArrayList();
                    szLineText = tempReader.ReadLine();
                    // Every block must be closed by a line that trims to '#'.
                    while (szLineText.Trim() != "#")
                    {
                        desItem.Description.Add(szLineText);
                        szLineText = tempReader.ReadLine();

                    }
                    if(!data.ContainsKey(desItem.id))
                        data.Add(desItem.id, desItem);
                }
                // Skips the closing '#' line of a block, or the line just rejected.
                szLineText = tempReader.ReadLine();
            }
            tempDB.Close();
            return true;
        }

        /// <summary>
        /// Writes the table as a Lua file, using the same ANSI code page as the readers. With
        /// cb_AllIdentified checked it changes the entries themselves before writing them. Ids
        /// appear in ascending order because data is sorted. type is not written.
        /// </summary>
        private bool MS_F_SaveIteminfo(string szSavePath, SortedDictionary<int, MS_ItemInfoItem> data)
        {
            // Returns false when an existing file cannot be deleted; other I/O errors throw.
            if (File.Exists(szSavePath))
            {
                try
                {
                    File.Delete(szSavePath);
                }
                catch
                {
                    return false;
                }
            }
            FileStream tempDB = new FileStream(szSavePath, FileMode.Create);
            if (tempDB == null)
                return false;
            StreamWriter tempWriter = new StreamWriter(tempDB, System.Text.Encoding.Default);
            if (tempWriter == null)
                return false;
            tempWriter.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);            
            tempWriter.AutoFlush = true;

            tempWriter.WriteLine("tbl = {");
            foreach (KeyValuePair<int, MS_ItemInfoItem> item in data)
            {
                tempWriter.WriteLine(string.Format("\t[{0}] = {{", item.Value.id));

                if (cb_AllIdentified.Checked)
                {
                    item.Value.unidentifiedDisplayName = item.Value.identifiedDisplayName;
                    item.Value.unidentifiedResourceName = item.Value.identifiedResourceName;
                    // Both fields now refer to the same list. The hide option below replaces the
                    // unidentified one with a new list rather than changing the shared one.
                    item.Value.unidentifiedDescriptionName = item.Value.identifiedDescriptionName;
                    // Only types 4, 5 and 8 get the suffix and the replacement description. An
                    // empty or null name gets no suffix.
                    if (item.Value.type == 4 || item.Value.type == 5 || item.Value.type == 8)
                    {
                        if (item.Value.unidentifiedDisplayName != null && item.Value.unidentifiedDisplayName.Trim() != "")
                            item.Value.unidentifiedDisplayName = item.Value.unidentifiedDisplayName + "(未鉴定)";
                    }
                    if (cb_HideUnidentifiedDesc.Checked)
                    {
                        if (item.Value.type == 4 || item.Value.type == 5 || item.Value.type == 8)
                        {
                            item.Value.unidentifiedDescriptionName = new ArrayList();
                            item.Value.unidentifiedDescriptionName.Add("尚未鉴定。 可使用[放大镜]做鉴定。");
                        }
                    }
                }
                // A null name formats as an empty string, so an entry without a name writes "".
                tempWriter.WriteLine(FixBig5Encode(string.Format("\t\tunidentifiedDisplayName = \"{0}\",", item.Value.unidentifiedDisplayName)));
                tempWriter.WriteLine(string.Format("\t\tunidentifiedResourceName = \"{0}\",", item.Value.unidentifiedResourceName));
                tempWriter.WriteLine(string.Format("\t\tunidentifiedDescriptionName = {{"));
                for (int i = 0; i < item.Value.unidentifiedDescriptionName.Count; i++)
                    tempWriter.WriteLine(FixBig5Encode(string.Format("\t\t\t\"{0}\",", MS_F_ConvertLuaString(item.Value.unidentifiedDescriptionName[i]))));
                tempWriter.WriteLine(string.Format("\t\t}},"));
                tempWriter.WriteLine(FixBig5Encode(string.Format("\t\tidentifiedDisplayName = \"{0}\",", item.Value.identifiedDisplayName)));
                tempWriter.WriteLine(string.Format("\t\tidentifiedResourceName = \"{0}\",", item.Value.identifiedResourceName));
                tempWriter.WriteLine(string.Format("\t\tidentifiedDescriptionName = {{"));
                for (int i = 0; i < item.Value.identifiedDescriptionName.Count; i++)
                    tempWriter.WriteLine(FixBig5Encode(string.Format("\t\t\t\"{0}\",", MS_F_ConvertLuaString(item.Value.identifiedDescriptionName[i]))));
                tempWriter.WriteLine(string.Format("\t\t}},"));
                tempWriter.WriteLine(string.Format("\t\tslotCount = {0},", item.Value.slotCount));
                tempWriter.WriteLine(string.Format("\t\tClassNum = {0}", item.Value.ClassNum));
                tempWriter.WriteLine(string.Format("\t}},"));
            }
            tempWriter.WriteLine("}");
            tempWriter.WriteLine();

            // The generated main walks tbl and stops at the first call that fails, returning false
            // with its message; otherwise it returns true.
            tempWriter.WriteLine("main = function()");
            tempWriter.WriteLine("\tfor ItemID,DESC in pairs(tbl) do");
            tempWriter.WriteLine("\t\tresult, msg = AddItem(ItemID, DESC.unidentifiedDisplayName, DESC.unidentifiedResourceName, DESC.identifiedDisplayName, DESC.identifiedResourceName, DESC.slotCount, DESC.ClassNum)");
            tempWriter.WriteLine("\t\tif not result then");
            tempWriter.WriteLine("\t\t\treturn false, msg");
            tempWriter.WriteLine("\t\tend");
            tempWriter.WriteLine("\t\tfor k,v in pairs(DESC.unidentifiedDescriptionName) do");
            tempWriter.WriteLine("\t\t\tresult, msg = AddItemUnidentifiedDesc(ItemID, v)");
            tempWriter.WriteLine("\t\t\tif not result then");
            tempWriter.WriteLine("\t\t\t\treturn false, msg");
            tempWriter.WriteLine("\t\t\tend");
            tempWriter.WriteLine("\t\tend");
            tempWriter.WriteLine("\t\tfor k,v in pairs(DESC.identifiedDescriptionName) do");
            tempWriter.WriteLine("\t\t\tresult, msg = AddItemIdentifiedDesc(ItemID, v)");
            tempWriter.WriteLine("\t\t\tif not result then");
            tempWriter.WriteLine("\t\t\t\treturn false, msg");
            tempWriter.WriteLine("\t\t\tend");
            tempWriter.WriteLine("\t\tend");
            tempWriter.WriteLine("\tend");
            tempWriter.WriteLine("\treturn true, \"good\"");
            tempWriter.WriteLine("end");

            tempWriter.Flush();
            tempDB.Close();
            return true;
        }

        /// <summary>
        /// Trims the line and escapes double quotes; backslashes are left as they are. szValue must
        /// be a non-null string, which the loaded description lists always hold.
        /// </summary>
        private string MS_F_ConvertLuaString(object szValue)
        {
            string ls_str = (szValue as string);
            ls_str = ls_str.Trim();
            ls_str = ls_str.Replace("\"", "\\\"");
            return ls_str;
        }

        private enum MS_FuncType
        {
            MT_UNIDENTIFIEDDISPLAYNAME,
            MT_UNIDENTIFIEDRESOURCENAME,
            MT_UNIDENTIFIEDDESCRIPTIONNAME,
            MT_IDENTIFIEDDISPLAYNAME,
            MT_IDENTIFIEDRESOURCENAME,
            MT_IDENTIFIEDDESCRIPTIONNAME,
            MT_SLOTCOUNT
        }

        /// <summary>
        /// ftype must match the element type of InputData: the five name and slot kinds need
        /// MS_SplitItem tables, the two description kinds need MS_DescriptionItem tables. A
        /// mismatch makes the cast null and nothing changes. An id not yet in DestData gets a new
        /// entry with empty description lists and null names.
        /// </summary>
        private void MS_F_InsertDataToItemInfo(SortedDictionary<int, MS_ItemInfoItem> DestData, MS_FuncType ftype, object InputData)
        {
            if (DestData == null || InputData == null)
                return;
            SortedDictionary<int, MS_SplitItem> Splitinfo = null;
            SortedDictionary<int, MS_DescriptionItem> Descinfo = null;
            switch (ftype)
            {
                case MS_FuncType.MT_UNIDENTIFIEDDISPLAYNAME:
                case MS_FuncType.MT_UNIDENTIFIEDRESOURCENAME:
                case MS_FuncType.MT_IDENTIFIEDDISPLAYNAME:
                case MS_FuncType.MT_IDENTIFIEDRESOURCENAME:
                case MS_FuncType.MT_SLOTCOUNT:
                    Splitinfo = InputData as SortedDictionary<int, MS_SplitItem>;
                    break;
                case MS_FuncType.MT_UNIDENTIFIEDDESCRIPTIONNAME:
                case MS_FuncType.MT_IDENTIFIEDDESCRIPTIONNAME:
                    Descinfo = InputData as SortedDictionary<int, MS_DescriptionItem>;
                    break;

            }
            if (Splitinfo != null)
            {
                foreach (KeyValuePair<int, MS_SplitItem> item in Splitinfo)
                {
                    if (!DestData.ContainsKey(item.Key))
                    {
                        MS_ItemInfoItem temp = new MS_ItemInfoItem();
                        temp.id = item.Key;
                        temp.identifiedDescriptionName = new ArrayList();
                        temp.unidentifiedDescriptionName =new ArrayList();
                        DestData.Add(item.Key, temp);
                    }
                    switch (ftype)
                    {
                        case MS_FuncType.MT_UNIDENTIFIEDDISPLAYNAME:
                            DestData[item.Key].unidentifiedDisplayName = item.Value.value;
                            break;
                        case MS_FuncType.MT_UNIDENTIFIEDRESOURCENAME:
                            DestData[item.Key].unidentifiedResourceName = item.Value.value;
                            break;
                        case MS_FuncType.MT_IDENTIFIEDDISPLAYNAME:
                            DestData[item.Key].identifiedDisplayName = item.Value.value;
                            break;
                        case MS_FuncType.MT_IDENTIFIEDRESOURCENAME:
                            DestData[item.Key].identifiedResourceName = item.Value.value;
                            break;
                        case MS_FuncType.MT_SLOTCOUNT:
                            // Slot text that is not a whole number throws FormatException.
                            DestData[item.Key].slotCount = Convert.ToInt32(item.Value.value);
                            break;
                    }
                }
            }
            else if (Descinfo != null)
            {
                foreach (KeyValuePair<int, MS_DescriptionItem> item in Descinfo)
                {
                    if (!DestData.ContainsKey(item.Key))
                    {
                        MS_ItemInfoItem temp = new MS_ItemInfoItem();
                        temp.id = item.Key;
                        DestData.Add(item.Key, temp);
                        temp.identifiedDescriptionName = new ArrayList();
                        temp.unidentifiedDescriptionName = new ArrayList();
                    }
                    switch (ftype)
                    {
                        case MS_FuncType.MT_UNIDENTIFIEDDESCRIPTIONNAME:
                            DestData[item.Key].unidentifiedDescriptionName = item.Value.Description;
                            break;
                        case MS_FuncType.MT_IDENTIFIEDDESCRIPTIONNAME:
                            DestData[item.Key].identifiedDescriptionName = item.Value.Description;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Colors only the exact state texts written by ReCheckFileExists.
        /// </summary>
        private void MainListView_CustomDrawNodeCell(object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
        {
            if (e.CellText=="不存在")
            {
                e.Appearance.ForeColor=Color.FromArgb(209,72,58);
            }
            else if(e.CellText == "已存在")
            {
                e.Appearance.ForeColor=Color.FromArgb(67, 159, 26);
            }
        }

        /// <summary>
        /// Adds a backslash before each double quote whose preceding character encodes, under
        /// Encoding.Default, to two bytes with 0x5C as the second byte. Without it that 0x5C byte
        /// would sit directly before the quote in the written file. Only the display-name and
        /// description lines pass through here; resource-name lines do not.
        /// </summary>
        private string FixBig5Encode(string szValue)
        {
            string nowString = szValue;
            if (string.IsNullOrWhiteSpace(szValue))
                return nowString;

            int nowrange = szValue.IndexOf("\"");
            int indexnum = -1;
            if (nowrange < 0) 
                return nowString;
            do
            {
                // indexnum is the position of the current quote in nowString. It advances by the
                // distance to the next quote, and by one more for each inserted backslash. For
                // a"b" with no inserts, the first quote gives -1 + 1 + 1 = 1 and the second gives
                // 1 + 1 + 1 = 3.
                indexnum += nowrange+1;
                // nowrange is 0 when this quote directly follows the previous one or starts the
                // string, so there is no other character to check.
                if (nowrange != 0)
                {
                    // szValue has been cut after the previous quote, so nowrange - 1 is the
                    // character just before the current quote. The quotes added by the Lua line
                    // formats follow a space or a tab, so they never get a backslash.
                    string beforstr = szValue.Substring(nowrange - 1, 1);
                    byte[] beforstrbyte = new byte[2];
                    beforstrbyte = Encoding.Default.GetBytes(beforstr);
                    if (beforstrbyte.Length == 2)
                    {
                        int value = beforstrbyte[1];
                        if (value == 0x5C)
                        {
                            nowString = nowString.Insert(indexnum, "\\");
                            indexnum += 1;
                        }
                    }
                        
                }
                szValue = szValue.Substring(nowrange + 1);
                nowrange = szValue.IndexOf("\"");
            } while (nowrange >= 0);
            return nowString;
        }
        #endregion

      
        private void btnAbout_Click(object sender, EventArgs e)
        {
            ItemConverter.AboutForm uForm = new ItemConverter.AboutForm();
            uForm.ShowDialog();
        }

        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// 启动定时器检查更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Disabled first so the update check runs only once per start.
            CheckUpdateTimer.Enabled = false;
            if (m_UpdateHelper != null)
                m_UpdateHelper.CheckUpdate();


        }

    }//end class
}//end namespace
