// Stand-in for DevExpress.XtraTreeList: a flat list of rows and columns on a Windows Forms ListView.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public class CustomDrawNodeCellEventArgs : System.EventArgs
    {
        public CustomDrawNodeCellEventArgs(string cellText, Color foreColor)
        {
            CellText = cellText;
            Appearance = new DevExpress.Utils.AppearanceObject { ForeColor = foreColor };
        }
        public string CellText { get; private set; }
        public DevExpress.Utils.AppearanceObject Appearance { get; private set; }
    }

    public class TreeList : ListView, ISupportInitialize
    {
        public TreeList()
        {
            View = View.Details;
            FullRowSelect = true;
            HeaderStyle = ColumnHeaderStyle.Nonclickable;
            Nodes = new TreeListNodes(this);
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsView = new TreeListOptionsView();
        }

        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public TreeListNodes Nodes { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }

        public void BeginUnboundLoad() { BeginUpdate(); }
        public void EndUnboundLoad() { EndUpdate(); }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Here parentNodeId is ignored and the row is added flat, whereas DevExpress uses it to
        /// place the new node under a parent.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId)
        {
            return AppendNode(nodeData, null, CheckState.Unchecked);
        }

        // Rows have no parents here; each cell's colour is asked of CustomDrawNodeCell as it is added.
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, CheckState nodeState)
        {
            ListViewItem item = new ListViewItem { UseItemStyleForSubItems = false };
            object[] cells = (object[])nodeData;
            for (int i = 0; i < cells.Length; i++)
            {
                ListViewItem.ListViewSubItem cell = i == 0 ? item.SubItems[0] : item.SubItems.Add("");
                cell.Text = System.Convert.ToString(cells[i]);
                CustomDrawNodeCellEventArgs e = new CustomDrawNodeCellEventArgs(cell.Text, ForeColor);
                if (CustomDrawNodeCell != null)
                    CustomDrawNodeCell(this, e);
                cell.ForeColor = e.Appearance.ForeColor;
            }
            Items.Add(item);
            // The returned node is empty and not linked to the row just added, unlike DevExpress,
            // where it is that row's node.
            return new TreeListNode();
        }
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; }
    }

    public class TreeListOptionsView
    {
        public bool ShowIndicator { get; set; }
        public bool ShowRoot { get; set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode { }

    public class TreeListNodes
    {
        public TreeListNodes(TreeList treeList) { TreeList = treeList; }
        public TreeList TreeList { get; private set; }
        public void Clear() { TreeList.Items.Clear(); }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : ColumnHeader
    {
        public TreeListColumn() { OptionsColumn = new TreeListOptionsColumn(); }
        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }
        public string FieldName { get; set; }
        /// <summary>
        /// Visible and VisibleIndex are only stored and neither hide nor reorder the ListView
        /// column, as they do in DevExpress.
        /// </summary>
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; private set; }
    }

    public class TreeListOptionsColumn
    {
        public bool AllowSort { get; set; }
        public bool ReadOnly { get; set; }
    }
}

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public Color ForeColor { get; set; }
    }
}
