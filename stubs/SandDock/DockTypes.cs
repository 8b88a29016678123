// Stand-in for the TD.SandDock docking library, written from its callers in this project:
// the enums, docking rules, event arguments and delegates they use.
using System;

namespace TD.SandDock
{
    public enum DockSituation { None, Docked, Document, Floating }

    public enum ContainerDockLocation { Left, Right, Top, Bottom, Center }

    /// <summary>Which places the user may move a window to (the caption's float and dock buttons).</summary>
    public class DockingRules
    {
        public bool AllowDockLeft { get; set; } = true;
        public bool AllowDockRight { get; set; } = true;
        public bool AllowDockTop { get; set; } = true;
        public bool AllowDockBottom { get; set; } = true;
        public bool AllowFloat { get; set; } = true;
        public bool AllowTab { get; set; } = true;
    }

    public class DockControlEventArgs : EventArgs
    {
        public DockControlEventArgs(DockControl dockControl)
        {
            DockControl = dockControl;
        }

        public DockControl DockControl { get; private set; }
    }

    public class DockControlClosingEventArgs : DockControlEventArgs
    {
        public DockControlClosingEventArgs(DockControl dockControl) : base(dockControl) { }

        public bool Cancel { get; set; }
    }

    public class ShowControlContextMenuEventArgs : DockControlEventArgs
    {
        public ShowControlContextMenuEventArgs(DockControl dockControl) : base(dockControl) { }
    }

    public delegate void DockControlEventHandler(object sender, DockControlEventArgs e);

    public delegate void DockControlClosingEventHandler(object sender, DockControlClosingEventArgs e);

    public delegate void ShowControlContextMenuEventHandler(object sender, ShowControlContextMenuEventArgs e);
}

namespace TD.SandDock.Rendering
{
    public enum BorderStyle { None, Flat, Etched3D }
}
