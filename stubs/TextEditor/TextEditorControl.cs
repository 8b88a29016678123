// Stand-in for the ICSharpCode.TextEditor library's editor control, written from its callers in
// this project: a multiline monospace text box with an undo/redo history over every edit.
// Highlighting is not done: the text shows uncoloured.
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
    public class TextEditorControl : Control
    {
        private TextArea textArea = new TextArea();
        private string shown = "";
        private bool restoring;

        public TextEditorControl()
        {
            Font = new Font(FontFamily.GenericMonospace, 10f);
            AllowDrop = true;
            textArea.Dock = DockStyle.Fill;
            textArea.TextChanged += new EventHandler(textArea_TextChanged);
            Controls.Add(textArea);
            ActiveTextAreaControl = new TextAreaControl(textArea);
            Document = new TextDocument(textArea);
        }

        public TextAreaControl ActiveTextAreaControl { get; private set; }

        public TextDocument Document { get; private set; }

        public bool IsReadOnly
        {
            get { return textArea.ReadOnly; }
            set { textArea.ReadOnly = value; }
        }

        /// <summary>
        /// Only stored here: no ruler is drawn, while the library's control draws a vertical ruler
        /// when this is on.
        /// </summary>
        public bool ShowVRuler { get; set; }

        public override string Text
        {
            get { return textArea.Text; }
            set { textArea.Text = value; }
        }

        /// <summary>
        /// The name is ignored here, and text stays uncoloured; the library's control switches to
        /// the named highlighting mode.
        /// </summary>
        public void SetHighlighting(string name)
        {
        }

        public void Undo()
        {
            if (Document.UndoStack.CanUndo)
                restore(Document.UndoStack.undone, Document.UndoStack.redone);
        }

        public void Redo()
        {
            if (Document.UndoStack.CanRedo)
                restore(Document.UndoStack.redone, Document.UndoStack.undone);
        }

        // Every change of the text (typed, set or inserted) is one step of the history.
        private void restore(System.Collections.Generic.Stack<string> from, System.Collections.Generic.Stack<string> to)
        {
            to.Push(shown);
            restoring = true;
            textArea.Text = from.Pop();
            restoring = false;
        }

        private void textArea_TextChanged(object sender, EventArgs e)
        {
            if (!restoring)
            {
                Document.UndoStack.undone.Push(shown);
                Document.UndoStack.redone.Clear();
            }
            shown = textArea.Text;
            OnTextChanged(e);
        }
    }

    public class TextAreaControl
    {
        public TextAreaControl(TextArea textArea)
        {
            TextArea = textArea;
        }

        public TextArea TextArea { get; private set; }
    }

    public class TextArea : TextBox
    {
        public TextArea()
        {
            Multiline = true;
            AcceptsReturn = true;
            AcceptsTab = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            MaxLength = int.MaxValue;
            AllowDrop = true;
        }
    }
}
