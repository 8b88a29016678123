// Stand-in for the Divelements.SandRibbon library, written from its callers in this project:
// the ribbon window, the ribbon with its tabs, editing contexts and application menu, and the
// status bar, built on plain Windows Forms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Divelements.SandRibbon.Rendering;

namespace Divelements.SandRibbon
{
    /// <summary>A form whose title is "ApplicationText - WindowText".</summary>
    public class RibbonForm : Form
    {
        private string applicationText, windowText;

        public string ApplicationText { get { return applicationText; } set { applicationText = value; setTitle(); } }
        public string WindowText { get { return windowText; } set { windowText = value; setTitle(); } }

        private void setTitle()
        {
            Text = string.Join(" - ", new[] { applicationText, windowText }.Where(s => !string.IsNullOrEmpty(s)));
        }
    }

    public class RibbonManager : Component
    {
        public RibbonManager(IContainer container) { container.Add(this); }

        public Form OwnerForm { get; set; }
        public RibbonRenderer Renderer { get; set; } = new RibbonRenderer();
    }

    /// <summary>
    /// Docked at the top: a header row (application button, quick-access buttons, one button per
    /// shown tab, help button) over the selected tab's page.
    /// </summary>
    public class Ribbon : Control
    {
        private const int headerHeight = 36;
        private readonly FlowLayoutPanel header = new FlowLayoutPanel { WrapContents = false };
        private readonly System.Windows.Forms.Button applicationButton = new System.Windows.Forms.Button { Size = new Size(40, 34), Margin = new Padding(1), Text = "File" };
        private readonly List<RibbonTab> tabs = new List<RibbonTab>();
        private RibbonTab selectedTab;
        private string activeEditingContext;
        private ApplicationMenu applicationMenu;
        private QuickAccessToolBar toolBar;

        public Ribbon()
        {
            Dock = DockStyle.Top;
            BackColor = SystemColors.Control;
            applicationButton.Click += (s, e) => applicationMenu.show(applicationButton);
            header.Controls.Add(applicationButton);
            Controls.Add(header);
            Controls.Add(HelpButton.control);
        }

        public Button HelpButton { get; } = new Button { Text = "?" };
        public bool HelpVisible { get { return HelpButton.Visible; } set { HelpButton.Visible = value; } }
        public string HelpText { get; set; }
        public List<EditingContext> EditingContexts { get; } = new List<EditingContext>();
        public RibbonManager Manager { get; set; }
        public SuperToolTip ApplicationToolTip { get; set; }
        public string ApplicationButtonQuickAccessKey { get; set; }
        public bool AllowMinimize { get; set; }
        public bool AutoContextMenu { get; set; }

        public Image ApplicationImage
        {
            get { return applicationButton.Image; }
            set { applicationButton.Image = value; applicationButton.Text = value == null ? "File" : ""; }
        }

        public ApplicationMenu ApplicationMenu
        {
            get { return applicationMenu; }
            set { applicationMenu = value; PerformLayout(); }
        }

        public QuickAccessToolBar ToolBar
        {
            get { return toolBar; }
            set
            {
                if (toolBar != null) header.Controls.Remove(toolBar.control);
                toolBar = value;
                if (toolBar == null) return;
                header.Controls.Add(toolBar.control);
                header.Controls.SetChildIndex(toolBar.control, 1);
            }
        }

        /// <summary>The editing context whose tabs show, or null.</summary>
        public EditingContext ActiveEditingContext
        {
            get { return EditingContexts.FirstOrDefault(c => c.reference == activeEditingContext); }
        }

        public void SetEditingContext(string reference)
        {
            SetEditingContext(reference, EditingContextSelectionAction.None);
        }

        public void SetEditingContext(string reference, EditingContextSelectionAction action)
        {
            activeEditingContext = reference;
            updateTabs();
        }

        public RibbonTab SelectedTab
        {
            get { return selectedTab; }
            set { selectedTab = value; updateTabs(); }
        }

        private bool shown(RibbonTab t)
        {
            return t.EditingContextReference == null || t.EditingContextReference == activeEditingContext;
        }

