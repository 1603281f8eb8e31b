/*
 * Checks an update server for a newer version and replaces program files in place. CheckUpdate
 * reads the manifest on a background thread, stores NewVersion and the file list, then raises
 * CheckUpdateCompleted. UpdateFiles uses that list, so a check must have completed first. Every
 * file is downloaded into memory before the disk is touched, and a failed replacement is rolled
 * back.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace ZenveVex
{
    /// <summary>
    /// 检查更新服务器上的新版本，并下载替换程序文件
    /// 更新清单 {UpdateUrl}{软件编号}/update.txt：第一行为最新版本号，其后每行一个要替换的文件（相对于程序目录）
    /// </summary>
    public class UpdateHelper
    {
        public delegate void CheckUpdateCompletedEventHandler(object sender, bool bHasNewVersion);

        /// <summary>
        /// Raised on the worker thread, including after failures, so handlers that touch forms must
        /// marshal to the UI thread.
        /// </summary>
        public event CheckUpdateCompletedEventHandler CheckUpdateCompleted;

        #region 全局参数

        /// <summary>
        /// Read once per instance from app settings and joined by plain concatenation, so the value
        /// must end with '/'.
        /// </summary>
        private string m_szUpdateUrl = ConfigurationManager.AppSettings["UpdateUrl"];

        private int m_nSoftwareID = 0;

        private List<string> m_FileList = new List<string>();

        public string CurrentVersion { get; private set; }

        public string NewVersion { get; private set; }

        #endregion

        public UpdateHelper(string szCurrentVersion, int nSoftwareID)
        {
            CurrentVersion = szCurrentVersion;
            m_nSoftwareID = nSoftwareID;
        }

        private string GetUpdateFileUrl(string szFileName)
        {
            // Example: base "srv/", software ID 0 and "update.txt" give "srv/0/update.txt".
            return m_szUpdateUrl + m_nSoftwareID + "/" + szFileName;
        }

        /// <summary>
        /// 在后台线程中检查更新，完成后触发 CheckUpdateCompleted
        /// </summary>
        public void CheckUpdate()
        {
            Thread checkThread = new Thread(new ThreadStart(this.CheckUpdateThread));
            // A background thread does not keep the process alive if the app exits during a slow
            // download.
            checkThread.IsBackground = true;
            checkThread.Start();
        }

        private void CheckUpdateThread()
        {
            bool bHasNewVersion = false;
            try
            {
                using (WebClient client = new WebClient())
                {
                    // Splitting on both CR and LF, with empty entries removed, accepts either line
                    // ending and drops blank lines. An empty manifest makes szLines[0] throw,
                    // which counts as no update.
                    string[] szLines = client.DownloadString(GetUpdateFileUrl("update.txt")).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    NewVersion = szLines[0].Trim();
                    // Cleared so that repeated checks do not pile up entries from earlier
                    // manifests.
                    m_FileList.Clear();
                    for (int i = 1; i < szLines.Length; i++)
                        m_FileList.Add(szLines[i].Trim());
                    bHasNewVersion = new Version(NewVersion) > new Version(CurrentVersion);
                }
            }
            catch
            {
                bHasNewVersion = false; //无法连接服务器或清单有误，视为没有新版本
            }
            if (CheckUpdateCompleted != null)
                CheckUpdateCompleted(this, bHasNewVersion);
        }

        /// <summary>
        /// 先下载全部文件，全部成功后才把旧文件改名为 *.delete 并写入新文件
        /// </summary>
        /// <returns>清单中有程序目录之外的文件、下载失败或替换失败时返回 false，不做任何更改</returns>
        public bool UpdateFiles()
        {
            Dictionary<string, byte[]> FileData = new Dictionary<string, byte[]>();
            try
            {
                using (WebClient client = new WebClient())
                {
                    foreach (string szFileName in m_FileList)
                    {
                        // Both paths are normalized, and the file's path must start with the
                        // program folder plus a separator. "../x", or an absolute path elsewhere,
                        // returns false before any download; so does a sibling folder whose name
                        // merely begins with the program folder's name.
                        if (!Path.GetFullPath(Path.Combine(Application.StartupPath, szFileName)).StartsWith(Path.GetFullPath(Application.StartupPath) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                            return false;
                        // A failed download throws into the catch before any file is touched.
                        FileData[szFileName] = client.DownloadData(GetUpdateFileUrl(szFileName));
                    }
                }
            }
            catch
            {
                return false;
            }
            List<string> MovedFiles = new List<string>();
            List<string> WrittenFiles = new List<string>();
            try
            {
                foreach (KeyValuePair<string, byte[]> item in FileData)
                {
                    string szFilePath = Path.Combine(Application.StartupPath, item.Key);
                    if (File.Exists(szFilePath))
                    {
                        // Removes a leftover .delete copy so the following Move does not fail on
                        // an existing target.
                        File.Delete(szFilePath + ".delete");
                        File.Move(szFilePath, szFilePath + ".delete");
                        MovedFiles.Add(szFilePath);
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(szFilePath));
                    // Recorded before the write, so a partly written file is also removed during
                    // rollback.
                    WrittenFiles.Add(szFilePath);
                    File.WriteAllBytes(szFilePath, item.Value);
                }
            }
            catch
            {
                //文件被占用或拒绝访问：删除已写入的新文件，把旧文件改回原名
                foreach (string szFilePath in WrittenFiles)
                    if (File.Exists(szFilePath))
                        File.Delete(szFilePath);
                // Runs after the new files are deleted, because Move fails while the original name
                // is still taken.
                foreach (string szFilePath in MovedFiles)
                    File.Move(szFilePath + ".delete", szFilePath);
                return false;
            }
            return true;
        }
    }
}
