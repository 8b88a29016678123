/*
 * Records named declarations with a value and an index, keeping names unique. StatementList.add
 * scans the existing entries and refuses a name that is already present, so the first value given
 * for a name wins and later ones are dropped.
 */
using System.Collections.Generic;

// declaration list class
// as new variables are encountered, they get added to list

namespace ObsaTia.Compilation {
    class DeclaredStatement {
        public string declaration;
        public string value;
        public int index;

        public DeclaredStatement() {
            declaration = "";
            value = "";
            index = -1;
        }

        public DeclaredStatement(string declaration, string value, int index) {
            this.declaration = declaration;
            this.value = value;
            this.index = index;
        }
    }

    class StatementList {
        public List<DeclaredStatement> listOfStatements;

        public StatementList() {
            listOfStatements = new List<DeclaredStatement>();
        }

        // returns false if something was already added
        public bool add(string definedName, string definedValue, int index) {
            // This is a linear scan with case-sensitive string equality, so names that differ only
            // in case count as different entries.
            foreach (DeclaredStatement d in listOfStatements) {
                if (d.declaration == definedName) {
                    return false;
                }
            }

            listOfStatements.Add (new DeclaredStatement(
                definedName,
                definedValue,
                index
            ));
            return true;
        }
    }
}
