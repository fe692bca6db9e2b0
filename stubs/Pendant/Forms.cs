// Stand-in for the pendant framework: the views (TpsForm, TpsControl) with their title bar and their
// menu bar along the bottom, and the menu items.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    /// <summary>
    /// A pendant view. Its title bar sits just above it and its menu bar just below it, in the
    /// window that holds the view.
    /// </summary>
    public class TpsForm : UserControl
    {
        public const int TitleBarHeight = 28;
        public const int MenuBarHeight = 44;

        private readonly Label _titleBar = new Label
        {
            BackColor = Color.LightSteelBlue, ForeColor = Color.Black,
            TextAlign = ContentAlignment.MiddleLeft, Font = TpsFont.Font12b
        };
        private readonly MenuBar _menuBar;

        public TpsForm()
        {
            MainMenu = new MainMenu();
            _menuBar = new MenuBar(MainMenu);
        }

        public event EventHandler Closed;

        public MainMenu MainMenu { get; private set; }

        public bool TitleBarVisible
        {
            set { _titleBar.Visible = value; }
        }

        public Color TitleBarColor
        {
            set { _titleBar.BackColor = value; }
        }

        /// <summary>Shows this view over its owner, in the owner's window.</summary>
        public void ShowMe(Control owner)
        {
            Bounds = owner.Bounds;
            Parent = owner.Parent;
            Visible = true;
            BringToFront();
            _titleBar.BringToFront();
            _menuBar.BringToFront();
        }

        protected void CloseMe()
        {
            Parent = null;
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _titleBar.Text = Text;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            _titleBar.Parent = Parent;
            _menuBar.Parent = Parent;
            PlaceBars();
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            PlaceBars();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            PlaceBars();
        }

        private void PlaceBars()
        {
            _titleBar.Bounds = new Rectangle(Left, Top - TitleBarHeight, Width, TitleBarHeight);
            _menuBar.Bounds = new Rectangle(Left, Bottom, Width, MenuBarHeight);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _titleBar.Dispose();
                _menuBar.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class TpsControl : UserControl { }

    public class MainMenu
    {
        public MainMenu()
        {
            MenuItems = new MenuItemCollection();
        }

        public MenuItemCollection MenuItems { get; private set; }
    }

    public class MenuItemCollection : Collection<MenuItem>
    {
        /// <summary>Raised when an item is added or removed, or an item's look changes.</summary>
        internal event EventHandler Changed;

        protected override void InsertItem(int index, MenuItem item)
        {
            base.InsertItem(index, item);
            item.Changed += OnChanged;
            OnChanged(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Changed -= OnChanged;
            base.RemoveItem(index);
            OnChanged(this, EventArgs.Empty);
        }

        private void OnChanged(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }
    }

    public class MenuItem : Component
    {
        private string _text;
        private Image _image;
        private bool _enabled = true, _checked, _pressed;

        public MenuItem()
        {
            MenuItems = new MenuItemCollection();
            Width = 128;
        }

        public event EventHandler Click;
        internal event EventHandler Changed;

        public MenuItemCollection MenuItems { get; private set; }
        public string Text { get { return _text; } set { _text = value; OnChanged(); } }
        public Image Image { get { return _image; } set { _image = value; OnChanged(); } }
        public Image ImageSelected { get; set; }
        public bool Enabled { get { return _enabled; } set { _enabled = value; OnChanged(); } }
        public bool Checked { get { return _checked; } set { _checked = value; OnChanged(); } }
        public bool Pressed { get { return _pressed; } set { _pressed = value; OnChanged(); } }
        /// <summary>A toggle item flips Pressed on each click, before Click is raised.</summary>
        public bool Toggle { get; set; }
        public bool DockToRight { get; set; }
        public int Index { get; set; }
        public int Width { get; set; }

        internal void PerformClick()
        {
            if (!Enabled)
            {
                return;
            }
            if (Toggle)
            {
                Pressed = !Pressed;
            }
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Shows a view's menu items in a row; an item with items of its own opens them as a popup list.</summary>
    internal class MenuBar : Control
    {
        private readonly MainMenu _menu;

        public MenuBar(MainMenu menu)
        {
            _menu = menu;
            _menu.MenuItems.Changed += delegate
            {
                if (InvokeRequired) BeginInvoke(new MethodInvoker(Invalidate));
                else Invalidate();
            };
            BackColor = SystemColors.ControlDark;
            Font = TpsFont.Font10b;
            DoubleBuffered = true;
        }

        /// <summary>Items from the left in order; items docked to the right, in order, at the right end.</summary>
        private Rectangle[] Cells()
        {
            int count = _menu.MenuItems.Count, left = 0, right = Width;
            Func<MenuItem, int> cellWidth = item => Math.Min(item.Width, Width / Math.Max(count, 5));
            Rectangle[] cells = new Rectangle[count];
            foreach (MenuItem item in _menu.MenuItems)
            {
                if (item.DockToRight) right -= cellWidth(item);
            }
            for (int i = 0; i < count; i++)
            {
                MenuItem item = _menu.MenuItems[i];
                int width = cellWidth(item);
                if (item.DockToRight)
                {
                    cells[i] = new Rectangle(right, 0, width, Height);
                    right += width;
                }
                else
                {
                    cells[i] = new Rectangle(left, 0, width, Height);
                    left += width;
                }
            }
            return cells;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle[] cells = Cells();
            for (int i = 0; i < cells.Length; i++)
            {
                MenuItem item = _menu.MenuItems[i];
                Rectangle cell = Rectangle.Inflate(cells[i], -2, -3);
                e.Graphics.FillRectangle(item.Pressed || item.Checked ? SystemBrushes.Highlight : SystemBrushes.Control, cell);
                e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, cell);
                if (item.Image != null && string.IsNullOrEmpty(item.Text))
                {
                    Rectangle image = new Rectangle(cell.X + (cell.Width - 32) / 2, cell.Y + (cell.Height - 32) / 2, 32, 32);
                    if (item.Enabled) e.Graphics.DrawImage(item.Image, image);
                    else ControlPaint.DrawImageDisabled(e.Graphics, item.Image, image.X, image.Y, BackColor);
                }
                else
                {
                    TextRenderer.DrawText(e.Graphics, item.Text, Font, cell, item.Enabled ? ForeColor : SystemColors.GrayText,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Rectangle[] cells = Cells();
            for (int i = 0; i < cells.Length; i++)
            {
                MenuItem item = _menu.MenuItems[i];
                if (!cells[i].Contains(e.Location) || !item.Enabled)
                {
                    continue;
                }
                if (item.MenuItems.Count == 0)
                {
                    item.PerformClick();
                }
                else
                {
                    ContextMenuStrip popup = new ContextMenuStrip { Font = Font };
                    AddItems(popup.Items, item.MenuItems);
                    popup.Show(this, new Point(cells[i].X, 0), ToolStripDropDownDirection.AboveRight);
                }
            }
        }

        private static void AddItems(ToolStripItemCollection target, MenuItemCollection items)
        {
            foreach (MenuItem item in items)
            {
                MenuItem source = item;
                ToolStripMenuItem entry = new ToolStripMenuItem(item.Text, item.Image)
                {
                    Enabled = item.Enabled, Checked = item.Checked || item.Pressed
                };
                if (item.MenuItems.Count > 0)
                {
                    AddItems(entry.DropDownItems, item.MenuItems);
                }
                else
                {
                    entry.Click += delegate { source.PerformClick(); };
                }
                target.Add(entry);
            }
        }
    }
}
