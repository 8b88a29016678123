/*
 * Turns motor program source into the compact encoded string a motor takes. compile first builds a
 * pool of parameter names the source leaves unused. scan then splits the text into typed tokens,
 * and scanDefine and scanVar collect and check #define and var declarations. compileTokens removes
 * declarations and comments, substitutes declared names, moves integer literals inside banks into
 * generated parameter assignments placed at the front, and joins the token text. compile then
 * strips spaces, tabs and null characters and normalizes line breaks. The steps share state
 * through instance fields, so scan must run before the other passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace ObsaTia.Compilation
{
    public class Compiler
    {
        private int index;
        /// <summary>
        /// Token list built by scan. scanDefine, scanVar and compileTokens read it, and
        /// compileTokens edits it in place, so after compile it no longer matches the source.
        /// </summary>
        private List<Token> tokens;
        /// <summary>
        /// Parameter names free for generated constants, in the order populateAvailable adds them.
        /// compileTokens first removes the names that Parameter tokens claim, and allocation takes
        /// the earliest name whose bank-suffixed form is not yet in assignments.
        /// </summary>
        private List<Parameter> availableConstants;
        /// <summary>
        /// Maps each generated constant name, such as N1.2, to the integer it holds. compileTokens
        /// recreates it and uses it both to skip taken names and to reuse a constant when a value
        /// repeats in the same bank.
        /// </summary>
        private Dictionary<string, int> assignments;
        /// <summary>
        /// #define names with their integer text, filled by scanDefine and turned into IntegerValue
        /// tokens by compileTokens.
        /// </summary>
        private StatementList defList = new StatementList();
        /// <summary>
        /// var names with the parameter each stands for, filled by scanVar and turned into
        /// Parameter tokens by compileTokens.
        /// </summary>
        private StatementList varList = new StatementList();
        private List<Token> toks = new List<Token>();
        /// <summary>
        /// Holds the raw source while the scan passes run, and the output string from compileTokens
        /// on.
        /// </summary>
        private string compCode = "";

        public Compiler()
        {
        }

        /// <summary>
        /// Compiles the code into the encoded string required by a motor.
        /// </summary>
        public string compile(string code,CMType cmType)
        {
            index = 0;
            // Declarations of an earlier compile on this instance are dropped.
            defList = new StatementList();
            varList = new StatementList();
            // The pool is built from the raw text before scanning, so a name that appears anywhere
            // in the source, even in a comment, is never generated. The pattern is not anchored,
            // so source mentioning N12 also keeps N1 out of the pool.
            populateAvailable(code, cmType);
            compCode = code;


            // The order is required: scanDefine and scanVar read the list scan builds and fill
            // defList and varList, which compileTokens then uses for substitution.
            scan(code);
            scanDefine();
            scanVar();
            compCode = compileTokens();

            // Quoted string literals are already part of the output here, so their spaces and tabs
            // are removed as well.
            compCode = compCode.Replace("\t", ""); //stip all tabs
            compCode = compCode.Replace(" ", ""); //stip all spaces
            compCode = compCode.Replace("\0", ""); //strip all null characters


            // With a CRLF Environment.NewLine, a source CRLF becomes \r\n\n here and \r\r\n\r\n
            // after the next line. The three collapsing replaces then leave one \r\n, and runs of
            // blank lines shrink to one line break the same way.
            compCode = Regex.Replace(compCode, @"\r", Environment.NewLine);
            compCode = Regex.Replace(compCode, @"\n", Environment.NewLine);
            compCode = Regex.Replace(compCode, @"\r{2,}", "\r");
            compCode = Regex.Replace(compCode, @"\n{2,}", "\n");
            compCode = Regex.Replace(compCode, @"(\r\n){2,}", "\r\n");

            return compCode;
        }

        /// <summary>
        /// Scans the code and parses it into tokens.
        /// </summary>
        public List<Token> scan(string code)
        {
            // Reads one character ahead with Peek and picks a branch by it. curIndex counts
            // characters consumed and becomes each token's index for error messages. Sign and
            // space tokens get the position where they start, while comments, string literals and
            // words get the position just after them.
            using(StringReader sr = new StringReader(code))
            {
                // Each call replaces the list, so the later passes only see the latest scan.
                tokens = new List<Token>();
                int curIndex = 0;

                while (sr.Peek() != -1)
                {
                    /*Comments Start*/
                    if (sr.Peek().Equals(47)) //check if / is present
                    {
                        // The slash is buffered as if a comment starts. If neither '*' nor '/'
                        // follows, the check further down may turn it back into an operator.
                        Comment comment = new Comment();
                        comment.append((char)sr.Read());
                        curIndex++;

                        if (sr.Peek().Equals(42)) //*
                        {

                            // Reads until a run of stars is followed by '/', keeping the closing
                            // marks in the comment text; reaching the end first throws.
                            while (true)
                            {
                                comment.append((char)sr.Read());
                                curIndex++;

                                if (sr.Peek() == 42)//*
                                {
                                    // Every star of a run is taken, so "**/" still ends the comment.
                                    while (sr.Peek() == 42)
                                    {
                                        comment.append((char)sr.Read());
                                        curIndex++;
                                    }

                                    if (sr.Peek() == 47)
                                    {
                                        comment.append((char)sr.Read());
                                        comment.index = curIndex;
                                        tokens.Add(comment);
                                        curIndex++;
                                        break;
                                    }
                                    else if (sr.Peek() == -1)
                                        throw new CompileException("Unexpected end of file. Ensure that each comment preceded by /* ends in */.", "Compilation Error", curIndex);
                                }
                                else if (sr.Peek() == -1)
                                    throw new CompileException("Unexpected end of file. Ensure that each comment preceded by /* ends in */.", "Compilation Error", curIndex);
                            }
                        }
                        else if (sr.Peek().Equals(47))
                        {
                            // A line comment stops before the LF, so the LF is read next as a
                            // Delimiter. A CR before it stays in the comment text.
                            while (sr.Peek() != 10 && sr.Peek() != -1)
                            {
                                comment.append((char)sr.Read());
                                curIndex++;
                            }

                            if (sr.Peek() != -1)
                            {
                                comment.index = curIndex;
                                tokens.Add(comment);
                            }
                            else
                            {
                                // At end of input the comment is followed directly by the '\0' end
                                // delimiter.
                                comment.index = curIndex;
                                curIndex++;
                                tokens.Add(comment);
                                tokens.Add(new Delimiter('\0', curIndex));
                            }
                        }

                        // A slash that starts neither comment form becomes an Operator built from
                        // the buffer's first character, but only when the last token is neither a
                        // Comment nor a Delimiter.
                        if (tokens.Last().GetType() != typeof(Comment)
                            && tokens.Last().GetType() != typeof(Delimiter))
                        {
                            tokens.Add(new Operator(comment.value[0], curIndex));
                        }
                    }

                    /*Delimiters*/
                    else if (sr.Peek().Equals(',')
                        || sr.Peek().Equals('\r')
                        || sr.Peek().Equals('\n')
                        || sr.Peek().Equals(';')
                        || sr.Peek().Equals(':')
                        || sr.Peek().Equals(-1))
                    {
                        // Comma, CR, LF, semicolon and colon become one-character Delimiter
                        // tokens. scanDefine and scanVar require one to end each declaration, and
                        // compileTokens removes a declaration up to the first one.
                        Delimiter delimiter;
                        if (sr.Peek() != -1)
                        {
                            delimiter = new Delimiter((char)sr.Read(), curIndex);
                        }
                        else
                        {
                            delimiter = new Delimiter('\0', curIndex);
                        }
                        curIndex++;
                        tokens.Add(delimiter);
                    }
                    /*A Space Define*/
                    else if (sr.Peek().Equals(' ')
                        || sr.Peek().Equals('\t'))
                    {
                        // A tab is stored as a Space token too, so it prints as a single space.
                        tokens.Add(new Space(curIndex));
                        sr.Read();
                        curIndex++;
                    }
                    /*An Equal Sign*/
                    else if (sr.Peek().Equals('='))
                    {
                        tokens.Add(new EqualsSign(curIndex));
                        sr.Read();
                        curIndex++;
                    }
                    /*A Greater Than Sign*/
                    else if (sr.Peek().Equals('>'))
                    {
                        tokens.Add(new GreaterSign(curIndex));
                        sr.Read();
                        curIndex++;
                    }
                    /*A Less Than Sign*/
                    else if (sr.Peek().Equals('<'))
                    {
                        tokens.Add(new LessSign(curIndex));
                        sr.Read();
                        curIndex++;
                    }
                    /*A Not Equal Sign*/
                    else if (sr.Peek().Equals('!'))
                    {
                        // Each '!' is its own token, so "!=" scans as a NotEqualSign followed by
                        // an EqualsSign.
                        tokens.Add(new NotEqualSign(curIndex));
                        sr.Read();
                        curIndex++;
                    }
                    /*A String Literals*/
                    else if (sr.Peek().Equals('"'))
                    {
                        // The quotation marks are kept in the literal. A CR, LF or the end of
                        // input before the closing quote throws.
                        StringBuilder literal = new StringBuilder();
                        literal.Append((char)sr.Read());
                        curIndex++;

                        while (!sr.Peek().Equals('"'))
                        {
                            if (sr.Peek().Equals('\r') || sr.Peek().Equals('\n') || sr.Peek() == -1)
                                throw new CompileException("Missing closing quotation mark.", "Compilation Error", curIndex);
                            literal.Append((char)sr.Read());
                            curIndex++;
                        }
                        literal.Append((char)sr.Read());
                        curIndex++;

                        tokens.Add(new StringValue(literal.ToString(), curIndex));
                    }
                    /*Operators*/
                    else if (sr.Peek().Equals('+')
                        || sr.Peek().Equals('-')
                        || sr.Peek().Equals('*'))
                    {
                        // '/' never reaches this branch; the comment branch turns a lone slash
                        // into an Operator.
                        Operator op = new Operator((char)sr.Read(), curIndex);
                        curIndex++;
                        tokens.Add(op);
                    }
                    /* && Check */
                    else if (sr.Peek().Equals('&'))
                    {
                        sr.Read();
                        curIndex++;
                        if (sr.Peek().Equals('&'))
                        {
                            // The AndSign gets the position of the second ampersand. A lone '&'
                            // throws instead.
                            tokens.Add(new AndSign(curIndex));
                            sr.Read();
                            curIndex++;
                        }
                        else
                        {
                            throw new CompileException("Imporoper use of the \"&&\" operator", "Compilation Error", curIndex);
                        }
                    }
                    /* Anything Else */
                    else
                    {
                        // Collects a word up to a separator, space, tab, sign, '&' or end of
                        // input. It also stops before '/', '*', '-' or '+', so "N1-5" scans as N1,
                        // an Operator and 5. The patterns below are tried in order, and the first
                        // match decides the token type.
                        StringBuilder value = new StringBuilder();
                        Operator op = new Operator();
                        while (!sr.Peek().Equals(',')
                            && !sr.Peek().Equals('\r')
                            && !sr.Peek().Equals('\n')
                            && !sr.Peek().Equals(' ')
                            && !sr.Peek().Equals(';')
                            && !sr.Peek().Equals(':')
                            && !sr.Peek().Equals('=')
                            && !sr.Peek().Equals('>')
                            && !sr.Peek().Equals('<')
                            && !sr.Peek().Equals(-1)
                            && !sr.Peek().Equals('!')
                            && !sr.Peek().Equals('\t')
                            && !sr.Peek().Equals('&'))
                        {
                            if (sr.Peek().Equals('/') || sr.Peek().Equals('*') || sr.Peek().Equals('-') || sr.Peek().Equals('+'))
                            {
                                break;
                            }
                            value.Append((char)sr.Peek());
                            sr.Read();
                            curIndex++;

                        }


                        /*B Start*/
                        if (Regex.IsMatch(value.ToString(), @"^[b][0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            // B and L words are tested before the general constant pattern, which
                            // would also accept them; "b3.2" becomes a BParameter.
                            tokens.Add(new BParameter(value.ToString(), curIndex));
                        }
                        /*L Start*/
                        else if (Regex.IsMatch(value.ToString(), @"^[l][0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new LParameter(value.ToString(), curIndex));
                        }
                        /*Constant Start*/
                        else if (Regex.IsMatch(value.ToString(), @"^\(?[a-z#~][0-9]*([.][0-9]+)?\)?$", RegexOptions.IgnoreCase))
                        {
                            // Accepts one letter, '#' or '~', then optional digits and an optional
                            // dotted number, with optional parentheses around it; "N3.1" and
                            // "(R2)" become Parameter tokens.
                            tokens.Add(new Parameter(value.ToString(), curIndex));
                        }
                        /*Vectors or U-func start*/
                        else if (Regex.IsMatch(value.ToString(), @"^U[1-6]\([a-z][0-9]+\)$", RegexOptions.IgnoreCase))
                        {
                            // A U-function whose argument is a letter and digits, such as
                            // "U1(N3)", is a plain Parameter. A numeric argument such as "U1(500)"
                            // falls through to the UFunction case.
                            tokens.Add(new Parameter(value.ToString(), curIndex));
                        }
                        else if (Regex.IsMatch(value.ToString(), @"^[.][0-9]+$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Parameter(value.ToString(), curIndex));
                        }
                        /*Count Parameters for loops*/
                        else if (Regex.IsMatch(value.ToString(), @"^[c,j][l][0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Parameter(value.ToString(), curIndex));
                        }
                        /*endP Start*/
                        else if (Regex.IsMatch(value.ToString(), @"^end[0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new EndParameter(value.ToString(), curIndex));
                        }
                        /*DirectControlParameter start*/
                        else if (Regex.IsMatch(value.ToString(), @"^_mop[0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new DirectControlParameter(value.ToString(), curIndex));
                        }
                        /*Define start*/
                        else if (Regex.IsMatch(value.ToString(), @"^#define$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new Define(curIndex));
                        }
                        /*var start*/
                        else if (Regex.IsMatch(value.ToString(), @"^var$", RegexOptions.IgnoreCase))
                        {
                            // Tested before the user-name pattern below, which would also accept
                            // "var".
                            tokens.Add(new Variable(curIndex));
                        }
                        /*-999 Start*/
                        else if (Regex.IsMatch(value.ToString(), "^[-]?[0-9]+$", RegexOptions.IgnoreCase))
                        {
                            // A digit run too large for Int32 makes Int32.Parse throw an
                            // OverflowException rather than a CompileException.
                            tokens.Add(new IntegerValue(Int32.Parse(value.ToString()), curIndex));
                        }
                        else if (Regex.IsMatch(value.ToString(), @"^[\$, \@, \?, \}, \{, \[, \], \(, \), \^, \*, \|, \>, \<, \!][0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase)
                            || Regex.IsMatch(value.ToString(), @"^[\[, \]][l]?[0-9]*([.][0-9]+)?$", RegexOptions.IgnoreCase))
                        {
                            // One query symbol optionally followed by a number, or a bracket
                            // optionally followed by 'l' and a number, becomes a Query token.
                            tokens.Add(new Query(value.ToString(), curIndex));
                        }
                        /*Start Loop Start*/
                        else if (Regex.IsMatch(value.ToString(), "^x[0-9]+$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new LoopStartParameter(value.ToString(), curIndex));
                        }
                        /*End Loop Start*/
                        else if (Regex.IsMatch(value.ToString(), "^x[0-9]*-$", RegexOptions.IgnoreCase))
                        {
                            tokens.Add(new LoopEndParameter(value.ToString(), curIndex));
                        }
                        /*Variable Start*/
                        else if (Regex.IsMatch(value.ToString(), @"^[a-z,0-9,_]+$", RegexOptions.IgnoreCase))
                        {
                            // Any other run of letters, digits and underscores, such as "speed_1",
                            // becomes a name for #define or var substitution.
                            tokens.Add(new UserDefinedVariable(value.ToString(), curIndex));
                        }
                        /*||*/
                        else if (Regex.IsMatch(value.ToString(), @"\|"))
                        {
                            // The whole word becomes one OrStatement, so "a||b" is a single token.
                            // A word with only a lone '|' throws.
                            if (Regex.IsMatch(value.ToString(), @"\|\|", RegexOptions.IgnoreCase))
                            {
                                tokens.Add(new OrStatement(value.ToString(), curIndex));
                            }
                            else
                            {
                                throw new CompileException("Imporoper use of the \"||\" operator", "Compilation Error", curIndex);
                            }
                        }
                        /*U-Function*/
                        else if (Regex.IsMatch(value.ToString(), @"^U\d(.*)$", RegexOptions.IgnoreCase))
                        {
                            // Catches the remaining words that start with 'U' and a digit, such as
                            // "U1(500)". Inside a bank, compileTokens may replace their numeric
                            // argument.
                            tokens.Add(new UFunction(value.ToString(), curIndex));
                        }
                        /*Unrecognized token*/
                        else
                        {
                            // An empty word adds nothing. Any other unmatched word throws with the
                            // position just after it.
                            if (value.Length != 0)
                                throw new CompileException("Unrecognized token: \"" + value.ToString() + "\"", "Compilation Error", curIndex);
                        }
                        /*Add Operator*/
                        if (op.value != 0)
                        {
                            tokens.Add(op);
                        }
                        /*End Of File*/
                        if (sr.Peek() == -1)
                        {
                            // A word that ends the input gets the '\0' end delimiter right away.
                            tokens.Add(new Delimiter('\0', curIndex));
                        }
                    }
                }
                // Input that ends in a space, tab, block comment or sign gets the end delimiter
                // too, so its last statement is still terminated.
                if (tokens.Count > 0 && tokens.Last().GetType() != typeof(Delimiter))
                    tokens.Add(new Delimiter('\0', curIndex));
                return tokens;
            }
        }       
        
        /// <summary>
        /// Compiles the tokens into their encoded string.
        /// </summary>
        string compileTokens()
        {
         
            // Turns the checked token list into output text in four passes: claim pool names,
            // remove declarations and comments while substituting names, move bank literals into
            // generated constants, then check for unknown names and join the token text. It edits
            // the tokens field in place and relies on defList, varList and availableConstants from
            // the earlier steps.
            int i = 0;
            int bank = 0;
            string outputString = "";
            /*Remove constants*/
            foreach (Token token in tokens)
            {
                // Each Parameter token claims one free parameter: the first listed constant its
                // text names, case-insensitively, e.g. N3 for "N3.1" or "U1(N3)".
                if (token.GetType() == typeof(Parameter))
                {
                    i = 0;
                    while (i < availableConstants.Count)
                    {
                        // The lookahead stops a name from claiming a longer number: N1 matches
                        // "N1.2" but not "N12". The pattern is not anchored at the start, so it
                        // can match inside a longer token text.
                        if(Regex.IsMatch(token.toString(),availableConstants[i].toString() + "(?![0-9])", RegexOptions.IgnoreCase))
                        {
                            availableConstants.RemoveAt(i);
                            break;
                        }
                        i++;
                    }
                }
            }
            /*Remove Variables and Define Statements*/
            i = 0;
            while (i < tokens.Count)
            {
                // Removes the keyword and every token after it, up to and including the first
                // Delimiter. scanDefine and scanVar already ensured that one follows each
                // declaration.
                if(tokens[i].GetType() == typeof(Variable)
                    || tokens[i].GetType() == typeof(Define))
                {
                    while (tokens[i].GetType() != typeof(Delimiter))
                        tokens.RemoveAt(i);
                    tokens.RemoveAt(i);
                }
                else if (tokens[i].GetType() == typeof(UserDefinedVariable))
                {
                    Boolean replaced = false;
                    foreach (DeclaredStatement q in defList.listOfStatements)
                    {
                        if (tokens[i].toString() == q.declaration)
                        {
                            tokens[i] = new IntegerValue(Int32.Parse(q.value), q.index);
                            replaced = true;
                            break;
                        }
                    }
                    if (!replaced)
                    {
                        foreach (DeclaredStatement q in varList.listOfStatements)
                        {
                            if (tokens[i].toString() == q.declaration)
                            {
                                tokens[i] = new Parameter(q.value, q.index);
                                replaced = true;
                                break;
                            }
                        }
                    }
                    i++;
                }
                else if (tokens[i].GetType() == typeof(Comment))
                {
                    // i is not advanced after a removal, so the token that moves into position i
                    // is examined next.
                    tokens.RemoveAt(i);
                }
                else
                    i++;
            }
            /*Bank Optimization*/
            i = 0;
            // j only gives generated tokens distinct indices. The generated assignment lines
            // collect in assignmentTokens.
            int j = 0;
            Boolean inBank = false;
            List<Token> assignmentTokens = new List<Token>();
            assignments = new Dictionary<string, int>();

            /*Loop for --- and ++++ constant replacements*/

            for (; i < tokens.Count; i++)
            {
                if (isBankStart(tokens, i))
                {
                    try
                    {
                        // The number after the first dot is the bank, so "b3.2" gives 2. A word
                        // without a dot, such as "b3", makes the index lookup throw and falls back
                        // to bank 1.
                        bank = Int32.Parse(tokens[i].toString().Split('.')[1]);
                    }
                    catch
                    {
                        bank = 1;
                    }
                    inBank = true;
                }
                else if (tokens[i].GetType() == typeof(EndParameter))
                {
                    inBank = false;
                }
                if (inBank)
                {
                    // A bank literal is either an IntegerValue or a '-' whose previous non-space
                    // token is '=', '<' or '>'. For the minus, the sign is kept and the Operator
                    // removed, so tokens[i] becomes the following token. If that token is not an
                    // integer, such as a space, parsing fails and the catch reports invalid
                    // operator use.
                    if (( tokens[i].toString().Equals("-") &&
                        (previousNonSpaceToken(tokens,i).GetType() == typeof(EqualsSign)
                        || previousNonSpaceToken(tokens, i).GetType() == typeof(LessSign)
                        || previousNonSpaceToken(tokens, i).GetType() == typeof(GreaterSign)))
                        || tokens[i].GetType() == typeof(IntegerValue))
                    {
                        string operatorSign = "";

                        if (tokens[i].GetType() == typeof(Operator))
                        {
                            operatorSign = tokens[i].toString();
                            tokens.RemoveAt(i);
                        }

                        // The pool is empty when the source already uses every candidate name or
                        // Parameter tokens claimed the rest.
                        if(availableConstants.Count == 0)
                            throw new CompileException("No available parameters to compile code. The code is too large for the motor.","Compile Error",-1);
                        int slot = 0;

                        // Skips names already used with this bank's suffix, so each bank draws
                        // from the whole pool independently. For CM1, 500 in bank 2 becomes
                        // N1.2, and the line N1.2=500 is prepended.
                        while (slot < availableConstants.Count && assignments.ContainsKey(availableConstants[slot].value + ((bank == 0) ? "" : ("." + bank.ToString()))))
                            slot++;
                        if (slot == availableConstants.Count)
                            throw new CompileException("No available parameters to compile code. The code is too large for the motor.","Compile Error",-1);

                        Parameter p = new Parameter(availableConstants[slot].toString() + ((bank == 0) ? "" : ("."+bank.ToString())),j++);

                        // A value already held by a constant of this bank reuses that constant and
                        // adds no new line, so two 500s in bank 2 both become N1.2.
                        try{
                            if (assignments.ContainsValue(Int32.Parse(operatorSign + tokens[i].toString()))
                                && getKeyFromValue(Int32.Parse(operatorSign + tokens[i].toString()), bank) != null)
                            {
                                tokens[i] = new Parameter(getKeyFromValue(Int32.Parse(operatorSign + tokens[i].toString()), bank), i);
                            }
                            else
                            {
                                // A new value records the name in assignments and queues the line
                                // "name=value" ended by a CR. The Parameter then takes the token's
                                // place, with index i.
                                assignments.Add(p.value, Int32.Parse(operatorSign + tokens[i].toString()));
                                assignmentTokens.Add(p);
                                assignmentTokens.Add(new EqualsSign(j++));
                                assignmentTokens.Add(new IntegerValue(Int32.Parse(operatorSign + tokens[i].toString()), j++));
                                assignmentTokens.Add(new Delimiter('\r', j++));
                                p.index = i;
                                tokens[i] = p;
                            }
                        }
                        catch
                        {
                            // Any failure in the lookup or the parse, including a non-numeric
                            // token after a minus, is reported at the token's index.
                            throw new CompileException("Invalid operator use within a bank.","Compile Error",tokens[i].index);
                        }
                    }
                }
                if (inBank && tokens[i].GetType() == typeof(UFunction))
                {
                    // Only a U-function whose parenthesized argument is an optional minus and
                    // digits is rewritten; the lookbehind and lookahead keep "U1(" and ")" in
                    // place. Inside bank 2, "U1(500)" becomes "U1(N1.2)", and the line N1.2=500 is
                    // queued.
                    if (Regex.IsMatch(tokens[i].toString(), @"(?<=u\d\()-?\d+(?=\))",RegexOptions.IgnoreCase))
                    {
						
						// Slot choice and the out-of-pool errors follow the same rules as for
						// plain literals above.
						if(availableConstants.Count == 0)
                            throw new CompileException("No available parameters to compile code. The code is too large for the motor.","Compile Error",-1);
							
                        int slot = 0;

                        while (slot < availableConstants.Count && assignments.ContainsKey(availableConstants[slot].value + ((bank == 0) ? "" : ("." + bank.ToString()))))
                            slot++;
                        if (slot == availableConstants.Count)
                            throw new CompileException("No available parameters to compile code. The code is too large for the motor.","Compile Error",-1);

                        Parameter p = new Parameter(availableConstants[slot].toString() + ((bank == 0) ? "" : ("." + bank.ToString())), j++);

                        try
                        {
                            int value = Int32.Parse(Regex.Match(tokens[i].toString(), @"(?<=u\d\()-?\d+(?=\))", RegexOptions.IgnoreCase).ToString());
                            if (assignments.ContainsValue(value)
                                && getKeyFromValue(value, bank) != null)
                            {
                                // A value already held in this bank is substituted into the
                                // argument without queuing another line.
                                string ident = Regex.Replace(tokens[i].toString(), @"(?<=u\d\()-?\d+(?=\))", getKeyFromValue(value,bank), RegexOptions.IgnoreCase);
                                tokens[i] = new UFunction(ident, i);
                            }
                            else
                            {
                                assignments.Add(p.value, value);
                                assignmentTokens.Add(p);
                                assignmentTokens.Add(new EqualsSign(j++));
                                assignmentTokens.Add(new IntegerValue(value, j++));
                                assignmentTokens.Add(new Delimiter('\r', j++));
                                p.index = i;
                                // For a bank other than 0, the key just added ends in the bank
                                // suffix, so getKeyFromValue returns it for the replacement.
                                string ident = Regex.Replace(tokens[i].toString(),@"(?<=u\d\()-?\d+(?=\))", getKeyFromValue(value, bank), RegexOptions.IgnoreCase);
                                tokens[i] = new UFunction(ident, i);
                            }
                        }
                        catch
                        {
                            throw new CompileException("Invalid U-function use within a bank.", "Compile Error", tokens[i].index);
                        }
                    }
                }
                // Inside a bank, a run of LF delimiter tokens shrinks to its last one. CR tokens
                // are not touched, and a space between LFs stops the run.
                if (inBank && tokens[i].toString() == "\n")
                {
                    /*Remove unnecessarry newlines*/
                    if (i < tokens.Count-1)
                    {
                        while (i+1 < tokens.Count && tokens[i+1].toString() == "\n")
                        {
                            tokens.RemoveAt(i);
                        }
                    }
                }

            }

            // The generated block ends with one more CR and is placed before all program tokens,
            // so every constant is assigned before it is used. With no bank literals, only that CR
            // is added.
            assignmentTokens.Add(new Delimiter('\r', j++));
            tokens.InsertRange(0, assignmentTokens);

            /*Errors*/
            foreach (Token tok in tokens)
            {
                // This runs after substitution, so only names declared by neither #define nor var
                // are left to report.
                if (tok.GetType() == typeof(UserDefinedVariable))
                    throw new CompileException("Unknown variable \"" + tok.toString() + "\".", "Compilation Error", tok.index);
            }
            /*Consolidate*/
            i = 0;
            // Spaces are still present here; compile strips them afterwards.
            for (; i < tokens.Count; i++)
            {
                outputString += tokens[i].toString();
            }
            return outputString;

        }

        /// <summary>
        /// Returns the previous token that is not a space.
        /// </summary>
        Token previousNonSpaceToken(List<Token> tokens, int index)
        {
            // Walks back from the token before index. Returns null when only spaces, or nothing,
            // come before it.
            while (index-- > 0)
            {
                if (tokens[index].GetType() != typeof(Space))
                    return tokens[index];
            }
            return null;
        }

        /// <summary>
        /// Get a constant given its value and the bank the cmls are in.
        /// </summary>
        string getKeyFromValue(int value, int id)
        {
            // Keys made in bank 0 carry no dot suffix, so a lookup with id 0 never finds them.
            foreach (KeyValuePair<string, int> kv in assignments)
            {
                // Matches keys that end in '.' and the bank number. Returns null if there is none.
                if (kv.Value == value && kv.Key.EndsWith("."+id.ToString()))
                    return kv.Key;
            }
            return null;
        }

        /// <summary>
        /// Return true if the given token is a bank indicator; else false.
        /// </summary>
        bool isBankStart(List<Token> tokenList, int index)
        {
            // Any B or L token counts unless its text contains "100" anywhere, so "b2.3" starts a
            // bank while "l100" and "b1000" do not.
            if (tokenList[index].GetType() == typeof(BParameter)
                || tokenList[index].GetType() == typeof(LParameter))
            {
                if (!tokenList[index].toString().Contains("100"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Advance any comments and spaces in the token list.
        /// </summary>
        int advanceSpacesAndComments(int index)
        {
            // Returns the first index at or after index that is neither a Space nor a Comment,
            // which may equal tokens.Count. Comments are still in the list while the declaration
            // scans run. An index already past the end throws, using the last token's position.
            int counter = 0;
            if(index >= tokens.Count)
                throw new CompileException("Unexpected end of file.","Compilation Error",tokens[index-1].index);

            while (index < tokens.Count && (tokens[index].GetType() == typeof(Space) || tokens[index].GetType() == typeof(Comment)))
            {
                counter++;
                index++;
            }
            return index;
        }

        /// <summary>
        /// Scan for any define statements.
        /// </summary>
        void scanDefine()
        {
            // Parses each "#define name value" statement. The value is an integer, optionally with
            // a sign token directly before it, and the statement must end at a delimiter after
            // optional spaces and comments; "#define speed -5" stores speed with "-5". A space
            // between the sign and the number throws.
            String source = compCode;
            String name = "";
            String value = "";
            int index = 0;

            while (index < tokens.Count())
            {

                if (tokens[index++].GetType() == typeof(Define))
                {
                    value = String.Empty;
                    // Indexing tokens[index] right after a skip stays in range because scan ends a
                    // non-empty list with a Delimiter, which the skip stops at.
                    index = advanceSpacesAndComments(index);
                    if (tokens[index].GetType() != typeof(UserDefinedVariable))
                        throw new CompileException("Second statement incorrect. Must be a user defined name consisting of a-z and/or _.", "#define Error",tokens[index].index);
                    name = tokens[index++].toString();
                    index = advanceSpacesAndComments(index);
                    Token tok = tokens[index];
                    if (tok.GetType() == typeof(Operator))
                    {
                        value += tokens[index++].toString();
                        tok = tokens[index];
                        if (tok.GetType() == typeof(IntegerValue))
                        {
                            value += tokens[index++].toString();
                        }
                        else
                            throw new CompileException("Third statement incorrect", "#define Error",tokens[index].index);
                    }
                    else if (tok.GetType() == typeof(IntegerValue))
                    {
                        value = tokens[index++].toString();
                    }
                    else
                        throw new CompileException("Third statement incorrect", "#define Error",tokens[index].index);
                    index = advanceSpacesAndComments(index);
                    if (tokens[index].GetType() == typeof(Delimiter))
                    {
                        // A false return from add is treated as a repeated name.
                        if (!defList.add(name, value, index))
                        {
                            throw new CompileException("\""+name + "\"#define statement already used.", "Compilation Error", tokens[index].index);
                        }
                    }
                    else
                        throw new CompileException("Incorrect #define statement", "#define Error",tokens[index].index);
                }
            }
            // Any token with a #define name whose next non-space token is '=' throws, so "speed =
            // 3" after "#define speed 5" is rejected. The declaration itself is followed by its
            // value, not by '='.
            foreach(DeclaredStatement d in defList.listOfStatements)
            {
                foreach(Token t in tokens)
                {
                    if(t.toString().Equals(d.declaration) && nextNonSpaceToken(t).GetType() == typeof(EqualsSign))
                    {
                        throw new CompileException(t.toString() + " is readonly (#define).", "Compilation Error",t.index);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the token after a token that is not a space.
        /// </summary>
        Token nextNonSpaceToken(Token token)
        {
            // IndexOf finds this token object by reference, as none of the shown token classes
            // override Equals. The walk past spaces stops at the Delimiter that ends the list.
            int i = tokens.IndexOf(token);
            do
            {
                i++;
            } while (tokens[i].GetType() == typeof(Space));
            return tokens[i];
        }

        /// <summary>
        /// Scan for any var statements.
        /// </summary>
        void scanVar()
        {
            // Parses each "var name parameter" statement, such as "var speed N5". The value must
            // be a Parameter token, and the statement must end at a delimiter after optional
            // spaces and comments.
            String source = compCode;
            String name = "";
            String value = "";
            int index = 0;

            while (index < tokens.Count())
            {
                if (tokens[index++].GetType() == typeof(Variable))
                {
                    index = advanceSpacesAndComments(index);
                    if (tokens[index].GetType() != typeof(UserDefinedVariable))
                        throw new CompileException("Second statement incorrect. Must be a user defined name consisting of a-z and/or _.", "var Error", tokens[index].index);
                    name = tokens[index++].toString();
                    index = advanceSpacesAndComments(index);
                    if( tokens[index].GetType() != typeof(Parameter))
                        throw new CompileException("Third statement incorrect. Must be a CML parameter", "var Error",tokens[index].index);
                    value = tokens[index++].toString();
                    index = advanceSpacesAndComments(index);
                    if (tokens[index].GetType() == typeof(Delimiter))
                    {
                        if (!varList.add(name, value, index))
                            throw new CompileException("\"" + name + "\" var statement already used.", "var Error",tokens[index].index);
                    }
                    else
                        throw new CompileException("Incorrect var statement", "var Error",tokens[index].index);
                }
            }

            // Joins the text of all tokens outside banks, skipping comments. A bank start token
            // and its EndParameter are both left out.
            String noBankCode = "";
            index = 0;
            Boolean bank = false;
            Token tok;



            for (; index < tokens.Count; index++)
            {
                if (tokens[index].GetType() == typeof(Comment))
                {
                    /*ignore*/
                }
                else
                {
                    tok = tokens[index];
                    if (isBankStart(tokens, index))
                    {
                        bank = true;
                    }
                    if (!bank)
                        noBankCode += tok.toString();
                    if (tok.GetType() == typeof(EndParameter))
                        bank = false;
                }
            }
            foreach (DeclaredStatement d in varList.listOfStatements)
            {
                Match match;

                // Throws when '=' followed by optional spaces or tabs and a var name appears in
                // that text, in any letter case; "x = speed" outside a bank is an example. The
                // error position is the first place the matched text occurs in the raw source.
                string pattern = String.Format("=[ \t]*{0}",d.declaration);
                match = Regex.Match(noBankCode, pattern, RegexOptions.IgnoreCase);

                if (match.ToString() != "")
                {
                    throw new CompileException("var definition \"" + d.declaration + "\" can only be assigned a value outside a bank.", "Compilation Error",source.IndexOf(match.ToString()));
                }
            }
        }

        /// <summary>
        /// Populates the available parameters.
        /// </summary>
        private void populateAvailable(String code, CMType cmType)
        {
            // CM1 gets N1 to N25 then R1 to R25, and every other type gets P1 to P200. A name is
            // left out when the source matches it anywhere, in any letter case, so for CM1
            // allocation starts at the lowest free N number.
            availableConstants = new List<Parameter>();
            /*Temps*/
            if (cmType == CMType.CM1)
            {
                for (int i = 1; i <= 25; i++)
                    if (!Regex.IsMatch(code, "n" + i.ToString() + "(\\.[0-9]+)?", RegexOptions.IgnoreCase))
                        availableConstants.Add(new Parameter("N"+i.ToString(), -1));
                for (int i = 1; i <= 25; i++)
                    if (!Regex.IsMatch(code, "r" + i.ToString() + "(\\.[0-9]+)?", RegexOptions.IgnoreCase))
                        availableConstants.Add(new Parameter("R" + i.ToString(), -1));
            }
            else
            {
                for (int i = 1; i <= 200; i++)
                    if (!Regex.IsMatch(code, "p" + i.ToString() + "(\\.[0-9]+)?", RegexOptions.IgnoreCase))
                        availableConstants.Add(new Parameter("P" + i.ToString(), -1));
            }
        }
    }
}
