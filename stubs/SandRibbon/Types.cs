// Stand-in for the Divelements.SandRibbon library, written from its callers in this project:
// the small types its designer code sets (look and layout), the event arguments and the
// renderer, which the stand-in keeps without drawing by them.
using System;
using System.Drawing;

namespace Divelements.SandRibbon
{
    public enum EditingContextSelectionAction { None }
    public enum TextContentRelation { Underneath, Vertical }
    public enum LayoutDirection { Horizontal, Vertical }
    public enum DropDownStyle { Button, SplitButton }
    public enum Alignment { Near, Far }
    public enum ItemJustification { Near, Far }

    public class WidgetEdges
    {
        public WidgetEdges(int left, int top, int right, int bottom) { }
    }

    public class SuperToolTip
    {
        public SuperToolTip(string title, string text, Image image, bool showHelp) { }
    }

    public class BeforePopupEventArgs : EventArgs { }

    public delegate void BeforePopupEventHandler(object sender, BeforePopupEventArgs e);

    public class DocumentInformationEventArgs : EventArgs
    {
        public DocumentInformationEventArgs(RecentDocument document) { Document = document; }

        public RecentDocument Document { get; private set; }
    }

    public delegate void DocumentInformationEventHandler(object sender, DocumentInformationEventArgs e);
}

namespace Divelements.SandRibbon.Rendering
{
    public enum Office2007ColorScheme { Silver, Black }

    public class RibbonRenderer
    {
        public Office2007ColorScheme ColorScheme { get; set; }
        public RibbonColorTable ColorTable { get; } = new RibbonColorTable();
    }

    public class RibbonColorTable
    {
        public Color ApplicationButtonBackground { get; set; }
    }
}