        internal void updateTabs()
        {
            if (selectedTab == null || !shown(selectedTab)) selectedTab = tabs.FirstOrDefault(shown);
            foreach (RibbonTab t in tabs)
            {
                EditingContext context = EditingContexts.FirstOrDefault(c => c.reference == t.EditingContextReference);
                t.header.Visible = shown(t);
                t.header.BackColor = t == selectedTab ? SystemColors.Window : context != null ? context.color : SystemColors.Control;
                t.Visible = t == selectedTab;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            RibbonTab tab = e.Control as RibbonTab;
            if (tab == null) return;
            tabs.Add(tab);
            header.Controls.Add(tab.header);
            tab.header.Click += (s, a) => SelectedTab = tab;
            updateTabs();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            applicationButton.Visible = applicationMenu != null && applicationMenu.Visible;
            applicationButton.Enabled = applicationMenu != null && applicationMenu.Enabled;
            header.SetBounds(0, 0, Width - 30, headerHeight);
            HelpButton.control.Location = new Point(Width - 28, 6);
            foreach (RibbonTab t in tabs) t.SetBounds(0, headerHeight, Width, Height - headerHeight);
        }
    }

    /// <summary>One page of the ribbon: its chunks side by side.</summary>
    public class RibbonTab : FlowLayoutPanel
    {
        internal readonly System.Windows.Forms.Button header = new System.Windows.Forms.Button { AutoSize = true, FlatStyle = FlatStyle.Flat, Margin = new Padding(1, 8, 1, 0) };
        private string editingContextReference;

        public RibbonTab()
        {
            WrapContents = false;
            Padding = new Padding(1);
            Chunks = new WidgetCollection(w => Controls.Add(w.control));
        }

        public WidgetCollection Chunks { get; private set; }
        public RibbonManager Manager { get; set; }

        public string EditingContextReference
        {
            get { return editingContextReference; }
            set
            {
                editingContextReference = value;
                Ribbon ribbon = Parent as Ribbon;
                if (ribbon != null) ribbon.updateTabs();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            header.Text = Text;
        }
    }

    public class EditingContext
    {
        internal readonly string reference;
        internal readonly Color color;

        /// <summary>
        /// The text argument is dropped, so a context's tabs are only tinted in its colour; in
        /// SandRibbon that text is shown as a caption over the context's tabs.
        /// </summary>
        public EditingContext(string text, string reference, Color color)
        {
            this.reference = reference;
            this.color = color;
        }
    }

    /// <summary>Opened by the application button: its main menu items, then the recent documents.</summary>
    public class ApplicationMenu
    {
        private readonly ContextMenuStrip strip = new ContextMenuStrip();

        public event DocumentInformationEventHandler LoadDocument;

        public WidgetCollection Items { get; } = new WidgetCollection(null);
        public RecentDocumentCollection RecentDocuments { get; } = new RecentDocumentCollection();
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool AutoCloseForm { get; set; }
        public bool DisplayAreaVisible { get; set; }
        /// <summary>
        /// ExitButtonVisible and OptionsButtonVisible are only stored, and show never adds either
        /// button; in SandRibbon they show Exit and Options buttons at the foot of the application
        /// menu.
        /// </summary>
        public bool ExitButtonVisible { get; set; }
        public bool OptionsButtonVisible { get; set; }
        public Image ExitButtonImage { get; set; }
        public Image OptionsButtonImage { get; set; }
        public string RecentDocumentsHeading { get; set; }

        internal void show(Control at)
        {
            strip.Items.Clear();
            foreach (WidgetBase w in Items) strip.Items.Add(w.menuItem());
            if (RecentDocuments.paths.Count > 0) strip.Items.Add(new ToolStripSeparator());
            foreach (string path in RecentDocuments.paths)
            {
                string p = path;
                strip.Items.Add(new ToolStripMenuItem(p, null, (s, e) =>
                {
                    if (LoadDocument != null) LoadDocument(this, new DocumentInformationEventArgs(new RecentDocument(p)));
                }));
            }
            strip.Show(at, new Point(0, at.Height));
        }
    }

    /// <summary>The recent documents, newest first; its state is the paths one a line.</summary>
    public class RecentDocumentCollection
    {
        internal List<string> paths = new List<string>();

        public void Add(string path)
        {
            paths.Remove(path);
            paths.Insert(0, path);
            if (paths.Count > 10) paths.RemoveAt(10);
        }

        public void Remove(string path) { paths.Remove(path); }

        public string GetState() { return string.Join("\n", paths); }

        public void SetState(string state)
        {
            paths = state.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }

    public class RecentDocument
    {
        public RecentDocument(string path) { Path = path; }

        public string Path { get; private set; }
    }

    public class StatusBar : Control
    {
        private StatusBarStrip mainStrip;

        public StatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 22;
            BackColor = SystemColors.Control;
        }

        public StatusBarStrip MainStrip
        {
            get { return mainStrip; }
            set
            {
                Controls.Clear();
                mainStrip = value;
                if (value != null) Controls.Add(value.control);
            }
        }
        public StatusBarStrip ExtendedStrip { get; set; }
        public RibbonManager Manager { get; set; }
    }
}
