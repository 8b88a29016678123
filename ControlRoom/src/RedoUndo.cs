using Divelements.SandRibbon;

namespace ControlRoom
{
    /// <summary>
    /// Reads the state of a document's own Undo and Redo ribbon buttons, whose Enabled state the
    /// document sets as its text changes. setCMLRedoUndo and setCMPRedoUndo copy it to the main
    /// ribbon.
    /// </summary>
    public class RedoUndo
    {
        private Button redo;
        private Button undo;

        public RedoUndo(Button redo, Button undo)
        {
            this.redo = redo;
            this.undo = undo;
        }

        public bool isundoEnabled()
        {
            return undo.Enabled;
        }

        public bool isredoEnabled()
        {
            return redo.Enabled;
        }
    }
}
