// Stand-in for the ICSharpCode.TextEditor library's document and highlighting classes, written
// from their callers in this project. Syntax modes are accepted and not applied.
using System.Collections.Generic;
using System.Windows.Forms;

namespace ICSharpCode.TextEditor.Document
{
    public class TextDocument
    {
        private TextBox box;

        public TextDocument(TextBox box)
        {
            this.box = box;
            UndoStack = new UndoStack();
        }

        public UndoStack UndoStack { get; private set; }

        public string TextContent
        {
            get { return box.Text; }
        }

        public int TextLength
        {
            get { return box.Text.Length; }
        }

        public void Insert(int offset, string text)
        {
            box.Text = box.Text.Insert(offset, text);
        }

        public void Remove(int offset, int length)
        {
            box.Text = box.Text.Remove(offset, length);
        }

        /// <summary>The 0-based line holding the offset.</summary>
        public int GetLineNumberForOffset(int offset)
        {
            string text = box.Text;
            int line = 0;
            for (int i = 0; i < offset && i < text.Length; i++)
                if (text[i] == '\n')
                    line++;
            return line;
        }
    }

    public class UndoStack
    {
        internal Stack<string> undone = new Stack<string>();
        internal Stack<string> redone = new Stack<string>();

        public bool CanUndo
        {
            get { return undone.Count > 0; }
        }

        public bool CanRedo
        {
            get { return redone.Count > 0; }
        }
    }

    public class FileSyntaxModeProvider
    {
        /// <summary>
        /// The directory is ignored here, while the library's provider loads the syntax mode
        /// definitions found there.
        /// </summary>
        public FileSyntaxModeProvider(string directory)
        {
        }
    }

    public class HighlightingManager
    {
        public static readonly HighlightingManager Manager = new HighlightingManager();

        /// <summary>
        /// Does nothing here; the library's manager takes in the provider's syntax modes.
        /// </summary>
        public void AddSyntaxModeFileProvider(FileSyntaxModeProvider provider)
        {
        }
    }
}
