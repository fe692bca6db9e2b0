// Stand-in for the pendant framework: its controls, each the Windows Forms control it stands for.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.GTPU.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public enum ContentAlignmentDRAVEVIO { TopLeft, TopCenter, MiddleLeft, MiddleCenter, BottomCenter }
    public enum HorAlign { Left, Center, Right }
    public enum VerAlign { Top, Middle, Bottom }
    public enum LineStyle { Single, Solid, Dotted, Big }
    public enum ScrollImageSize { Small, Big }
    public enum SortOrder { None, Ascending, Descending }

    public static class TpsFont
    {
        public static readonly Font Font8b = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold);
        public static readonly Font Font9 = new Font(FontFamily.GenericSansSerif, 9f);
        public static readonly Font Font9b = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold);
        public static readonly Font Font10 = new Font(FontFamily.GenericSansSerif, 10f);
        public static readonly Font Font10b = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
        public static readonly Font Font12b = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);
        public static readonly Font Font14b = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
    }

    /// <summary>A caption; Title and Text are the same text.</summary>
    public class TpsLabel : Label
    {
        public TpsLabel()
        {
            AutoSize = false;
        }

        public string Title { get { return Text; } set { Text = value; } }
        public ContentAlignment TextAlignment { set { TextAlign = value; } }
        public bool Multiline { get; set; }
        public bool WordWrap { get; set; }
        public Color SelectionColor { get; set; }
    }

    public class Button : System.Windows.Forms.Button
    {
        public new ContentAlignmentDRAVEVIO TextAlign
        {
            set { base.TextAlign = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), value.ToString()); }
        }

        public BorderStyle BorderStyle
        {
            set { FlatStyle = value == BorderStyle.None ? FlatStyle.Flat : FlatStyle.Standard; }
        }

        public Color SelectionColor { get; set; }
    }

    public class RadioButton : System.Windows.Forms.RadioButton { }

    public class CheckBox : System.Windows.Forms.CheckBox { }

    public class GroupBox : System.Windows.Forms.GroupBox
    {
        public string Title { set { Text = value; } }
        public HorAlign HorizontalAlign { get; set; }
        public VerAlign VerticalAlign { get; set; }
        public LineStyle LineStyle { get; set; }
    }

    /// <summary>A state's value and its properties, such as the "Image" shown for it.</summary>
    public class StateObject : Dictionary<string, object>
    {
        public StateObject(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    /// <summary>A picture that shows the image of its selected state.</summary>
    public class PictureBox : System.Windows.Forms.PictureBox
    {
        private int _selectedStateIndex = -1;

        public PictureBox()
        {
            States = new List<StateObject>();
        }

        public List<StateObject> States { get; private set; }
        public StateObject UndefinedState { get; set; }
        public bool AllowMultipleStates { get; set; }
        public Color SelectionColor { get; set; }

        /// <summary>The state shown; an index outside States shows the undefined state.</summary>
        public int SelectedStateIndex
        {
            get { return _selectedStateIndex; }
            set
            {
                _selectedStateIndex = value;
                Show(value >= 0 && value < States.Count ? States[value] : UndefinedState);
            }
        }

        public StateObject SelectedStateValue
        {
            set
            {
                _selectedStateIndex = States.IndexOf(value);
                Show(value);
            }
        }

        private void Show(StateObject state)
        {
            object image;
            if (state != null && state.TryGetValue("Image", out image))
            {
                Image = (Image)image;
            }
        }
    }

    public class ListView : System.Windows.Forms.ListView
    {
        public ListView()
        {
            FullRowSelect = true;
            MultiSelect = false;
            HideSelection = false;
        }

        public ListViewItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? (ListViewItem)SelectedItems[0] : null; }
        }

        public new SortOrder Sorting
        {
            set { base.Sorting = (System.Windows.Forms.SortOrder)Enum.Parse(typeof(System.Windows.Forms.SortOrder), value.ToString()); }
        }

        public int ItemHeigth { get; set; }
        public float ListViewItemFont { set { Font = new Font(Font.FontFamily, value); } }
        public int listviewLoactionWidth { get; set; }
        public ScrollImageSize ScrollButtonSize { get; set; }
        public Color SelectionColor { get; set; }
        public bool SelectionEnabledOverScrollbuttons { get; set; }
        public int TopItemIndex { get; set; }
    }

    public class ListViewItem : System.Windows.Forms.ListViewItem
    {
        public ListViewItem(string text) : base(text) { }
    }

    public class ColumnHeader : System.Windows.Forms.ColumnHeader
    {
        public System.Collections.IComparer HeaderSorter { get; set; }
    }

    public class TabControl : System.Windows.Forms.TabControl
    {
        public BorderStyle BorderStyle { get; set; }
        public Color SelectionColor { get; set; }
    }

    public class TabPage : System.Windows.Forms.TabPage
    {
        public Color SelectionColor { get; set; }
    }

    public static class GTPUMessageBox
    {
        /// <summary>A modal message box; its answer goes to "closed" where one is given.</summary>
        public static DialogResult Show(Control owner, MessageBoxEventHandler closed, string text, string caption,
            MessageBoxIcon icon, MessageBoxButtons buttons, params object[] args)
        {
            DialogResult result = owner == null
                ? MessageBox.Show(text, caption, buttons, icon)
                : MessageBox.Show(owner, text, caption, buttons, icon);
            if (closed != null)
            {
                closed(owner, new MessageBoxEventArgs(result));
            }
            return result;
        }

        public static DialogResult Show(Control owner, MessageBoxEventHandler closed, string text, string caption, params object[] args)
        {
            return Show(owner, closed, text, caption, MessageBoxIcon.None, MessageBoxButtons.OK, args);
        }
    }
}
