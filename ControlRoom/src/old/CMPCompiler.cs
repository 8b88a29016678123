/*
 * Compiles a source text into a flat command string. A character scanner turns the code into typed
 * Token objects, scanDefine and scanVar collect the #define and var declarations, and
 * compileTokens rewrites the token list. Inside a bank, which runs from a B or L token without
 * "100" to the next end token, each integer literal is moved into a spare register from a pool
 * chosen by the CM type, and an assignment "register = value" is placed before the program.
 * Defined names become integers, var names become their parameters, and declarations and comments
 * are dropped. Errors are raised as CompileException with a character position, a token index or
 * -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using ObsaTia.Compilation;

namespace ControlRoom.old
{
    /// <summary>
    /// Token whose text is kept verbatim in value; toString returns it unchanged, and the inherited
    /// index holds the scan position passed in.
    /// </summary>
    class LoopEndParameter : Token
    {
        public String value;

        public LoopEndParameter()
        {
            
        }

        public LoopEndParameter(String s, int i)
        {
            value = s;
            index = i;
        }

        public override String toString()
        {
            return value;
        }
    }

    /// <summary>
    /// Single-character token for plus, minus, star or a lone slash; value holds the character, and
    /// a default-constructed Operator keeps value 0.
    /// </summary>
    class Operator : Token
    {
        public char value;

        public Operator()
        {
            
        }

        public Operator(char s, int i)
        {
            value = s;
            index = i;
        }

        public override String toString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// One #define or var declaration: the declared name, its value text (an integer such as "-5"
    /// for #define, a parameter such as "N3" for var) and the token index of the delimiter that
    /// ended it.
    /// </summary>
    class DeclaredStatement
    {
        public String declaration, value;
        public int index;

        public DeclaredStatement()
        {
            declaration = "";
            value = "";
            index = -1;
        }

        public DeclaredStatement(String declared, String val, int ind)
        {
            declaration = declared;
            value = val;
            index = ind;
        }
    }

    class StatementList
    {
        public List<DeclaredStatement> listofStatements;

        public StatementList()
        {
            listofStatements = new List<DeclaredStatement>();
        }

        /// <summary>
        /// Adds the declaration only when no earlier one has the same name; the comparison is exact
        /// and case-sensitive, and a duplicate leaves the list unchanged and returns false, which
        /// scanDefine and scanVar turn into a CompileException.
        /// </summary>
        public bool add(String defName, String defValue, int ind)
        {
            foreach (DeclaredStatement s in listofStatements)
            {
                if (s.declaration == defName)
                {
                    return false;
                }
            }
            listofStatements.Add(new DeclaredStatement(defName, defValue, ind));
            return true;
        }
    }

    class CMPCompiler
    {
        /// <summary>
        /// Cursor into tokens used by nextToken, previousToken, purgeSpaces and the parse*Statement
        /// methods; compile does not reset it.
        /// </summary>
        private int index;
        /// <summary>
        /// Token list built by scan; compileTokens rewrites it in place, so after compile it holds
        /// the compiled tokens.
        /// </summary>
        private List<Token> tokens;
        private List<Token> newTokens;
        /// <summary>
        /// varStmts, defineStmts and newTokens are filled only by parseVariableStatement and
        /// parseDefineStatement.
        /// </summary>
        private Dictionary<UserDefinedVariable, Parameter> varStmts;
        private Dictionary<UserDefinedVariable, Parameter> defineStmts;
        /// <summary>
        /// Pool of spare registers in allocation order; compileTokens first removes the ones the
        /// program names itself, then hands out the rest to literals.
        /// </summary>
        private List<Parameter> availableConstants;
        StatementList defList = new StatementList();
        StatementList varList = new StatementList();
        List<Token> toks = new List<Token>();
        /// <summary>
        /// Allocated register key (pool name plus "." and bank id, e.g. "N1.2") mapped to the
        /// integer it was assigned; rebuilt by each compileTokens call.
        /// </summary>
        Dictionary<string, int> assignments;
        /// <summary>
        /// 1 selects the N/R register pool in populateAvailable; any other value selects the P
        /// pool.
        /// </summary>
        private int CMType = 1;
        private String compCode = "";

        /// <summary>
        /// Builds an initial N/R pool because CMType starts at 1; compile rebuilds the pool for the
        /// requested type.
        /// </summary>
        public CMPCompiler()
        {
            index = 0;
            populateAvailable();
        }

        /// <summary>
        /// The steps must run in this order. scan fills tokens, scanDefine and scanVar read those
        /// tokens into defList and varList, and compileTokens then consumes all three. The register
        /// pool, defList and varList are rebuilt on every call, so declarations do not stay across
        /// calls on one instance.
        /// </summary>
        public String compile(String code, int CM_Type)
        {
            // CMType must be set before populateAvailable reads it, or the pool would match the
            // previous call's type.
            CMType = CM_Type;
            defList = new StatementList();
            varList = new StatementList();
            populateAvailable();
            compCode = code;
            scan(code);
            scanDefine();
            scanVar();
            compCode = compileTokens();
            // Strips every space, tab and NUL from the whole output, including any inside quoted
            // strings.
            compCode = compCode.Replace("\t", "");
            compCode = compCode.Replace(" ", "");
            compCode = compCode.Replace("\0", "");
            // Normalizes line endings to CRLF and collapses blank lines: e.g. "\r\n" becomes
            // "\r\n\n", then "\r\r\n\r\n", then "\r\n\r\n" after the \r{2,} step, and the last
            // step leaves one "\r\n"; a lone "\r" or "\n" also ends as a single "\r\n".
            compCode = Regex.Replace(compCode, @"\r", "\r\n");
            compCode = Regex.Replace(compCode, @"\n", "\r\n");
            compCode = Regex.Replace(compCode, @"\r{2,}", "\r");
            compCode = Regex.Replace(compCode, @"\n{2,}", "\n");
            compCode = Regex.Replace(compCode, @"(\r\n){2,}", "\r\n");
            return compCode;
        }

        /// <summary>
        /// Splits the code into tokens by peeking one character at a time; i counts characters read
        /// and becomes each token's index, a position used in error messages. Peek returns -1 at
        /// the end, which the (ushort) casts turn into 65535, so end of input is tested separately
        /// from the character codes.
        /// </summary>
        public List<Token> scan(string code)
        {
            using (System.IO.StringReader r = new System.IO.StringReader(code))
            {
                tokens = new List<Token>();
                int i = 0;
                while (r.Peek() != -1)
                {
                    // A slash starts a block comment, a line comment, or else stands alone as an
                    // operator.
                    if (r.Peek().Equals(47))
                    {
                        Comment comment = new Comment();
                        comment.append((char)r.Read());
                        i++;
                        if (r.Peek().Equals(42))
                        {
                            // A block comment keeps its opening and closing text; its index is the
                            // position of the closing slash, and end of input before the close
                            // throws.
                            while (true)
                            {
                                comment.append((char)r.Read());
                                i++;
                                if ((ushort)r.Peek() == 42)
                                {
                                    // Every star of a run is taken, so "**/" still ends the comment.
                                    while ((ushort)r.Peek() == 42)
                                    {
                                        comment.append((char)r.Read());
                                        i++;
                                    }
                                    if ((ushort)r.Peek() == 47)
                                    {
                                        comment.append((char)r.Read());
                                        comment.index = i;
                                        tokens.Add(comment);
                                        i++;
                                        break;
                                    }
                                    else if (r.Peek() == -1)
                                    {
                                        throw new CompileException("Unexpected end of file. Ensure that each comment preceded by /* ends in */.", "Compilation Error", i);
                                    }
                                }
                                else if (r.Peek() == -1)
                                {
                                    throw new CompileException("Unexpected end of file. Ensure that each comment preceded by /* ends in */.", "Compilation Error", i);
                                }
                            }
                        }
                        else if (r.Peek().Equals(47))
                        {
                            // A line comment stops before the newline, which is then scanned as
                            // its own Delimiter; at end of input a NUL Delimiter is added instead
                            // so the last statement is terminated.
                            while ((ushort)r.Peek() != 10 && r.Peek() != -1)
                            {
                                comment.append((char)r.Read());
                                i++;
                            }
                            if (r.Peek() != -1)
                            {
                                comment.index = i;
                                tokens.Add(comment);
                            }
                            else
                            {
                                comment.index = i;
                                i++;
                                tokens.Add(comment);
                                tokens.Add(new Delimiter('\0', i));
                            }
                        }

                        // After a block or line comment the last token is that Comment or the NUL
                        // Delimiter, so only a lone slash gets here, and it becomes an Operator
                        // only when the token before it is neither a Comment nor a Delimiter.
                        if (tokens.Last().GetType() != typeof(Comment) && tokens.Last().GetType() != typeof(Delimiter))
                        {
                            tokens.Add(new Operator(comment.value[0], i));
                        }
                    }
                    else if ((ushort)r.Peek() == 44 || (ushort)r.Peek() == 13 || (ushort)r.Peek() == 10 || (ushort)r.Peek() == 59 || (ushort)r.Peek() == 58 || r.Peek() == -1)
                    {
                        Delimiter del;
                        if (r.Peek() != -1)
                            del = new Delimiter((char)r.Read(), i);
                        else
                            del = new Delimiter('\0', i);
                        i++;
                        tokens.Add(del);
                    }
                    else if ((ushort)r.Peek() == 32 || (ushort)r.Peek() == 9)
                    {
                        tokens.Add(new Space(i));
                        r.Read();
                        i++;
                    }
                    else if ((ushort)r.Peek() == 61)
                    {
                        tokens.Add(new EqualsSign(i));
                        r.Read();
                        i++;
                    }
                    else if ((ushort)r.Peek() == 62)
                    {
                        tokens.Add(new GreaterSign(i));
                        r.Read();
                        i++;
                    }
                    else if ((ushort)r.Peek() == 60)
                    {
                        tokens.Add(new LessSign(i));
                        r.Read();
                        i++;
                    }
                    else if ((ushort)r.Peek() == 33)
                    {
                        tokens.Add(new NotEqualSign(i));
                        r.Read();
                        i++;
                    }
                    else if ((ushort)r.Peek() == 34)
                    {
                        // The string token keeps both quote marks, and its index is the position
                        // after the closing quote. The end of input before the closing quote throws.
                        StringBuilder aStr = new StringBuilder();
                        aStr.Append((char)r.Read());
                        i++;

                        while ((ushort)r.Peek() != 34)
                        {
                            if (r.Peek() == -1)
                                throw new CompileException("Missing closing quotation mark.", "Compilation Error", i);
                            aStr.Append((char)r.Read());
                            i++;
                        }
                        aStr.Append((char)r.Read());
                        i++;

                        tokens.Add(new StringValue(aStr.ToString(), i));
                    }
                    else if ((ushort)r.Peek() == 43 || (ushort)r.Peek() == 45 || (ushort)r.Peek() == 42)
                    {
                        Operator op = new Operator((char)r.Read(), i);
                        i++;
                        tokens.Add(op);
                    }
                    else if ((ushort)r.Peek() == 38)
                    {
                        r.Read();
                        i++;
                        if ((ushort)r.Peek() == 38)
                        {
                            tokens.Add(new AndSign(i));
                            r.Read();
                            i++;
                        }

                        else
                        {
                            throw new CompileException("Imporoper use of the \"&&\" operator", "Compilation Error", i);
                        }
                    }
                    else
                    {
                        // Everything else is read as a word up to a delimiter, blank, comparison
                        // sign, '!', '&' or end of input, and the word also stops before a slash,
                        // star, minus or plus, so "N1+N2" yields N1, an Operator and N2. The word
                        // is then classified by the first pattern that matches, so the order of
                        // the tests matters.
                        StringBuilder sb = new StringBuilder();
                        Operator op = new Operator();
                        while ((ushort)r.Peek() != 44 && (ushort)r.Peek() != 13 && (ushort)r.Peek() != 10 && (ushort)r.Peek() != 32 && (ushort)r.Peek() != 59 && (ushort)r.Peek() != 58 && (ushort)r.Peek() != 61 && (ushort)r.Peek() != 62 && (ushort)r.Peek() != 60 && r.Peek() != -1 && (ushort)r.Peek() != 33 && (ushort)r.Peek() != 9 && (ushort)r.Peek() != 38)
                        {
                            if ((ushort)r.Peek() == 47 || (ushort)r.Peek() == 42 || (ushort)r.Peek() == 45 || (ushort)r.Peek() == 43)
                            {
                                break;
                            }
                            sb.Append((char)r.Peek());
                            r.Read();
                            i++;
                        }
                        // E.g. "L2.1" becomes an LParameter, "N5" and "1.5" become Parameter,
                        // "end" an EndParameter, "12" an IntegerValue and "speed" a
                        // UserDefinedVariable.
                        if (Regex.IsMatch(sb.ToString(), @"^[b][0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new BParameter(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^[l][0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new LParameter(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^\(?[a-z#~][0-9]*([.][0-9]+)?\)?$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Parameter(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^U[1-6]\([a-z][0-9]+\)$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Parameter(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^[0-9]+[.][0-9]+$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Parameter(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^[.][0-9]+$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Parameter(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^[c,j][l][0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Parameter(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^end[0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new EndParameter(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^#define$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Define(i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^var$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Variable(i));
                        }

                        else if (Regex.IsMatch(sb.ToString(), @"^[-]?[0-9]+$", RegexOptions.IgnoreCase))
                        {
                            // A digit run outside the Int32 range matches this pattern but makes
                            // Int32.Parse throw an OverflowException rather than a
                            // CompileException.
                            tokens.Add(new IntegerValue(Int32.Parse(sb.ToString()), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^[\$, \@, \?, \}, \{, \[, \], \(, \), \^, \*, \|, \>, \<, \!][0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase) || Regex.IsMatch(sb.ToString(), @"^[\[, \]][l]?[0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Query(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^x[0-9]+$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new LoopStartParameter(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^x[0-9]*-$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new LoopEndParameter(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"^[a-z,0-9,_]+$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new UserDefinedVariable(sb.ToString(), i));
                        }
                        else if (Regex.IsMatch(sb.ToString(), @"\|"))
                        {
                            if (Regex.IsMatch(sb.ToString(), @"\|\|", RegexOptions.IgnoreCase))
                            {
                                tokens.Add(new OrStatement(sb.ToString(), i));
                            }
                            else
                            {
                                throw new CompileException("Imporoper use of the \"||\" operator", "Compilation Error", i);
                            }
                        }

                        else if (Regex.IsMatch(sb.ToString(), "^U\\d(.*)$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new UFunction(sb.ToString(), i));
                        }
                        else if (!sb.ToString().Equals(""))
                        {
                            throw new CompileException("Unrecognized token: \"" + sb.ToString() + "\"", "Compilation Error", i);
                        }

                        if (op.value != 0)
                        {
                            tokens.Add(op);
                        }
                        // A word at the very end of input gets a NUL Delimiter so the last
                        // statement is terminated.
                        if (r.Peek() == -1)
                        {
                            tokens.Add(new Delimiter('\0', i));
                        }

                    }
                }
                // Input that ends in a space, tab, block comment or sign gets the NUL Delimiter too,
                // so its last statement is still terminated.
                if (tokens.Count > 0 && tokens.Last().GetType() != typeof(Delimiter))
                    tokens.Add(new Delimiter('\0', i));
                return tokens;
            }
        }
        /// <summary>
        /// Relies on scan, scanDefine and scanVar having run, and on tokens ending in a Delimiter;
        /// it mutates tokens and the register pool, and resets assignments.
        /// </summary>
        private String compileTokens()
        {
            int count = 0;
            String resultString = "";

            /* First, remove any and all distinct L parameters from the available constants. */
            foreach (Token t in tokens)
            {
                // Removes from the pool any register the program names itself, so generated
                // constants never overwrite one already in use. Each Parameter token removes at
                // most one entry, the first one named in its text, e.g. N3 for "N3.1" or "U1(N3)".
                if (t.GetType() == typeof(Parameter))
                {
                    for (int j = 0; j < availableConstants.Count; j++)
                    {
                        if (Regex.IsMatch(t.toString(), availableConstants.ElementAt(j).toString() + "(?![0-9])", RegexOptions.IgnoreCase))
                        {
                            availableConstants.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            /*  Second, we remove all variable and define statements */
            for (int i = 0; i < tokens.Count; )
            {
                // A declaration is removed up to and including its Delimiter; scan ends the list
                // with a Delimiter, so the removal loop stops. Not advancing i lets the token that
                // moves into slot i be checked next.
                if (tokens[i].GetType() == typeof(Variable) || tokens[i].GetType() == typeof(Define))
                {
                    while (tokens[i].GetType() != typeof(Delimiter))
                    {
                        tokens.RemoveAt(i);
                    }
                    tokens.RemoveAt(i);
                }

                //Parse all user-defined variables from define and var statments.
                else if (tokens[i].GetType() == typeof(UserDefinedVariable))
                {
                    Boolean foundVar = false;

                    //First we check if we are replacing with a number
                    foreach (DeclaredStatement d in defList.listofStatements)
                    {
                        // #define names are looked up first, so a name declared both ways becomes
                        // its integer; e.g. "#define top -5" turns each later "top" into
                        // IntegerValue -5.
                        if (tokens[i].toString() == d.declaration)
                        {
                            tokens[i] = new IntegerValue(Int32.Parse(d.value), d.index);
                            foundVar = true;
                            break;
                        }
                    }

                    /*    We then check if the variable is assigned to a parameter    */
                    if (foundVar == false)
                    {
                        foreach (DeclaredStatement d in varList.listofStatements)
                        {
                            if (tokens[i].toString() == d.declaration)
                            {
                                // A var name becomes a Parameter with the declared register text,
                                // e.g. "var pos N3" turns "pos" into N3; the new token takes the
                                // declaration's index.
                                tokens[i] = new Parameter(d.value, d.index);
                                foundVar = true;
                                break;
                            }
                        }
                    }
                    i++;
                }
                //Remove all comments, we no longer need them.
                else if (tokens[i].GetType() == typeof(Comment))
                {
                    // Removing without advancing i keeps the following token from being skipped.
                    tokens.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            /*    Third, we proccess all bank information and insert our paramter swappers    */
            int bankID = 0;
            bool isBank = false;

            // toAdd collects the generated "register = value" assignments, each ended by a CR
            // Delimiter; they go before all program tokens once the pass ends.
            List<Token> toAdd = new List<Token>();
            assignments = new Dictionary<string, int>();

            int tokenIndex;
            for (tokenIndex = 0; tokenIndex < tokens.Count; tokenIndex++)
            {
                //Start of a bank, get bank ID and set isBank to true.
                if (isBankStart(tokens, tokenIndex))
                {
                    try
                    {
                        // E.g. "L4.3" gives bank 3; a start token without a dot, such as "L4", has
                        // no element 1, and the catch sets bank 1.
                        bankID = int.Parse(tokens[tokenIndex].toString().Split('.')[1]);
                    }
                    catch
                    {
                        bankID = 1;
                    }
                    isBank = true;
                }
                //End of a bank, set isBank to false.
                else if (tokens[tokenIndex].GetType() == typeof(EndParameter))
                {
                    // The EndParameter itself is then handled with isBank false, so it is never
                    // rewritten.
                    isBank = false;
                }
                if (isBank)
                {
                    // A literal moves into a register when it is an IntegerValue, or a '-' right
                    // after '=', '<' or '>' that marks a negative number. The '-' token is removed
                    // and its sign is folded into the integer that shifts into position tokenIndex.
                    if ((tokens[tokenIndex].toString().Equals("-") && (previousNonSpaceToken(tokens, tokenIndex).GetType() == typeof(EqualsSign) || previousNonSpaceToken(tokens, tokenIndex).GetType() == typeof(LessSign) || previousNonSpaceToken(tokens, tokenIndex).GetType() == typeof(GreaterSign))) || tokens[tokenIndex].GetType() == typeof(IntegerValue))
                    {
                        string operatorStr = "";
                        // E.g. "= -3" in a bank: '-' follows '=', operatorStr becomes "-", and the
                        // 3 that shifts into this slot is parsed as -3.
                        if (tokens[tokenIndex].GetType() == typeof(Operator))
                        {
                            operatorStr = tokens[tokenIndex].toString();
                            tokens.RemoveAt(tokenIndex);
                        }
                        // Throws at once when the program itself uses every pool register.
                        if (availableConstants.Count == 0)
                        {
                            throw new CompileException("No available parameters to compile code. The code is too large for the motor.", "Compile Error", -1);
                        }
                        // Finds the first pool register whose name with this bank's suffix is not
                        // yet assigned, so each bank draws from the whole pool on its own, and
                        // N1.1 and N1.2 can both exist.
                        int freeI = 0;
                        while (freeI < availableConstants.Count && assignments.ContainsKey(availableConstants[freeI].value + (bankID == 0 ? "" : "." + bankID)))
                        {
                            ++freeI;

                        }
                        // Reaching the end means every pool register is already assigned in this
                        // bank.
                        if (freeI == availableConstants.Count)
                        {
                            throw new CompileException("No available parameters to compile code. The code is too large for the motor.", "Compile Error", -1);
                        }
                        Parameter current = new Parameter(availableConstants[freeI].toString() + (bankID == 0 ? "" : "." + bankID), count++);
                        /* Try to add the new assignment. If it succeeds, add the appropriate tokens. */
                        try
                        {
                            // A value already assigned in this bank reuses that register: with N1
                            // first in the pool, the first "5" in bank 1 creates N1.1 = 5, a later
                            // "5" there becomes N1.1 too, and in bank 2 a new N1.2 = 5 is made.
                            // Any exception inside, such as a failed parse, is rethrown as a
                            // CompileException.
                            if (assignments.ContainsValue(Int32.Parse(operatorStr + tokens[tokenIndex].toString())) && getKeyFromValue(Int32.Parse(operatorStr + tokens[tokenIndex].toString()), bankID) != null)
                            {
                                tokens[tokenIndex] = new Parameter(getKeyFromValue(Int32.Parse(operatorStr + tokens[tokenIndex].toString()), bankID), tokenIndex);
                            }
                            else
                            {
                                // The key is the register text with its suffix, which
                                // getKeyFromValue later matches by its "." plus bank id ending.
                                assignments.Add(current.value, Int32.Parse((operatorStr + tokens[tokenIndex].toString())));
                                toAdd.Add(current);
                                toAdd.Add(new EqualsSign(count++));
                                toAdd.Add(new IntegerValue(Int32.Parse(operatorStr + tokens[tokenIndex].toString()), count++));
                                toAdd.Add(new Delimiter('\r', count++));
                                current.index = tokenIndex;
                                tokens[tokenIndex] = current;
                            }
                        }
                        /* else throw a compilation error. */
                        catch
                        {
                            throw new CompileException("Invalid operator use within a bank.", "Compile Error", tokens[tokenIndex].index);
                        }
                    }
                }
                if (isBank)
                {
                    // A UFunction with an integer inside its parentheses gets that integer moved
                    // into a register the same way: with N1 free, "U2(40)" in bank 1 becomes
                    // "U2(N1.1)", and N1.1 = 40 is placed before the program.
                    if ((tokens[tokenIndex].GetType() == typeof(UFunction) && Regex.IsMatch(tokens[tokenIndex].toString(), @"(?<=u\d\()-?\d+(?=\))", RegexOptions.IgnoreCase)))
                    {
                        if (availableConstants.Count == 0)
                        {
                            throw new CompileException("No available parameters to compile code. The code is too large for the motor.", "Compile Error", -1);
                        }
                        int freeI = 0;
                        while (freeI < availableConstants.Count && assignments.ContainsKey(availableConstants[freeI].value + (bankID == 0 ? "" : "." + bankID)))
                        {
                            ++freeI;

                        }
                        if (freeI == availableConstants.Count)
                        {
                            throw new CompileException("No available parameters to compile code. The code is too large for the motor.", "Compile Error", -1);
                        }
                        Parameter current = new Parameter(availableConstants[freeI].toString() + (bankID == 0 ? "" : "." + bankID), count++);
                        /* Try to add the new assignment. If it succeeds, add the appropriate tokens. */
                        try
                        {
                            int val = int.Parse(Regex.Match(tokens[tokenIndex].toString(), @"(?<=u\d\()-?\d+(?=\))", RegexOptions.IgnoreCase).ToString());
                            //If the new parameter's value is already a used parameter
                            if (assignments.ContainsValue(val) && getKeyFromValue(val, bankID) != null)
                            {
                                //Replace the har temp thing we are using now with the key
                                tokens[tokenIndex] = new UFunction(Regex.Replace(tokens[tokenIndex].toString(), @"(?<=u\d\()-?\d+(?=\))", getKeyFromValue(val, bankID), RegexOptions.IgnoreCase), tokenIndex);
                            }
                            else
                            {
                                //if not we arae adding the variable to the list
                                assignments.Add(current.value, val);
                                toAdd.Add(current);
                                toAdd.Add(new EqualsSign(count++));
                                toAdd.Add(new IntegerValue(val, count++));
                                toAdd.Add(new Delimiter('\r', count++));
                                current.index = tokenIndex;
                                // The replacement text is looked up after the Add above, so it
                                // finds the register just created for this bank.
                                tokens[tokenIndex] = new UFunction(Regex.Replace(tokens[tokenIndex].toString(), @"(?<=u\d\()-?\d+(?=\))", getKeyFromValue(val, bankID), RegexOptions.IgnoreCase), tokenIndex);
                            }
                        }
                        /* else throw a compilation error. */
                        catch
                        {
                            throw new CompileException("Invalid U-function use within a bank.", "Compile Error", tokens[tokenIndex].index);
                        }
                    }
                }

                //Remove unnecessarily new lines
                if (isBank)
                {
                    // Inside a bank, a run of newline tokens is cut to its last one by removing
                    // the current token while the next is also a newline; tokenIndex stays put as
                    // the list shrinks.
                    if (tokens[tokenIndex].toString() == "\n" && tokenIndex < tokens.Count - 1)
                    {
                        while (tokenIndex + 1 < tokens.Count && tokens[tokenIndex + 1].toString() == "\n")
                        {
                            tokens.RemoveAt(tokenIndex);
                        }
                    }
                }
            }

            // A CR Delimiter ends the block of generated assignments, and the block is inserted at
            // position 0, so every register assignment comes before the program text.
            toAdd.Add(new Delimiter('\r', count++));
            tokens.InsertRange(0, toAdd);
            /* Finally, check for any remaining user defined variables. If we find any, throw an error since we can't change the value after it compiles. */
            foreach (Token ts in tokens)
            {
                // A name still present here was declared by neither #define nor var.
                if (ts.GetType() == typeof(UserDefinedVariable))
                {
                    throw new CompileException("Unknown variable \"" + ts.toString() + "\".", "Compilation Error", ts.index);
                }
            }

            //Combine all tokens to one string into resultString so we can send it to upload.
            for (tokenIndex = 0; tokenIndex < tokens.Count; tokenIndex++)
            {
                // Joining token texts gives the raw output; compile then strips blanks and
                // normalizes line endings.
                resultString += tokens[tokenIndex].toString();
            }
            return resultString;
        }
        /* Get the most recent non space token */
        private Token previousNonSpaceToken(List<Token> tokens, int index)
        {
            while (index-- > 0)
            {
                if (tokens[index].GetType() != typeof(Space))
                    return tokens[index];
            }
            return null;
        }

        /// <summary>
        /// Returns the first key with value v whose name ends in "." plus the bank id, or null if
        /// none matches.
        /// </summary>
        private String getKeyFromValue(int v, int id)
        {
            foreach (KeyValuePair<string, int> kvp in assignments)
            {
                if (kvp.Value == v && kvp.Key.EndsWith("." + id.ToString()))
                {
                    return kvp.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// E.g. "L2.1" and "B3" start a bank, while "L100" does not; the test is a substring check,
        /// so any B or L token whose text contains "100" is excluded.
        /// </summary>
        private bool isBankStart(List<Token> lt, int index)
        {
            //If the token is an L parameter and is an bank start. (It doesn't contain 100.)
            if (lt[index].GetType() == typeof(BParameter) || lt[index].GetType() == typeof(LParameter))
                if (lt[index].toString().Contains("100") == false)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns the first position at or after index holding neither a Space nor a Comment, or
        /// tokens.Count if the list runs out; an index already past the end throws with the last
        /// token's position.
        /// </summary>
        private int advanceSpacesAndComments(int index)
        {
            int counter = 0;
            if (index >= tokens.Count)
            {
                throw new CompileException("Unexpected end of file.", "Compilation Error", tokens[index - 1].index);
            }
            while (tokens[index].GetType() == typeof(Space) || tokens[index].GetType() == typeof(Comment))
            {
                counter++;
                index++;
                if (index >= tokens.Count)
                    break;
            }
            return index;
        }
        /// <summary>
        /// Reads each "#define name [sign]integer" declaration into defList, then forbids assigning
        /// to a defined name. The name must be a UserDefinedVariable and the statement must end at
        /// a Delimiter; blanks and comments may separate the parts, but not the sign and its
        /// integer.
        /// </summary>
        private void scanDefine()
        {
            String defName = "";
            String defVal = "";
            int i = 0;
            // The Where/Count expression equals tokens.Count and is read again on each pass; the
            // i++ in the test steps past the keyword.
            while (i < tokens.Where(x => true).Count())
            {
                if (tokens[i++].GetType() == typeof(Define))
                {
                    defVal = string.Empty;
                    i = advanceSpacesAndComments(i);
                    if (tokens[i].GetType() != typeof(UserDefinedVariable))
                    {
                        throw new CompileException("Second statement incorrect. Must be a user defined name consisting of a-z and/or _.", "#define Error", tokens[i].index);
                    }
                    defName = tokens[i++].toString();
                    i = advanceSpacesAndComments(i);
                    Token midToken = tokens[i];
                    // An Operator token before the integer is kept as text, so "#define low -20"
                    // stores "-20".
                    if (midToken.GetType() == typeof(Operator))
                    {
                        defVal += tokens[i++].toString();
                        midToken = tokens[i];
                        if (midToken.GetType() == typeof(IntegerValue))
                        {
                            defVal += tokens[i++].toString();
                        }
                        else
                        {
                            throw new CompileException("Third statement incorrect", "#define Error", tokens[i].index);
                        }
                    }
                    else if (midToken.GetType() == typeof(IntegerValue))
                    {
                        defVal = tokens[i++].toString();
                    }
                    else
                    {
                        throw new CompileException("Third statement incorrect", "#define Error", tokens[i].index);
                    }
                    i = advanceSpacesAndComments(i);
                    if (tokens[i].GetType() == typeof(Delimiter))
                    {
                        // The stored index is the delimiter's token position, which compileTokens
                        // later gives to the replacement IntegerValue.
                        if (!defList.add(defName, defVal, i))
                        {
                            throw new CompileException("\"" + defName + "\"" + "#define statement already used.", "Compilation Error", tokens[i].index);
                        }
                    }
                    else
                    {
                        throw new CompileException("Incorrect #define statement", "#define Error", tokens[i].index);
                    }
                }
            }
            // Any token with a defined name followed, past spaces, by '=' throws, e.g. "low = 5"
            // after "#define low -20".
            foreach (DeclaredStatement d in defList.listofStatements)
            {
                foreach (Token tok in tokens)
                {
                    if (tok.toString().Equals(d.declaration) && nextNonSpaceToken(tok).GetType() == typeof(EqualsSign))
                    {
                        throw new CompileException(tok.toString() + " is readonly (#define).", "Compilation Error", tok.index);
                    }

                }
            }
        }

        /// <summary>
        /// Returns the first non-Space token after the place where t first occurs in tokens.
        /// </summary>
        private Token nextNonSpaceToken(Token t)
        {
            int tokenIndex = tokens.IndexOf(t);
            do
            {
                tokenIndex++;
            }
            while (tokens[tokenIndex].GetType() == typeof(Space));
            return tokens[tokenIndex];
        }

        /// <summary>
        /// Reads each "var name parameter" declaration into varList; the third part must be a
        /// Parameter token such as "N3" or "1.5". It then rebuilds the program text without
        /// comments and bank tokens, and throws if a var name appears right after '=' in that text.
        /// </summary>
        private void scanVar()
        {
            String orig = compCode;
            String defName = "";
            String defVal = "";
            int i = 0;
            while (i < tokens.Where(x => true).Count())
            {
                if (tokens[i++].GetType() == typeof(Variable))
                {
                    i = advanceSpacesAndComments(i);
                    if (tokens[i].GetType() != typeof(UserDefinedVariable))
                    {
                        throw new CompileException("Second statement incorrect. Must be a user defined name consisting of a-z and/or _.", "var Error", tokens[i].index);
                    }
                    defName = tokens[i++].toString();
                    i = advanceSpacesAndComments(i);
                    if (tokens[i].GetType() != typeof(Parameter))
                    {
                        throw new CompileException("Third statement incorrect. Must be a CML parameter", "var Error", tokens[i].index);
                    }
                    defVal = tokens[i++].toString();
                    i = advanceSpacesAndComments(i);
                    if (tokens[i].GetType() == typeof(Delimiter))
                    {
                        if (!varList.add(defName, defVal, i))
                        {
                            throw new CompileException("\"" + defName + "\"" + " var statement already used.", "var Error", tokens[i].index);
                        }
                    }
                    else
                    {
                        throw new CompileException("Incorrect var statement", "var Error", tokens[i].index);
                    }
                }
            }
            String theString = "";
            i = 0;
            bool isBank = false;
            // A bank's start token and everything through its EndParameter are left out of
            // theString, because isBank is set before the append and cleared only after it.
            for (; i < tokens.Count; i++)
            {
                if (tokens[i].GetType() != typeof(Comment))
                {
                    Token t = tokens[i];
                    if (isBankStart(tokens, i))
                    {
                        isBank = true;
                    }
                    if (!isBank)
                    {
                        theString += t.toString();
                    }
                    if (t.GetType() == typeof(EndParameter))
                    {
                        isBank = false;
                    }
                }
            }
            foreach (DeclaredStatement v in varList.listofStatements)
            {
                Match m;
                // The pattern is case-insensitive and open at its end, so for a var named "pos",
                // both "=pos" and "= posx" match; the error position is where IndexOf finds the
                // matched text in the original source.
                String trySearch = "=[ \t]*" + string.Format("{0}", v.declaration);
                m = Regex.Match(theString, trySearch, RegexOptions.IgnoreCase);
                if (m.ToString() != "")
                {
                    throw new CompileException("var definition \"" + v.declaration + "\" can only be assigned a value outside a bank.", "Compilation Error", orig.IndexOf(m.ToString()));
                }
            }

        }
        /// <summary>
        /// Rebuilds the register pool in allocation order: for CMType 1, N1 to N25 then R1 to R25,
        /// 50 registers in all; otherwise P1 to P200.
        /// </summary>
        private void populateAvailable()
        {
            availableConstants = new List<Parameter>();
            if (CMType == 1)
            {
                for (int i = 1; i <= 25; i++)
                {
                    availableConstants.Add(new Parameter("N" + i.ToString(), -1));
                }
                for (int i = 1; i <= 25; i++)
                {
                    availableConstants.Add(new Parameter("R" + i.ToString(), -1));
                }
            }
            else
            {
                for (int i = 1; i <= 200; i++)
                {
                    availableConstants.Add(new Parameter("P" + i.ToString(), -1));
                }
            }
        }

        /// <summary>
        /// Peeks at the next non-Space token after index without moving it: ahead counts the steps
        /// taken and is subtracted back. With only Spaces, or nothing, after index it returns the
        /// token at index itself; e.g. for N1, Space, Space, = with index 0 it returns = and leaves
        /// index at 0.
        /// </summary>
        private Token nextToken()
        {
            index++;
            int ahead = 1;
            if (index == tokens.Count)
            {
                return tokens.ElementAt(--index);
            }
            while (tokens.ElementAt(index).GetType() == typeof(Space))
            {
                ahead++;
                index++;
                if (index == tokens.Count)
                {
                    index -= ahead;
                    return tokens.ElementAt(index);
                }
            }
            Token tok = tokens.ElementAt(index);
            index -= ahead;
            return tok;
        }

        /// <summary>
        /// Looks backward the way nextToken looks forward; reaching position 0 ends the search and
        /// returns the token at the starting index, with index restored.
        /// </summary>
        private Token previousToken()
        {
            index--;
            int ahead = 1;
            if (index <= 0)
            {
                return tokens.ElementAt(++index);
            }
            while (tokens.ElementAt(index).GetType() == typeof(Space))
            {
                ahead++;
                index--;
                if (index <= 0)
                {
                    index += ahead;
                    return tokens.ElementAt(index);
                }
            }
            Token tok = tokens.ElementAt(index);
            index += ahead;
            return tok;
        }

        /// <summary>
        /// Moves index past one or more Space tokens, throwing if there are none or if the list
        /// ends; afterwards tokens[index] is the first non-Space token.
        /// </summary>
        private void purgeSpaces()
        {
            int numSpaces = 0;
            if (index >= tokens.Count)
            {
                throw new CompileException("Unexpected end of file.", "Compilation Error", tokens[index - 1].index);
            }
            while (tokens[index].GetType() == typeof(Space))
            {
                numSpaces++;
                index++;
                if (index >= tokens.Count)
                {
                    throw new CompileException("Unexpected end of file.", "Compilation Error", tokens[index - 1].index);
                }
            }
            if (numSpaces == 0)
            {
                throw new CompileException("Malformed statement.", "Compilation Error", tokens[index].index);
            }
        }

        /// <summary>
        /// Skips the token at index, then expects spaces, a name, spaces and an integer. It binds
        /// the name to the first pool register, removes that register from the pool and appends
        /// "register = integer" to newTokens, with the two Spaces and the EqualsSign given the
        /// name's index plus 1 to 3.
        /// </summary>
        private void parseDefineStatement()
        {
            index++;
            purgeSpaces();
            if (tokens.Count == index)
                throw new CompileException("Unexpected end of file.", "Compilation Error", tokens[index - 1].index);
            if (tokens[index].GetType() != typeof(UserDefinedVariable))
            {
                throw new CompileException("Malformed define statement, expected user defined string.", "Compilation Error", tokens[index].index);
            }
            defineStmts.Add((UserDefinedVariable)tokens[index], availableConstants.First());
            availableConstants.First().index = tokens[index].index;
            newTokens.Add(availableConstants.First());
            availableConstants.Remove(availableConstants.First());
            newTokens.Add(new Space(tokens[index].index + 1));
            newTokens.Add(new EqualsSign(tokens[index].index + 2));
            newTokens.Add(new Space(tokens[index].index + 3));
            index++;
            purgeSpaces();
            if (tokens.Count == index)
                throw new CompileException("Unexpected end of file.", "Compilation Error", tokens[index - 1].index);
            if (tokens[index].GetType() != typeof(IntegerValue))
            {
                throw new CompileException("Malformed define statement, expected integer value.", "Compilation Error", tokens[index].index);
            }
            newTokens.Add(tokens[index]);
            index++;
        }

        /// <summary>
        /// Same layout as parseDefineStatement, but the third part must be a Parameter: the name is
        /// added to varStmts with a null value, then bound to that Parameter, and nothing is
        /// appended to newTokens.
        /// </summary>
        private void parseVariableStatement()
        {
            index++;
            purgeSpaces();
            if (tokens.Count == index)
                throw new CompileException("Unexpected end of file.", "Compilation Error", tokens[index - 1].index);
            if (tokens[index].GetType() != typeof(UserDefinedVariable))
            {
                throw new CompileException("Malformed variable statement, expected user defined string.", "Compilation Error", tokens[index].index);
            }
            UserDefinedVariable v = (UserDefinedVariable)tokens[index];
            varStmts.Add(v, null);
            index++;
            purgeSpaces();
            if (tokens.Count == index)
                throw new CompileException("Unexpected end of file.", "Compilation Error", tokens[index - 1].index);
            if (tokens[index].GetType() != typeof(Parameter))
            {
                throw new CompileException("Malformed variable statement, expected parameter.", "Compilation Error", tokens[index].index);
            }
            varStmts[v] = (Parameter)tokens[index];
            index++;
        }

    }
}
