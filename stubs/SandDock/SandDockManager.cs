// Stand-in for the TD.SandDock docking library, written from its callers in this project:
// the manager that lays dock controls out in the form and saves and restores that layout.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TD.SandDock
{
    public class SandDockManager : Component
    {
        /// <summary>Every control whose Manager is this one (closed documents are dropped).</summary>
        internal readonly List<DockControl> controls = new List<DockControl>();
        private readonly List<DockContainer> containers = new List<DockContainer>();
        /// <summary>Side sizes kept while a side is empty, so it comes back at the same size.</summary>
        private readonly Dictionary<ContainerDockLocation, int> sizes = new Dictionary<ContainerDockLocation, int>();
        private DocumentContainer documentContainer;
        private DockControl active;
        /// <summary>Set while the manager moves controls, so tab changes it makes raise no activation.</summary>
        internal bool busy;

        public Control DockSystemContainer { get; set; }
        public Form OwnerForm { get; set; }
        public TD.SandDock.Rendering.BorderStyle BorderStyle { get; set; }
        public bool SerializeTabbedDocuments { get; set; }

        public event DockControlEventHandler DockControlActivated;
        public event DockControlEventHandler DockControlRemoved;
        public event ShowControlContextMenuEventHandler ShowControlContextMenu;

        /// <summary>The document area, or null while no document is tabbed.</summary>
        public DocumentContainer DocumentContainer
        {
            get { return documentContainer; }
        }

        /// <summary>The document whose tab is selected, or null.</summary>
        public DockControl ActiveTabbedDocument
        {
            get { return documentContainer == null ? null : documentContainer.Current; }
        }

        public DockContainer FindDockContainer(ContainerDockLocation location)
        {
            return containers.Find(c => c.side == location);
        }

        public DockControl[] GetDockControls(DockSituation situation)
        {
            return controls.FindAll(c => c.DockSituation == situation).ToArray();
        }

        /// <summary>
        /// One line per side ("container Left 350 False") and per control ("window GUID Docked Left",
        /// "window GUID Document", "window GUID Floating X Y W H", "window GUID None Left" for a
        /// closed tool window), in tab order.
        /// </summary>
        public string GetLayout()
        {
            StringBuilder sb = new StringBuilder();
            foreach (DockContainer c in containers)
                sb.AppendLine("container " + c.side + " " + c.ContentSize + " " + c.Collapsed);
            foreach (DockContainer c in containers)
                foreach (DockControl dc in c.dockControls())
                    sb.AppendLine("window " + dc.Guid + " Docked " + c.side);
            if (documentContainer != null && SerializeTabbedDocuments)
                foreach (DockControl dc in documentContainer.dockControls())
                    sb.AppendLine("window " + dc.Guid + " Document");
            foreach (DockControl dc in controls)
            {
                if (dc.floatForm != null && (SerializeTabbedDocuments || dc is DockableWindow))
                {
                    Rectangle b = dc.floatForm.Bounds;
                    sb.AppendLine("window " + dc.Guid + " Floating " + b.X + " " + b.Y + " " + b.Width + " " + b.Height);
                }
                else if (!dc.IsOpen && dc is DockableWindow)
                    sb.AppendLine("window " + dc.Guid + " None " + dc.lastLocation);
            }
            return sb.ToString();
        }

        /// <summary>Puts every known control found by Guid where GetLayout saw it; other lines are skipped.</summary>
        public void SetLayout(string layout)
        {
            if (string.IsNullOrEmpty(layout)) return;
            string[] lines = layout.Split('\n');
            foreach (string line in lines)
            {
                string[] f = line.Trim().Split(' ');
                if (f[0] != "window") continue;
                DockControl dc = controls.Find(c => c.Guid == new Guid(f[1]));
                if (dc == null) continue;
                DockSituation to = (DockSituation)Enum.Parse(typeof(DockSituation), f[2]);
                ContainerDockLocation side = f.Length == 4 ? (ContainerDockLocation)Enum.Parse(typeof(ContainerDockLocation), f[3]) : dc.lastLocation;
                if (to == DockSituation.Floating)
                    dc.floatBounds = new Rectangle(int.Parse(f[3]), int.Parse(f[4]), int.Parse(f[5]), int.Parse(f[6]));
                bool wasOpen = dc.IsOpen;
                place(dc, to, side);
                if (to == DockSituation.None && wasOpen) removed(dc);
            }
            foreach (string line in lines)
            {
                string[] f = line.Trim().Split(' ');
                if (f[0] != "container") continue;
                ContainerDockLocation side = (ContainerDockLocation)Enum.Parse(typeof(ContainerDockLocation), f[1]);
                sizes[side] = int.Parse(f[2]);
                DockContainer c = FindDockContainer(side);
                if (c == null) continue;
                c.ContentSize = sizes[side];
                c.Collapsed = bool.Parse(f[3]);
            }
        }

        /// <summary>Moves a control to a side, the document area, its own window, or off the screen (None).</summary>
        internal void place(DockControl dc, DockSituation to, ContainerDockLocation side)
        {
            DockSituation from = dc.DockSituation;
            if (from == to && (to != DockSituation.Docked || dc.container.side == side)) return;
            DockContainer left = dc.container;
            busy = true;
            if (active == dc) active = null;
            if (dc.container != null)
            {
                DockContainer c = dc.container;
                c.remove(dc);
                if (c.tabs.TabCount == 0) removeContainer(c);
            }
            if (dc.floatForm != null)
            {
                FloatForm f = dc.floatForm;
                dc.floatForm = null;
                dc.floatBounds = f.Bounds;
                f.Controls.Remove(dc);
                f.Close();
            }
            if (to == DockSituation.Docked)
            {
                dc.lastLocation = side;
                container(side).add(dc);
            }
            else if (to == DockSituation.Document)
                container(ContainerDockLocation.Center).add(dc);
            else if (to == DockSituation.Floating)
                new FloatForm(dc, dc.floatBounds);
            if (to != DockSituation.None)
            {
                dc.lastSituation = to;
                if (!controls.Contains(dc)) controls.Add(dc);
            }
            busy = false;
            // The tab left selected where the control was becomes the active one.
            if (active == null && left != null && !left.IsDisposed && left.Current != null) setActive(left.Current);
            if (from != to) dc.raiseDockSituationChanged();
        }

        private DockContainer container(ContainerDockLocation side)
        {
            DockContainer c = side == ContainerDockLocation.Center ? documentContainer : FindDockContainer(side);
            if (c != null) return c;
            Control host = DockSystemContainer ?? OwnerForm;
            if (side == ContainerDockLocation.Center)
                c = documentContainer = new DocumentContainer(this);
            else
            {
                int size;
                if (!sizes.TryGetValue(side, out size)) size = 250;
                c = new DockContainer(this, side, size);
                containers.Add(c);
            }
            // Controls later in the z-order are laid out first: the form's own bars, then the sides
            // in the order they came, each with its splitter inside it, then the document area.
            host.Controls.Add(c);
            c.BringToFront();
            if (c.splitter != null)
            {
                host.Controls.Add(c.splitter);
                c.splitter.BringToFront();
            }
            if (documentContainer != null) documentContainer.BringToFront();
            return c;
        }

        private void removeContainer(DockContainer c)
        {
            if (c == documentContainer) documentContainer = null;
            else
            {
                containers.Remove(c);
                sizes[c.side] = c.ContentSize;
            }
            if (c.splitter != null) c.splitter.Dispose();
            c.Dispose();
        }

        internal void setActive(DockControl dc)
        {
            if (busy || dc == active) return;
            active = dc;
            if (DockControlActivated != null) DockControlActivated(this, new DockControlEventArgs(dc));
        }

        internal void removed(DockControl dc)
        {
            if (DockControlRemoved != null) DockControlRemoved(this, new DockControlEventArgs(dc));
        }

        internal void showContextMenu(DockControl dc)
        {
            if (ShowControlContextMenu != null) ShowControlContextMenu(this, new ShowControlContextMenuEventArgs(dc));
        }
    }
}
