/*
 * Drives MainForm in-process through its real WinForms UI. Private fields are read by reflection,
 * buttons are clicked, and each modal dialog is answered from a Forms timer, which ticks inside
 * the dialog's own message loop. Every test instance gets a fresh temp folder holding eight item
 * tables, plus a watchdog that closes forgotten dialogs; Dispose fails the test if the watchdog
 * had to act. Update tests serve a manifest from a local folder through a file URI. Tests run one
 * at a time because they share Application.OpenForms and the program folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenveVex;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ItemConverter.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so the constructor and Dispose bracket each test
    /// with its own folder, timers and lists.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance, so leftovers from one test never show up in another.
        /// </summary>
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "ItemConverterTest-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Message-box texts in the order the boxes appeared, collected by Answer.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// Every timer created here, so Dispose can stop them all before the folder is deleted.
        /// </summary>
        private readonly List<Timer> timers = new List<Timer>();
        /// <summary>
        /// Titles of dialogs the watchdog had to close; Dispose fails the test if any are here.
        /// </summary>
        private readonly List<string> unanswered = new List<string>();

        public MainFormTests()
        {
            Directory.CreateDirectory(dataDir);
            WriteData(dataDir);
            // 没人回答的模态窗口在 10 秒后关闭并记下，测试因此失败而不是一直等待
            Dictionary<Form, DateTime> opened = new Dictionary<Form, DateTime>();
            // Timer is the Forms timer, which ticks on the UI thread only while a message loop
            // runs, such as a modal dialog's loop or DoEvents.
            Timer watchdog = new Timer { Interval = 500 };
            timers.Add(watchdog);
            watchdog.Tick += (s, e) =>
            {
                // ToList takes a snapshot because Close changes OpenForms while the loop runs.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // The first tick that sees a dialog records the time. With a 500 ms interval,
                    // a dialog is closed between 10 and about 10.5 seconds after it was noticed.
                    if (!opened.ContainsKey(dialog))
                        opened[dialog] = DateTime.Now;
                    else if (DateTime.Now - opened[dialog] > TimeSpan.FromSeconds(10))
                    {
                        unanswered.Add(dialog.Text);
                        dialog.Close();
                    }
                }
            };
            watchdog.Start();
        }

        /// <summary>
        /// Timers stop first so no tick runs during cleanup, and the assertion comes last so the
        /// folder is removed even when it fails.
        /// </summary>
        public void Dispose()
        {
            timers.ForEach(t => t.Dispose());
            Directory.Delete(dataDir, true);
            Assert.Empty(unanswered);
        }

        /// <summary>
        /// The eight names MainForm is expected to list. Their order matches the list rows;
        /// States(form)[6] is num2itemresnametable.txt.
        /// </summary>
        private static readonly string[] DataFiles = {
            "idnum2itemdesctable.txt", "idnum2itemdisplaynametable.txt", "idnum2itemresnametable.txt", "itemslotcounttable.txt",
            "num2itemdesctable.txt", "num2itemdisplaynametable.txt", "num2itemresnametable.txt", "item_db.txt" };

        /// <summary>
        /// item_db rows include two comment lines, a blank line, four well-formed items (501, 1201,
        /// 2301, 10013) and row 1302, which has only five fields. The tests expect 1301 and 1302 to
        /// be left out. Identified and unidentified tables give different names for 1201, so the
        /// output shows which table each field came from.
        /// </summary>
        private static void WriteData(string dir)
        {
            File.WriteAllText(Path.Combine(dir, "item_db.txt"),
                "// ID,AegisName,Name,Type,Buy,Sell,Weight,ATK,DEF,Range,Slots,Job,Class,Gender,Loc,wLV,eLV,Refineable,View,{},{},{}\n" +
                "//1301,Axe,Axe,4,500,,800,38,,1,3,0x000654E2,63,2,2,1,3,1,6,{},{},{}\n" +
                "\n" +
                "501,Red_Potion,Red Potion,0,50,,70,,,,,0xFFFFFFFF,63,2,,,,,,{ itemheal rand(45,65),0; },{},{}\n" +
                "1201,Knife,Knife,4,50,,400,17,,1,3,0x020E2EF7,63,2,2,1,1,1,1,{},{},{}\n" +
                "2301,Cotton_Shirt,Cotton Shirt,5,10,,100,,1,,1,0xFFFFFFFF,63,2,16,,0,1,0,{},{},{}\n" +
                "10013,Backpack,Backpack,8,20,,0,,,,0,0xFFFFFFFF,63,2,0,,,0,0,{},{},{}\n" +
                "1302,Broken_Line,Broken,4,50\n");
            // The slot table gives 1201 four slots and 2301 two, while item_db's Slots column
            // gives 3 and 1. The Options test uses this gap to tell the two sources apart.
            File.WriteAllText(Path.Combine(dir, "itemslotcounttable.txt"), "1201#4#\n2301#2#\n");
            File.WriteAllText(Path.Combine(dir, "idnum2itemdisplaynametable.txt"), "501#红色药水#\n1201#匕首#\n2301#棉衬衫#\n10013#背包#\n");
            File.WriteAllText(Path.Combine(dir, "num2itemdisplaynametable.txt"), "501#红色药水#\n1201#短剑#\n2301#衣服#\n10013#包#\n");
            File.WriteAllText(Path.Combine(dir, "idnum2itemresnametable.txt"), "501#빨간포션#\n1201#나이프#\n2301#면티셔츠#\n10013#배낭#\n");
            File.WriteAllText(Path.Combine(dir, "num2itemresnametable.txt"), "501#빨간포션#\n1201#단검#\n2301#옷#\n10013#가방#\n");
            // Each description entry is "id#", then its text lines, then a lone "#". The quotes in
            // 1201's text check that the output escapes them as \".
            File.WriteAllText(Path.Combine(dir, "idnum2itemdesctable.txt"),
                "501#\n红色药水。\n恢复少量 HP。\n#\n1201#\n一把\"锋利\"的小刀。\n攻击: 17\n#\n2301#\n普通的衬衫。\n#\n10013#\n宠物背包。\n#\n");
            File.WriteAllText(Path.Combine(dir, "num2itemdesctable.txt"),
                "501#\n药水。\n#\n1201#\n短剑，尚未鉴定。\n#\n2301#\n衣服，尚未鉴定。\n#\n10013#\n包，尚未鉴定。\n#\n");
        }

        #region 界面辅助

        /// <summary>
        /// GetField with NonPublic|Instance does not find private fields declared in a base class,
        /// so the loop climbs BaseType until the name resolves. If no type has the field, type
        /// becomes null and the loop throws.
        /// </summary>
        private static T Field<T>(object obj, string name)
        {
            Type type = obj.GetType();
            while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null)
                type = type.BaseType;
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        /// <summary>
        /// PerformClick runs the handler synchronously and returns only after any modal dialog it
        /// opened has closed, so the answers must be queued with Answer beforehand.
        /// </summary>
        private static void Click(Form form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }

        private static void Check(Form form, string checkBox, bool value)
        {
            // Setting Checked raises the same change event a user's click would.
            Field<CheckBox>(form, checkBox).Checked = value;
        }

        /// <summary>
        /// 依次回答之后出现的模态窗口（文件对话框、消息框、子窗体）；消息框的文字记入 messages
        /// </summary>
        private void Answer(params Action<Form>[] answers)
        {
            // Forms already open are recorded as known, so each answer goes only to a modal,
            // visible form that appears later, in queue order.
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            HashSet<Form> known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer timer = new Timer { Interval = 100 };
            timers.Add(timer);
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !known.Contains(f));
                if (dialog == null)
                    return;
                known.Add(dialog);
                // Only forms with a private msgbox_text field yield text. Other dialogs give null,
                // and nothing is recorded for them.
                string text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) as string;
                if (text != null)
                    messages.Add(text);
                // After the last answer the timer is disposed, so any further dialog is left for
                // the watchdog.
                Action<Form> answer = queue.Dequeue();
                // BeginInvoke runs the answer after this tick returns, inside the dialog's own
                // message loop, and not from within the timer callback.
                dialog.BeginInvoke(new MethodInvoker(() => answer(dialog)));
                if (queue.Count == 0)
                    timer.Dispose();
            };
            timer.Start();
        }

        /// <summary>
        /// Reads the modal host form's private owner field. For a FolderBrowserDialog it sets
        /// SelectedPath and returns OK; for a file dialog it types the path into the name box and
        /// presses the open/save button.
        /// </summary>
        private static Action<Form> Accept(string path)
        {
            return dialog =>
            {
                object owner = Field<object>(dialog, "owner");
                if (owner is FolderBrowserDialog)
                {
                    ((FolderBrowserDialog)owner).SelectedPath = path;
                    dialog.DialogResult = DialogResult.OK;
                    return;
                }
                Field<Control>(owner, "fileNameComboBox").Text = path;
                Field<Button>(owner, "openSaveButton").PerformClick();
            };
        }

        /// <summary>
        /// Closing the form cancels a file dialog and acknowledges a message box.
        /// </summary>
        private static readonly Action<Form> Dismiss = dialog => dialog.Close();

        private MainForm ShowMainForm()
        {
            MainForm form = new MainForm();
            form.Show();
            // DoEvents lets Load and the first paint run before the test touches the form.
            Application.DoEvents();
            return form;
        }

        private void Browse(MainForm form, string dir)
        {
            // The folder dialog's answer is queued before the click, because the click blocks
            // inside that dialog.
            Answer(Accept(dir));
            Click(form, "btnBrowserData");
        }

        private string Convert(MainForm form)
        {
            // A unique .lua path per call, so repeated conversions in one test never read an older
            // file.
            string output = Path.Combine(dataDir, "out-" + Guid.NewGuid().ToString("N") + ".lua");
            // Two dialogs follow in order: the save dialog gets the path, then the result message
            // box is dismissed.
            Answer(Accept(output), Dismiss);
            Click(form, "btnStart");
            Assert.Equal("已成功将 Data 中的物品描述文件转换成 iteminfo.lua ！", messages.Last());
            // CRLF is folded to LF so the expected Lua text can be written with \n.
            return File.ReadAllText(output).Replace("\r\n", "\n");
        }

        /// <summary>
        /// 把更新清单和文件放到以 file:// 访问的更新目录，并让 MainForm 的 UpdateHelper 指向它
        /// </summary>
        private string Publish(UpdateHelper helper, string list, params string[] files)
        {
            string serverDir = Path.Combine(dataDir, "server");
            // Folder "0" stands in for the software-ID segment that GetUpdateFileUrl inserts
            // between the base URL and the file name; these tests rely on MainForm's helper using
            // ID 0.
            Directory.CreateDirectory(Path.Combine(serverDir, "0"));
            File.WriteAllText(Path.Combine(serverDir, "0", "update.txt"), list);
            foreach (string file in files)
                File.WriteAllText(Path.Combine(serverDir, "0", file), "new " + file);
            // The trailing slash yields a file URI ending in '/', so plain concatenation gives
            // file URIs such as .../server/0/update.txt, which WebClient can read.
            string url = new Uri(serverDir + "/").AbsoluteUri;
            typeof(UpdateHelper).GetField("m_szUpdateUrl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(helper, url);
            return url;
        }

        /// <summary>
        /// With bStartCheck false, this waits for the check MainForm's own timer starts. The
        /// handler is set from the worker thread. The loop pumps messages so MainForm can show
        /// UpdateForm and Answer timers can tick, and gives up after 20 seconds. Handlers added by
        /// earlier calls stay subscribed, but each writes only to its own local.
        /// </summary>
        private static bool WaitForCheckUpdate(UpdateHelper helper, bool bStartCheck)
        {
            bool? result = null;
            helper.CheckUpdateCompleted += (sender, bHasNewVersion) => result = bHasNewVersion;
            if (bStartCheck)
                helper.CheckUpdate();
            DateTime timeout = DateTime.Now.AddSeconds(20);
            while (result == null && DateTime.Now < timeout)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.NotNull(result);
            return result.Value;
        }

        /// <summary>
        /// Cuts from "\t[id] = {\n" up to, but not including, the next "\n\t},\n". Item(lua, 1201)
        /// starts at "\t[1201] = {" and ends with "ClassNum = 1".
        /// </summary>
        private static string Item(string lua, int id)
        {
            int start = lua.IndexOf("\t[" + id + "] = {\n");
            Assert.True(start >= 0, "item " + id + " is missing");
            return lua.Substring(start, lua.IndexOf("\n\t},\n", start) - start);
        }

        private static string[] States(MainForm form)
        {
            // Column 1 of each row holds the file's state text.
            return Field<ListView>(form, "MainListView").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
        }

        #endregion

        /// <summary>
        /// Before any folder is chosen, every row shows "...", and Start stays disabled.
        /// </summary>
        [Fact]
        public void Start_ShowsTitleFileListAndDisabledStart()
        {
            using (MainForm form = ShowMainForm())
            {
                string fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(Application.ExecutablePath).FileVersion;
                Assert.Equal("星海乐园 - 物品信息转换器 Ver." + fileVersion, form.Text);
                ListView list = Field<ListView>(form, "MainListView");
                Assert.Equal(DataFiles.OrderBy(f => f), list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(f => f));
                Assert.All(States(form), state => Assert.Equal("...", state));
                Assert.False(Field<Button>(form, "btnStart").Enabled);
            }
        }

        [Fact]
        public void Close_ByButtonAndByEscape()
        {
            MainForm form = ShowMainForm();
            Click(form, "btnClose");
            Assert.True(form.IsDisposed);

            form = ShowMainForm();
            // KeyPreview lets the form see a key that was sent to the focused button.
            Assert.True(form.KeyPreview);
            // 按键消息送到按钮上，KeyPreview 使窗体先收到它
            Message keyUp = Message.Create(Field<Control>(form, "btnClose").Handle, 0x0101 /* WM_KEYUP */, (IntPtr)Keys.Escape, IntPtr.Zero);
            // WndProc is protected, so it is invoked by reflection to deliver the key-up
            // synchronously, as if it came from the message queue.
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field<Control>(form, "btnClose"), new object[] { keyUp });
            Assert.True(form.IsDisposed);
        }

        /// <summary>
        /// Row colors are checked as exact RGB values: red for a missing file, green for one that
        /// exists.
        /// </summary>
        [Fact]
        public void Browse_MarksEachFileAndEnablesStartOnlyWhenAllExist()
        {
            using (MainForm form = ShowMainForm())
            {
                File.Delete(Path.Combine(dataDir, "itemslotcounttable.txt"));
                Browse(form, dataDir);
                Assert.Equal(dataDir, Field<TextBox>(form, "txtDataPath").Text);
                ListView list = Field<ListView>(form, "MainListView");
                foreach (ListViewItem item in list.Items)
                {
                    bool missing = item.Text == "itemslotcounttable.txt";
                    Assert.Equal(missing ? "不存在" : "已存在", item.SubItems[1].Text);
                    Assert.Equal(missing ? Color.FromArgb(209, 72, 58) : Color.FromArgb(67, 159, 26), item.SubItems[1].ForeColor);
                }
                Assert.False(Field<Button>(form, "btnStart").Enabled);

                // WriteData rewrites the deleted file, and browsing again re-checks every row.
                WriteData(dataDir);
                Browse(form, dataDir);
                Assert.All(States(form), state => Assert.Equal("已存在", state));
                Assert.True(Field<Button>(form, "btnStart").Enabled);
            }
        }

        [Fact]
        public void Convert_WritesEveryItemOfTheDataFolder()
        {
            using (MainForm form = ShowMainForm())
            {
                Browse(form, dataDir);
                // 数据文件在别的程序中打开（可写，只允许别人读）时也能读取
                List<FileStream> openFiles = DataFiles.Select(f => new FileStream(Path.Combine(dataDir, f), FileMode.Open, FileAccess.ReadWrite, FileShare.Read)).ToList();
                string lua;
                try
                {
                    lua = Convert(form);
                }
                finally
                {
                    // The streams close in finally so Dispose can still delete the folder if the
                    // conversion throws.
                    openFiles.ForEach(f => f.Dispose());
                }
                // The output may begin with a UTF-8 byte order mark, which is trimmed before
                // comparing.
                Assert.StartsWith("tbl = {\n\t[501] = {\n", lua.TrimStart('\uFEFF'));
                // By default the unidentified fields come from the num2 tables and the identified
                // ones from the idnum2 tables. slotCount 3 comes from item_db's Slots column, and
                // ClassNum 1 lines up with the row's View column.
                Assert.Equal(
                    "\t[1201] = {\n" +
                    "\t\tunidentifiedDisplayName = \"短剑\",\n" +
                    "\t\tunidentifiedResourceName = \"단검\",\n" +
                    "\t\tunidentifiedDescriptionName = {\n" +
                    "\t\t\t\"短剑，尚未鉴定。\",\n" +
                    "\t\t},\n" +
                    "\t\tidentifiedDisplayName = \"匕首\",\n" +
                    "\t\tidentifiedResourceName = \"나이프\",\n" +
                    "\t\tidentifiedDescriptionName = {\n" +
                    "\t\t\t\"一把\\\"锋利\\\"的小刀。\",\n" +
                    "\t\t\t\"攻击: 17\",\n" +
                    "\t\t},\n" +
                    "\t\tslotCount = 3,\n" +
                    "\t\tClassNum = 1", Item(lua, 1201));
                Assert.Contains("identifiedDisplayName = \"红色药水\",", Item(lua, 501));
                // 501 leaves Slots and View empty in item_db, so both are expected as 0.
                Assert.Contains("slotCount = 0,\n\t\tClassNum = 0", Item(lua, 501));
                Assert.Contains("\n}\n\nmain = function()\n\tfor ItemID,DESC in pairs(tbl) do\n", lua);
                Assert.EndsWith("\treturn true, \"good\"\nend\n", lua);
                // 注释、空行和不合格式的行都被跳过
                Assert.DoesNotContain("[1301]", lua);
                Assert.DoesNotContain("[1302]", lua);
            }
        }

        [Fact]
        public void Options_PickSlotSourceAndIdentifiedNames()
        {
            using (MainForm form = ShowMainForm())
            {
                Browse(form, dataDir);
                // Turning cb_UserDBSlot off switches slot counts to the slot table: 4 and 2
                // instead of 3 and 1.
                Check(form, "cb_UserDBSlot", false);
                string lua = Convert(form);
                Assert.Contains("slotCount = 4,", Item(lua, 1201));
                Assert.Contains("slotCount = 2,", Item(lua, 2301));
                Assert.Contains("unidentifiedDisplayName = \"短剑\",", Item(lua, 1201));

                Check(form, "cb_HideUnidentifiedDesc", true);
                // cb_HideUnidentifiedDesc alone leaves 1201's unidentified description as it was.
                Assert.Contains("\"短剑，尚未鉴定。\"", Item(Convert(form), 1201));

                // With cb_AllIdentified on, items of Type 4, 5 and 8 show their identified name
                // plus the suffix and their identified resource name. 501, of Type 0, keeps its
                // name.
                Check(form, "cb_AllIdentified", true);
                Check(form, "cb_HideUnidentifiedDesc", false);
                lua = Convert(form);
                Assert.Contains("unidentifiedDisplayName = \"匕首(未鉴定)\",\n\t\tunidentifiedResourceName = \"나이프\",", Item(lua, 1201));
                Assert.Contains("unidentifiedDisplayName = \"棉衬衫(未鉴定)\",", Item(lua, 2301));
                Assert.Contains("unidentifiedDisplayName = \"背包(未鉴定)\",", Item(lua, 10013));
                Assert.Contains("unidentifiedDisplayName = \"红色药水\",", Item(lua, 501));
                Assert.Contains("unidentifiedDescriptionName = {\n\t\t\t\"普通的衬衫。\",\n\t\t},", Item(lua, 2301));

                Check(form, "cb_HideUnidentifiedDesc", true);
                lua = Convert(form);
                // With both options on, equipment gets the fixed placeholder text, while 501 gets
                // its identified description.
                Assert.Contains("unidentifiedDescriptionName = {\n\t\t\t\"尚未鉴定。 可使用[放大镜]做鉴定。\",\n\t\t},", Item(lua, 1201));
                Assert.Contains("unidentifiedDescriptionName = {\n\t\t\t\"红色药水。\",\n\t\t\t\"恢复少量 HP。\",\n\t\t},", Item(lua, 501));
            }
        }

        [Fact]
        public void Convert_AgainWithAnotherDataFolderHoldsOnlyItsItems()
        {
            using (MainForm form = ShowMainForm())
            {
                Browse(form, dataDir);
                Convert(form);
                string otherDir = Path.Combine(dataDir, "other");
                Directory.CreateDirectory(otherDir);
                // Empty tables count as present and give no names, so only item_db's single row
                // can appear.
                foreach (string file in DataFiles)
                    File.WriteAllText(Path.Combine(otherDir, file), "");
                File.WriteAllText(Path.Combine(otherDir, "item_db.txt"), "909,Jellopy,Jellopy,3,6,,10,,,,,0xFFFFFFFF,63,2,,,,,,{},{},{}\n");
                Browse(form, otherDir);
                string lua = Convert(form);
                Assert.Contains("[909] = {", lua);
                // No item from the first conversion may carry over into the second.
                Assert.DoesNotContain("[1201]", lua);
            }
        }

        [Fact]
        public void Convert_StopsOnAMissingFileAndOnCancel()
        {
            using (MainForm form = ShowMainForm())
            {
                Browse(form, dataDir);
                string output = Path.Combine(dataDir, "iteminfo.lua");
                // Cancelling the save dialog must end quietly, with no message box and no file
                // written.
                Answer(Dismiss);
                Click(form, "btnStart");
                Assert.Empty(messages);
                Assert.False(File.Exists(output));

                File.Delete(Path.Combine(dataDir, "num2itemresnametable.txt"));
                Answer(Accept(output), Dismiss);
                Click(form, "btnStart");
                Assert.Equal(new[] { "很抱歉，num2itemresnametable.txt 文件不存在，无法进行转换！" }, messages);
                Assert.False(File.Exists(output));
                // Index 6 is num2itemresnametable.txt, the file just deleted, so the failed
                // conversion also refreshed the list.
                Assert.Equal("不存在", States(form)[6]);
            }
        }

        [Fact]
        public void About_ShowsProductAndVersion()
        {
            using (MainForm form = ShowMainForm())
            {
                string shown = null;
                Answer(about =>
                {
                    // All control texts are joined so the product and version can be found
                    // whichever labels hold them.
                    shown = string.Join("\n", about.Controls.Cast<Control>().Select(c => c.Text));
                    Click(about, "btnOK");
                });
                Click(form, "btnAbout");
                Assert.Contains("星海乐园 - 物品信息转换器", shown);
                Assert.Contains(typeof(MainForm).Assembly.GetName().Version.ToString(), shown);
                // Clicking OK must close and remove the About form.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is AboutForm);
            }
        }

        [Fact]
        public void Update_IsOfferedOnlyWhenTheServerHasANewerVersion()
        {
            using (MainForm form = ShowMainForm())
            {
                UpdateHelper helper = Field<UpdateHelper>(form, "m_UpdateHelper");
                Publish(helper, "99.0.0.0\nItemConverter.exe\n");
                string shown = null;
                Answer(update =>
                {
                    shown = string.Join("\n", update.Controls.Cast<Control>().Select(c => c.Text));
                    Click(update, "btnCancel");
                });
                Assert.True(WaitForCheckUpdate(helper, false)); // CheckUpdateTimer 启动后 3 秒检查
                Assert.Contains("99.0.0.0", shown);
                Assert.Contains(helper.CurrentVersion, shown);

                // A manifest with the current version must report no update.
                Publish(helper, helper.CurrentVersion + "\nItemConverter.exe\n");
                Assert.False(WaitForCheckUpdate(helper, true));

                // A URL that cannot be fetched must count as no update and open no UpdateForm.
                typeof(UpdateHelper).GetField("m_szUpdateUrl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(helper, "http://127.0.0.1:1/");
                Assert.False(WaitForCheckUpdate(helper, true));
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is UpdateForm);
            }
        }

        [Fact]
        public void Update_ReplacesTheListedFilesOnlyWhenAllArrive()
        {
            // target sits in the program folder. outside sits one level above it and must never be
            // created.
            string target = Path.Combine(Application.StartupPath, "ItemConverter.Tests.update");
            string outside = Path.Combine(Path.GetDirectoryName(Application.StartupPath), "ItemConverter.Tests.outside");
            File.WriteAllText(target, "old");
            // A directory in the program folder makes a mid-replacement write fail.
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "ItemConverter.Tests.dir"));
            try
            {
                using (MainForm form = ShowMainForm())
                {
                    UpdateHelper helper = Field<UpdateHelper>(form, "m_UpdateHelper");
                    // missing.dll is listed but never published, so the download stage fails
                    // before anything on disk changes.
                    Publish(helper, "99.0.0.0\nItemConverter.Tests.update\nmissing.dll\n", "ItemConverter.Tests.update");
                    // The Update click runs UpdateFiles synchronously; the failure message box is
                    // then dismissed.
                    Answer(update => Click(update, "btnUpdate"), Dismiss);
                    Assert.True(WaitForCheckUpdate(helper, true));
                    Assert.Equal(new[] { "更新文件失败，程序未做任何更改！" }, messages);
                    Assert.Equal("old", File.ReadAllText(target));
                    Assert.False(File.Exists(target + ".delete"));

                    // 替换中途拒绝访问（目标是一个目录）时改回旧文件；清单中程序目录之外的文件不下载也不写入
                    foreach (string szFileName in new[] { "ItemConverter.Tests.dir", "../ItemConverter.Tests.outside" })
                    {
                        // The .dir entry passes the path check and downloads, but writing onto the
                        // existing directory throws after target was already replaced, so rollback
                        // must restore it. The ../ entry fails the path check before any download.
                        Publish(helper, "99.0.0.0\nItemConverter.Tests.update\n" + szFileName + "\n", "ItemConverter.Tests.update", szFileName);
                        // Cancelling the dialog and calling UpdateFiles directly returns the
                        // result to the test instead of showing a message.
                        Answer(update => Click(update, "btnCancel"));
                        Assert.True(WaitForCheckUpdate(helper, true));
                        Assert.False(helper.UpdateFiles());
                        Assert.Equal("old", File.ReadAllText(target));
                        Assert.False(File.Exists(target + ".delete"));
                    }
                    Assert.False(File.Exists(outside));

                    Publish(helper, "99.0.0.0\nItemConverter.Tests.update\n", "ItemConverter.Tests.update");
                    Answer(update => Click(update, "btnCancel"));
                    Assert.True(WaitForCheckUpdate(helper, true));
                    Assert.True(helper.UpdateFiles()); // 立即更新(&U) 之后重新启动程序，测试不重启自己
                    Assert.Equal("new ItemConverter.Tests.update", File.ReadAllText(target));
                    // After success, the old content survives under the .delete name.
                    Assert.Equal("old", File.ReadAllText(target + ".delete"));
                }
                // A fresh MainForm start must remove the leftover .delete file.
                using (ShowMainForm())
                    Assert.False(File.Exists(target + ".delete"));
            }
            finally
            {
                // Cleanup runs even when an assertion fails; File.Delete does nothing for files
                // that are not there.
                File.Delete(target);
                File.Delete(target + ".delete");
                File.Delete(outside);
                Directory.Delete(Path.Combine(Application.StartupPath, "ItemConverter.Tests.dir"));
            }
        }
    }
}
