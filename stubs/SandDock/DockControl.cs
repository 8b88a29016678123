// Stand-in for the TD.SandDock docking library, written from its callers in this project:
// the dockable control, its tool-window and tabbed-document kinds.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
    /// <summary>
    /// A control the manager places docked at a side of the form, as a tab of the document area,
    /// or floating in a window of its own.
    /// </summary>
    public class DockControl : UserControl
    {
        private SandDockManager manager;
        private string tabText;
        /// <summary>The side or document area holding it, or null.</summary>
        internal DockContainer container;
        /// <summary>The window it floats in, or null.</summary>
        internal FloatForm floatForm;
        /// <summary>Where Open puts it back after a Close.</summary>
        internal DockSituation lastSituation = DockSituation.None;
        internal ContainerDockLocation lastLocation = ContainerDockLocation.Right;
        internal Rectangle floatBounds;

        public DockControl()
        {
            Guid = Guid.NewGuid();
            DockingRules = new DockingRules();
            AllowClose = true;
        }

        public event DockControlClosingEventHandler Closing;
        public event EventHandler DockSituationChanged;

        public SandDockManager Manager
        {
            get { return manager; }
            set
            {
                if (manager != null) manager.controls.Remove(this);
                manager = value;
                if (manager != null) manager.controls.Add(this);
            }
        }

        public Guid Guid { get; set; }
        public bool AllowClose { get; set; }
        public DockingRules DockingRules { get; set; }
        public Size FloatingSize { get; set; }
        public bool PersistState { get; set; }
        public Image TabImage { get; set; }

        public string TabText
        {
            get { return string.IsNullOrEmpty(tabText) ? Text : tabText; }
            set { tabText = value; refreshTitle(); }
        }

        public DockSituation DockSituation
        {
            get
            {
                if (floatForm != null) return DockSituation.Floating;
                if (container == null) return DockSituation.None;
                return container is DocumentContainer ? DockSituation.Document : DockSituation.Docked;
            }
        }

        public bool IsOpen
        {
            get { return DockSituation != DockSituation.None; }
        }

        /// <summary>A collapsed side shows only its caption; its + button or this property opens it again.</summary>
        public bool Collapsed
        {
            get { return container != null && container.Collapsed; }
            set { if (container != null && !(container is DocumentContainer)) container.Collapsed = value; }
        }

        /// <summary>The bounds of its tab within its container, or empty when it has no tab.</summary>
        public Rectangle TabBounds
        {
            get { return container == null ? Rectangle.Empty : container.tabs.GetTabRect(container.tabs.TabPages.IndexOf((TabPage)Parent)); }
        }

        /// <summary>Opens it where it was last, or as a document tab or a right-docked window the first time.</summary>
        public void Open()
        {
            if (!IsOpen)
            {
                DockSituation to = lastSituation;
                if (to == DockSituation.None) to = this is UserTabbedDocument ? DockSituation.Document : DockSituation.Docked;
                manager.place(this, to, lastLocation);
            }
            Activate();
        }

        public void OpenDocked(ContainerDockLocation location)
        {
            manager.place(this, DockSituation.Docked, location);
            Activate();
        }

        public void OpenFloating()
        {
            manager.place(this, DockSituation.Floating, lastLocation);
            Activate();
        }

        /// <summary>Raises Closing, and unless that cancels takes it off the screen.</summary>
        public void Close()
        {
            if (!IsOpen) return;
            DockControlClosingEventArgs e = new DockControlClosingEventArgs(this);
            if (Closing != null) Closing(this, e);
            if (e.Cancel) return;
            manager.place(this, DockSituation.None, lastLocation);
            // A closed document is forgotten; a tool window stays known so Open brings it back.
            if (this is UserTabbedDocument) manager.controls.Remove(this);
            manager.removed(this);
        }

        /// <summary>Brings its tab or window to the front and makes it the active control.</summary>
        public void Activate()
        {
            if (container != null)
            {
                manager.busy = true;
                container.tabs.SelectedTab = (TabPage)Parent;
                manager.busy = false;
            }
            if (floatForm != null) floatForm.Activate();
            if (IsOpen) manager.setActive(this);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (manager != null && IsOpen) manager.setActive(this);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            refreshTitle();
        }

        internal void raiseDockSituationChanged()
        {
            if (DockSituationChanged != null) DockSituationChanged(this, EventArgs.Empty);
        }

        private void refreshTitle()
        {
            if (container != null) container.refresh();
            if (floatForm != null) floatForm.refresh();
        }

        internal bool canDock(ContainerDockLocation side)
        {
            switch (side)
            {
                case ContainerDockLocation.Left: return DockingRules.AllowDockLeft;
                case ContainerDockLocation.Right: return DockingRules.AllowDockRight;
                case ContainerDockLocation.Top: return DockingRules.AllowDockTop;
                case ContainerDockLocation.Bottom: return DockingRules.AllowDockBottom;
                default: return DockingRules.AllowTab;
            }
        }

        /// <summary>Where the floating window's dock button puts it back, or null when its rules allow nowhere.</summary>
        internal ContainerDockLocation? dockSide()
        {
            if (this is UserTabbedDocument) return canDock(ContainerDockLocation.Center) ? ContainerDockLocation.Center : (ContainerDockLocation?)null;
            if (canDock(lastLocation)) return lastLocation;
            foreach (ContainerDockLocation side in new[] { ContainerDockLocation.Left, ContainerDockLocation.Right, ContainerDockLocation.Bottom, ContainerDockLocation.Top })
                if (canDock(side)) return side;
            return null;
        }
    }

    /// <summary>A tool window, docked at a side of the form or floating.</summary>
    public class DockableWindow : DockControl
    {
    }

    /// <summary>A document, shown as a tab of the document area or floating.</summary>
    public class UserTabbedDocument : DockControl
    {
    }
}
