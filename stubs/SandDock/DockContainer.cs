// Stand-in for the TD.SandDock docking library, written from its callers in this project:
// the side containers, the document area and the floating window.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
    /// <summary>
    /// A side of the form holding tool windows as tabs under a caption (title, collapse, float and
    /// close buttons), with a splitter to resize it.
    /// </summary>
    public class DockContainer : Panel
    {
        internal readonly SandDockManager manager;
        internal readonly ContainerDockLocation side;
        internal readonly TabControl tabs = new TabControl();
        internal readonly Panel caption = new Panel();
        internal readonly Splitter splitter;
        private readonly Label title = new Label();
        private readonly Label collapseButton;
        private readonly Label floatButton;
        private readonly Label closeButton;
        private int contentSize;
        private bool collapsed;

        internal DockContainer(SandDockManager manager, ContainerDockLocation side, int size)
        {
            this.manager = manager;
            this.side = side;
            contentSize = size;

            tabs.Dock = DockStyle.Fill;
            tabs.Alignment = side == ContainerDockLocation.Center ? TabAlignment.Top : TabAlignment.Bottom;
            tabs.SelectedIndexChanged += delegate
            {
                refresh();
                if (!manager.busy && Current != null) manager.setActive(Current);
            };
            tabs.MouseUp += tabs_MouseUp;
            tabs.MouseDoubleClick += delegate { if (Current != null && Current.DockingRules.AllowFloat) Current.OpenFloating(); };

            layCaption(caption, title);
            title.MouseDown += delegate { if (Current != null) Current.Activate(); };
            collapseButton = captionButton(caption, "-", delegate { Collapsed = !Collapsed; });
            floatButton = captionButton(caption, "^", delegate { Current.OpenFloating(); });
            closeButton = captionButton(caption, "x", delegate { Current.Close(); });

            Controls.Add(tabs);
            Controls.Add(caption);

            switch (side)
            {
                case ContainerDockLocation.Left: Dock = DockStyle.Left; break;
                case ContainerDockLocation.Right: Dock = DockStyle.Right; break;
                case ContainerDockLocation.Top: Dock = DockStyle.Top; break;
                case ContainerDockLocation.Bottom: Dock = DockStyle.Bottom; break;
                default: Dock = DockStyle.Fill; break;
            }
            if (side != ContainerDockLocation.Center)
            {
                splitter = new Splitter();
                splitter.Dock = Dock;
                splitter.SplitterMoved += delegate { contentSize = vertical ? Width : Height; };
            }
            applySize();
        }

        /// <summary>Width of a left or right side, height of a top or bottom one.</summary>
        public int ContentSize
        {
            get { return contentSize; }
            set { contentSize = value; applySize(); }
        }

        internal bool Collapsed
        {
            get { return collapsed; }
            set
            {
                collapsed = value;
                tabs.Visible = !value;
                if (splitter != null) splitter.Visible = !value;
                collapseButton.Text = value ? "+" : "-";
                refresh();
                applySize();
            }
        }

        internal DockControl Current
        {
            get { return tabs.SelectedTab == null ? null : (DockControl)tabs.SelectedTab.Controls[0]; }
        }

        internal DockControl[] dockControls()
        {
            DockControl[] a = new DockControl[tabs.TabCount];
            for (int i = 0; i < a.Length; i++) a[i] = (DockControl)tabs.TabPages[i].Controls[0];
            return a;
        }

        internal void add(DockControl dc)
        {
            TabPage page = new TabPage(dc.TabText);
            dc.Dock = DockStyle.Fill;
            page.Controls.Add(dc);
            dc.container = this;
            tabs.TabPages.Add(page);
            tabs.SelectedTab = page;
            refresh();
        }

        internal void remove(DockControl dc)
        {
            TabPage page = (TabPage)dc.Parent;
            page.Controls.Remove(dc);
            dc.container = null;
            tabs.TabPages.Remove(page);
            page.Dispose();
            refresh();
        }

        internal void refresh()
        {
            foreach (TabPage page in tabs.TabPages) page.Text = ((DockControl)page.Controls[0]).TabText;
            DockControl c = Current;
            title.Text = c == null ? "" : c.TabText;
            collapseButton.Visible = side != ContainerDockLocation.Center;
            floatButton.Visible = !collapsed && c != null && c.DockingRules.AllowFloat;
            closeButton.Visible = !collapsed && c != null && c.AllowClose;
        }

        private bool vertical
        {
            get { return side == ContainerDockLocation.Left || side == ContainerDockLocation.Right; }
        }

        private void applySize()
        {
            if (side == ContainerDockLocation.Center) return;
            int size = collapsed ? caption.Height : contentSize;
            if (vertical) Width = size; else Height = size;
        }

        /// <summary>A right click on a tab asks for its context menu; a left click makes it active.</summary>
        private void tabs_MouseUp(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < tabs.TabCount; i++)
            {
                if (!tabs.GetTabRect(i).Contains(e.Location)) continue;
                DockControl dc = (DockControl)tabs.TabPages[i].Controls[0];
                if (e.Button == MouseButtons.Right) manager.showContextMenu(dc);
                else manager.setActive(dc);
            }
        }

        /// <summary>A caption bar along the top, its title filling it.</summary>
        internal static void layCaption(Panel caption, Label title)
        {
            caption.Dock = DockStyle.Top;
            caption.Height = 20;
            caption.BackColor = SystemColors.ActiveCaption;
            title.Dock = DockStyle.Fill;
            title.ForeColor = SystemColors.ActiveCaptionText;
            title.TextAlign = ContentAlignment.MiddleLeft;
            caption.Controls.Add(title);
        }

        /// <summary>A small clickable box at the right of a caption (a Label, which Mono draws legibly at this size).</summary>
        internal static Label captionButton(Control caption, string text, EventHandler click)
        {
            Label b = new Label();
            b.Text = text;
            b.Width = 18;
            b.Dock = DockStyle.Right;
            b.TextAlign = ContentAlignment.MiddleCenter;
            b.BorderStyle = BorderStyle.FixedSingle;
            b.BackColor = SystemColors.Control;
            b.Click += click;
            caption.Controls.Add(b);
            return b;
        }
    }

    /// <summary>The document area: documents as tabs along its top, float and close buttons at its right.</summary>
    public class DocumentContainer : DockContainer
    {
        internal DocumentContainer(SandDockManager manager) : base(manager, ContainerDockLocation.Center, 0)
        {
            caption.Dock = DockStyle.None;
            caption.BackColor = SystemColors.Control;
            caption.Bounds = new Rectangle(Width - 38, 1, 36, caption.Height);
            caption.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            caption.BringToFront();
        }
    }

    /// <summary>The window a floating control lives in, under a caption with dock and close buttons.</summary>
    internal class FloatForm : Form
    {
        private readonly DockControl dc;
        private readonly Label title = new Label();

        internal FloatForm(DockControl dc, Rectangle bounds)
        {
            this.dc = dc;
            SandDockManager manager = dc.Manager;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;

            Panel caption = new Panel();
            DockContainer.layCaption(caption, title);
            ContainerDockLocation? side = dc.dockSide();
            if (side != null)
            {
                DockContainer.captionButton(caption, "v", delegate
                {
                    manager.place(dc, side == ContainerDockLocation.Center ? DockSituation.Document : DockSituation.Docked, side.Value);
                    dc.Activate();
                });
            }
            if (dc.AllowClose) DockContainer.captionButton(caption, "x", delegate { dc.Close(); });

            dc.Dock = DockStyle.Fill;
            Controls.Add(dc);
            Controls.Add(caption);
            dc.floatForm = this;

            if (bounds.IsEmpty)
            {
                Size size = dc.FloatingSize.IsEmpty ? new Size(dc.Width, dc.Height + caption.Height) : dc.FloatingSize;
                Form owner = manager.OwnerForm;
                Point at = owner == null ? new Point(100, 100) : new Point(owner.Left + Math.Max(0, (owner.Width - size.Width) / 2), owner.Top + Math.Max(0, (owner.Height - size.Height) / 2));
                // Each window floating already moves the new one down and right, so none hides another.
                int cascade = 30 * (manager.GetDockControls(DockSituation.Floating).Length - 1);
                bounds = new Rectangle(at.X + cascade, at.Y + cascade, size.Width, size.Height);
            }
            Bounds = bounds;
            Owner = manager.OwnerForm;
            refresh();
            Show();
        }

        internal void refresh()
        {
            Text = dc.TabText;
            title.Text = dc.TabText;
        }

        /// <summary>Closing the window closes the control, which may cancel.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (dc.floatForm == this && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                BeginInvoke((MethodInvoker)dc.Close);
            }
            base.OnFormClosing(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (dc.floatForm == this) dc.Manager.setActive(dc);
        }
    }
}
