// Stand-in for the Divelements.SandRibbon library, written from its callers in this project:
// the ribbon's widgets, each shown by a plain Windows Forms control (or as a menu item when it
// sits in a popup or the application menu).
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandRibbon
{
    public abstract class WidgetBase
    {
        internal Control control;
        private string text;
        private Image image;
        private bool enabled = true, visible = true, isChecked;

        public event EventHandler Activate;

        public string Text { get { return text; } set { text = value; update(); } }
        public Image Image { get { return image; } set { image = value; update(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; update(); } }
        public bool Visible { get { return visible; } set { visible = value; update(); } }
        public bool Checked { get { return isChecked; } set { isChecked = value; update(); } }
        public TextContentRelation TextContentRelation { get; set; }
        public SuperToolTip ToolTip { get; set; }
        public WidgetEdges Margin { get; set; }
        public WidgetEdges Padding { get; set; }
        public Size MinimumSize { get; set; }

        internal virtual void update()
        {
            if (control == null) return;
            control.Text = text;
            control.Enabled = enabled;
            control.Visible = visible;
        }

        internal virtual void click(Control at)
        {
            if (enabled && Activate != null) Activate(this, EventArgs.Empty);
        }

        internal ToolStripMenuItem menuItem()
        {
            return new ToolStripMenuItem(text, image, (s, e) => click(null)) { Checked = isChecked, Enabled = enabled, Visible = visible };
        }
    }

    public class WidgetCollection : Collection<WidgetBase>
    {
        private readonly Action<WidgetBase> added;

        internal WidgetCollection(Action<WidgetBase> added) { this.added = added; }

        public void AddRange(WidgetBase[] widgets)
        {
            foreach (WidgetBase w in widgets) Add(w);
        }

        protected override void InsertItem(int index, WidgetBase item)
        {
            base.InsertItem(index, item);
            if (added != null) added(item);
        }
    }

    /// <summary>A widget holding others in a row or column.</summary>
    public abstract class WidgetContainer : WidgetBase
    {
        internal readonly FlowLayoutPanel flow = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = new System.Windows.Forms.Padding(0) };

        public WidgetCollection Items { get; private set; }

        protected WidgetContainer()
        {
            control = flow;
            Items = new WidgetCollection(w => { if (w.control != null) flow.Controls.Add(w.control); });
        }
    }

    public class RibbonChunk : WidgetContainer
    {
        private readonly GroupBox box = new GroupBox { Margin = new System.Windows.Forms.Padding(1, 0, 1, 0) };

        public RibbonChunk()
        {
            box.Controls.Add(flow);
            flow.Location = new Point(3, 14);
            flow.SizeChanged += (s, e) => fit();
            // The caption area is the chunk's further-options launcher.
            box.Click += (s, e) => { if (FurtherOptions) click(box); };
            control = box;
            update();
        }

        public bool FurtherOptions { get; set; } = true;
        public Font Font { get { return box.Font; } set { box.Font = value; fit(); } }

        internal override void update()
        {
            base.update();
            fit();
        }

        /// <summary>As wide as its items or its caption, as high as the ribbon's page.</summary>
        private void fit()
        {
            box.Size = new Size(Math.Max(flow.Width + 6, TextRenderer.MeasureText(Text ?? "", box.Font).Width + 12), 104);
        }
    }

    public class StripLayout : WidgetContainer
    {
        public LayoutDirection LayoutDirection
        {
            get { return flow.FlowDirection == FlowDirection.TopDown ? LayoutDirection.Vertical : LayoutDirection.Horizontal; }
            set { flow.FlowDirection = value == LayoutDirection.Vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight; }
        }
        public bool CenterLayout { get; set; }
        public ItemJustification ItemJustification { get; set; }
    }

    public class ButtonGroup : WidgetContainer { }

    public class StatusBarStrip : WidgetContainer { }

    public class QuickAccessToolBar : WidgetContainer { }

    public class Gallery : WidgetContainer
    {
        public Guid Guid { get; set; }
        public bool Stretch { get; set; }
    }

    public class Menu : WidgetContainer { }

    /// <summary>Drops down under its button as a context menu of its menus' and galleries' items.</summary>
    public class Popup : WidgetContainer
    {
        private readonly ContextMenuStrip strip = new ContextMenuStrip();

        public event BeforePopupEventHandler BeforePopup;

        internal void show(Control at)
        {
            if (BeforePopup != null) BeforePopup(this, new BeforePopupEventArgs());
            strip.Items.Clear();
            foreach (WidgetContainer group in Items)
            {
                if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                foreach (WidgetBase w in group.Items) strip.Items.Add(w.menuItem());
            }
            strip.Show(at, new Point(0, at.Height));
        }
    }

    public class Button : WidgetBase
    {
        private readonly System.Windows.Forms.Button button = new System.Windows.Forms.Button
        {
            AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, TextImageRelation = TextImageRelation.ImageAboveText,
            Margin = new System.Windows.Forms.Padding(1), Padding = new System.Windows.Forms.Padding(1), MinimumSize = new Size(22, 22)
        };

        public Button()
        {
            control = button;
            button.Click += (s, e) => click(button);
            update();
        }

        public Popup PopupWidget { get; set; }
        public DropDownStyle DropDownStyle { get; set; }

        internal override void update()
        {
            base.update();
            button.Image = Image;
            button.BackColor = Checked ? Color.LightSteelBlue : SystemColors.Control;
        }

        internal override void click(Control at)
        {
            if (PopupWidget != null && Enabled) PopupWidget.show(at);
            else base.click(at);
        }
    }

    public class MenuItem : WidgetBase { }

    public class MainMenuItem : WidgetBase
    {
        public string GroupName { get; set; }
    }

    public class GalleryButton : WidgetBase
    {
        public GalleryButton() { }
        public GalleryButton(string text) { Text = text; }
    }

    public class Separator : WidgetBase
    {
        public Separator()
        {
            control = new System.Windows.Forms.Label { AutoSize = false, BorderStyle = BorderStyle.Fixed3D, Size = new Size(2, 76) };
        }

        public Keys Shortcut { get; set; }
    }

    public class Label : WidgetBase
    {
        public Label()
        {
            control = new System.Windows.Forms.Label { AutoSize = true, Margin = new System.Windows.Forms.Padding(2, 4, 2, 2) };
        }

        public int TextSpace { get; set; }
    }

    public class Hyperlink : WidgetBase
    {
        public Hyperlink()
        {
            LinkLabel link = new LinkLabel { AutoSize = true, Margin = new System.Windows.Forms.Padding(2, 4, 2, 2) };
            link.LinkClicked += (s, e) => click(link);
            control = link;
        }

        public Alignment LabelAlignment { get; set; }
        public bool Underline { get; set; }
    }

    public class CheckBox : WidgetBase
    {
        private readonly System.Windows.Forms.CheckBox box = new System.Windows.Forms.CheckBox { AutoSize = true, Margin = new System.Windows.Forms.Padding(2, 1, 2, 1) };

        public event EventHandler CheckedChanged;

        public CheckBox()
        {
            control = box;
            box.CheckedChanged += (s, e) =>
            {
                Checked = box.Checked;
                if (CheckedChanged != null) CheckedChanged(this, e);
            };
        }

        internal override void update()
        {
            base.update();
            box.Checked = Checked;
        }
    }

    /// <summary>A caption and a real Windows Forms combo box.</summary>
    public class WindowsComboBox : WidgetBase
    {
        private readonly System.Windows.Forms.Label caption = new System.Windows.Forms.Label { AutoSize = true, Margin = new System.Windows.Forms.Padding(2, 5, 0, 0) };

        public event EventHandler SelectedIndexChanged;

        public WindowsComboBox()
        {
            ComboBox = new System.Windows.Forms.ComboBox { Margin = new System.Windows.Forms.Padding(2, 1, 2, 1) };
            ComboBox.SelectedIndexChanged += (s, e) => { if (SelectedIndexChanged != null) SelectedIndexChanged(this, e); };
            FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = new System.Windows.Forms.Padding(0) };
            row.Controls.Add(caption);
            row.Controls.Add(ComboBox);
            control = row;
        }

        public System.Windows.Forms.ComboBox ComboBox { get; private set; }
        public System.Windows.Forms.ComboBox.ObjectCollection Items { get { return ComboBox.Items; } }
        public ComboBoxStyle DropDownStyle { get { return ComboBox.DropDownStyle; } set { ComboBox.DropDownStyle = value; } }
        public int SelectedIndex { get { return ComboBox.SelectedIndex; } set { ComboBox.SelectedIndex = value; } }
        public int ControlWidth { get { return ComboBox.Width; } set { ComboBox.Width = value; } }

        internal override void update()
        {
            base.update();
            caption.Text = Text;
        }
    }

    /// <summary>The ribbon's own combo box: its items are gallery buttons, its Value the chosen one's text.</summary>
    public class ComboBox : WidgetBase
    {
        private readonly System.Windows.Forms.ComboBox box = new System.Windows.Forms.ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60, Margin = new System.Windows.Forms.Padding(2, 4, 2, 1) };
        private WidgetBase selectedItem;
        private bool selecting;

        public event EventHandler SelectedItemChanged;

        public ComboBox()
        {
            control = box;
            Items = new WidgetCollection(w => box.Items.Add(w.Text ?? ""));
            box.SelectedIndexChanged += (s, e) => { if (!selecting) SelectedItem = box.SelectedIndex < 0 ? null : Items[box.SelectedIndex]; };
        }

        public WidgetCollection Items { get; private set; }

        internal override void update()
        {
            // The box shows the selected item, not the widget's text.
            box.Enabled = Enabled;
            box.Visible = Visible;
        }

        public string Value { get { return selectedItem == null ? null : selectedItem.Text; } }
        public Size DisplaySize { get; set; }
        public Size DropDownSize { get; set; }
        public Guid Guid { get; set; }

        public WidgetBase SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                selecting = true;
                box.SelectedIndex = Items.IndexOf(value);
                selecting = false;
                if (SelectedItemChanged != null) SelectedItemChanged(this, EventArgs.Empty);
            }
        }
    }
}
