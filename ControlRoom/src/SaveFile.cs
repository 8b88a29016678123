using System;
using System.Collections.Generic;

namespace ControlRoom
{
    /// <summary>
    /// A project (.crp), written and read with XmlSerializer by MainForm's writeSave and openFile.
    /// </summary>
    public class SaveFile
    {
        public string terminalText;
        public string logText;
        public Guid terminalGuid;
        public Guid controlGuid;
        public Guid graphGuid;
        public string chartXML;
        public List<codeObject> cmlObjects;
        public List<codeObject> cmpObjects;
        public string layout;
        public int terminalFontSize;

        /// <summary>
        /// True when both projects hold the same documents, in the same order, with the same titles
        /// and code. Only the documents decide it: the terminal, log, graph and layout do not.
        /// </summary>
        public bool equals(SaveFile s)
        {
            return sameDocuments(cmlObjects, s.cmlObjects) && sameDocuments(cmpObjects, s.cmpObjects);
        }

        private static bool sameDocuments(List<codeObject> a, List<codeObject> b)
        {
            // A SaveFile made with new SaveFile() has no lists yet; it equals only another such.
            if (a == null || b == null)
            {
                return a == b;
            }

            if (a.Count != b.Count)
            {
                return false;
            }

            for (int i = 0; i < a.Count; i++)
            {
                if (a[i].title != b[i].title || a[i].code != b[i].code)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// One CML or CMP document of a project.
    /// </summary>
    public class codeObject
    {
        public string code;
        public string fileName;
        public Guid guid;
        public string title;
        /// <summary>
        /// The CMP document's linked (compiled) CML document, Guid.Empty when none.
        /// </summary>
        public Guid linkedGuid;
        public int CMtype;

        /// <summary>
        /// For XmlSerializer.
        /// </summary>
        public codeObject()
        {
        }

        public codeObject(CmlDocument d)
        {
            code = d.getText();
            fileName = d.lastSavedFile;
            guid = d.Guid;
            title = d.Text;
            linkedGuid = Guid.Empty;
        }

        public codeObject(CmpDocument d)
        {
            code = d.getText();
            fileName = d.lastSavedFile;
            guid = d.Guid;
            title = d.Text;
            linkedGuid = d.linkedCML != null ? d.linkedCML.Guid : Guid.Empty;
            CMtype = d.CMType;
        }
    }
}
