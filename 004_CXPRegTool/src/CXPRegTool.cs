/*
 * Parses one line of text as a command for a CoaXPress register tool and runs it against a single
 * CircularAcquisition device held for the tool's lifetime. ParseUserCommand handles help and exit
 * itself and sends open and close to the board handlers. For reg it first requires an open board,
 * then treats the line as a write when the third token is "=" and as a read otherwise. Tokenize
 * splits the line, lower-cases it, keeps quoted strings whole and keeps the text after '@' raw as
 * a last token. IsNumeric and ParseNumeric check and convert prefixed numbers, and each handler
 * prints its own errors and returns a ParserResult that tells the caller what to do next.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using BufferAcquisition;

namespace CXPRegTool
{
    class CXPRegTool
    {
        /// <summary>
        /// Outcome reported to the caller after each command. Failure_Incomplete means a write had
        /// nothing usable after "=", so the caller should append more input and parse the same
        /// command again. Failure_Quit is returned only for a null command. Both _Continue values
        /// let the caller move on to the next command, and Success_Quit ends the session.
        /// </summary>
        public enum ParserResult
        {
            Failure_Incomplete,
            Failure_Continue,
            Failure_Quit,
            Success_Continue,
            Success_Quit
        };

        /// <summary>
        /// Whitespace characters Tokenize splits on; inside double quotes only the space is
        /// shielded from splitting.
        /// </summary>
        static private readonly char[] delim_str = " \n\r\t".ToArray();
        /// <summary>
        /// Prefix of a one-byte hex write value such as x0a; it is compared after Tokenize has
        /// lower-cased the token, so X0A is accepted too.
        /// </summary>
        static private readonly char escape_char = 'x';
        /// <summary>
        /// Marks the start of raw text: Tokenize cuts the line at its first occurrence and passes
        /// the rest, '@' included, through unchanged as the final token.
        /// </summary>
        static private readonly char rawtxt_char = '@';

        /// <summary>
        /// Keywords are compared against tokens that Tokenize has already lower-cased, so they
        /// match regardless of the case typed.
        /// </summary>
        static private readonly string open_str =  "open";
        static private readonly string close_str = "close";
        static private readonly string reg_str =   "reg";
        static private readonly string quit_str =  "exit";
        static private readonly string help_str =  "help";
        static private readonly string assign_str = "=";

        /// <summary>
        /// The one device this tool drives; its open or closed board state persists between
        /// commands, which is how a later reg command uses a board opened by an earlier open.
        /// </summary>
        CircularAcquisition m_Device = new CircularAcquisition();

        public CXPRegTool()
        {

        }

        /// <summary>
        /// Order matters here: null, empty and help are handled before tokenizing, keywords before
        /// the open-board check, and the address check before choosing write or read. For example
        /// "reg 0x10 = 5" has "=" as its third token and goes to ParseRegWrite, while "reg 0x10 4"
        /// goes to ParseRegRead.
        /// </summary>
        public ParserResult ParseUserCommand(string command)
        {
            if (command == null)
                return ParserResult.Failure_Quit;

            // Trim and ToLower let " HELP " show help as well. A line of only whitespace is not
            // empty, so it passes this test, tokenizes to nothing and ends in the "No arguments"
            // branch below.
            if (command.Length == 0 || command.Trim().ToLower() == help_str)
            {
                Console.Write(help_text);
                return ParserResult.Success_Continue;
            }

            // Split the command on whitespace.
            string[] command_tokens = Tokenize(command);

            if (command_tokens.Length < 1)
            {
                Console.Error.WriteLine("No arguments.");
                return ParserResult.Failure_Continue;
            }

            // Parse instruction.
            if (command_tokens[0] == quit_str)
                return ParserResult.Success_Quit;
            else if (command_tokens[0] == open_str)
                return ParseBrdOpen(command_tokens);
            else if (command_tokens[0] == close_str)
                return ParseBrdClose(command_tokens);
            else if (command_tokens[0] != reg_str)
            {
                Console.Error.WriteLine("Expected one of the commands: \"{0}\", \"{1}\", \"{2}\", or \"{3}\". Unknown command\"{4}\".",
                                        open_str, close_str, reg_str, quit_str, command_tokens[0]);
                return ParserResult.Failure_Continue;
            }

            // Remaining operations require an open board.
            if (!m_Device.IsBoardOpen())
            {
                Console.Error.WriteLine("A board must be opened with the \"open\" command before any register opertions may be performed.");
                return ParserResult.Failure_Continue;
            }

            // A malformed address is rejected here instead of quietly becoming address 0.
            else if (command_tokens.Length >= 2 && !IsNumeric(command_tokens[1]))
            {
                Console.Error.WriteLine("The \"reg\" command requires a numeric register address.");
                return ParserResult.Failure_Continue;
            }

            // Does the expression look like a write operation?
            else if (command_tokens.Length >= 3 && command_tokens[2] == assign_str)
            {
                // The address is parsed before the value count is checked. An address that
                // overflows is reported and becomes uint.MaxValue, and the operation still runs
                // with that value.
                return ParseRegWrite(ParseNumeric(command_tokens[1]), command_tokens);
            }

            // Or a read operation?
            else if (command_tokens.Length >= 2)
            {
                // Two tokens read one register; a third token becomes a byte count, and
                // ParseRegRead rejects anything longer.
                return ParseRegRead(ParseNumeric(command_tokens[1]), command_tokens);
            }

            // Only "reg" with no address reaches this point.
            Console.Error.WriteLine("The \"reg\" command requires at least one argument:"
                                     + "\n -- Register address." 
                                     + "\n -- Bytes to read (optional).");
            return ParserResult.Failure_Continue;
        }

        /// <summary>
        /// Handles "open" alone, which reports the open board, and "open &lt;N&gt;", which switches
        /// to board N. Any other token count, and "open" alone when no board is open, falls to the
        /// final error branch.
        /// </summary>
        ParserResult ParseBrdOpen(string[] command_tokens)
        {
            if (command_tokens.Length == 1 && m_Device.IsBoardOpen())
            {
                Console.WriteLine("The open board is number {0}.", m_Device.GetBoardNumber());
            }
            else if (command_tokens.Length == 2)
            {
                if (!IsNumeric(command_tokens[1]))
                {
                    Console.WriteLine("The open command requires a numeric argument specifying the desired board.");
                    return ParserResult.Failure_Continue;
                }

                uint new_brd_num = ParseNumeric(command_tokens[1]);

                if (m_Device.IsBoardOpen())
                {
                    uint current_brd_num = m_Device.GetBoardNumber();
                    // Reopening the board that is already open is refused rather than closing and
                    // reopening it.
                    if (current_brd_num == new_brd_num)
                    {
                        Console.Error.WriteLine("Board {0} is already open.", new_brd_num);
                        return ParserResult.Failure_Continue;
                    }
                    // A different board number closes the current board first; if the Open below
                    // then throws, Close has already been called and the earlier board is not
                    // reopened.
                    m_Device.Close();
                }

                try      { m_Device.Open(new_brd_num); }
                catch    { Console.WriteLine("Failed to open the specified board."); return ParserResult.Failure_Continue; }
            }
            else
            {
                Console.Error.WriteLine("No board open currently. Call \"open <N>\" to open board number <N>.");
                return ParserResult.Failure_Continue;
            }

            return ParserResult.Success_Continue;
        }

        /// <summary>
        /// Rejects any arguments; closing when nothing is open only prints a note and still counts
        /// as success.
        /// </summary>
        ParserResult ParseBrdClose(string[] command_tokens)
        {
            if (command_tokens.Length > 1)
            {
                Console.Error.WriteLine("The \"close\" command expects no arguments.");
                return ParserResult.Failure_Continue;
            }

            if (!m_Device.IsBoardOpen())
                Console.WriteLine("No board is open.");
            else
                m_Device.Close();

            return ParserResult.Success_Continue;
        }

        /// <summary>
        /// The caller has already parsed the address. Two tokens read one 32-bit register; three
        /// tokens read a run of bytes whose count is the third token.
        /// </summary>
        ParserResult ParseRegRead(uint address, string[] command_tokens)
        {
            // A byte count was given: read a sequence of bytes.
            if (command_tokens.Length > 2)
            {
                if (command_tokens.Length > 3)
                {
                    Console.Error.WriteLine("A reg command may only have two arguments:"
                                            + "\n -- A register address (required)."
                                            + "\n -- The number of bytes to read (optional)."
                                            + "\n -- Assignment operator \" = \" and trailing data sequence (optional).");
                    return ParserResult.Failure_Continue;
                }

                byte[] values;

                // The byte count is not checked by IsNumeric: an unparsable count prints a
                // conversion message and is passed as 0, and an overflowing one is passed as
                // uint.MaxValue.
                try   { values = m_Device.CXPReadData(address, ParseNumeric(command_tokens[2])); }
                catch { Console.Error.WriteLine("CXP sequence read operation failed. Ensure the open board is a CoaXPress board, and that the specified range is valid."); return ParserResult.Failure_Continue; }

                // The bytes go to standard output as raw binary rather than as hex text, unlike
                // the single-register path below; the WriteLine afterwards only ends the line.
                BinaryWriter out_stream = new BinaryWriter(Console.OpenStandardOutput());
                foreach (byte val in values)
                    out_stream.Write(val);

                Console.WriteLine();
            }
            else
            {
                // Address and value are both printed as eight hex digits, such as reg 0x00000010 =
                // 0x0000ABCD.
                try   { Console.WriteLine("reg 0x{0:X8} = 0x{1:X8}", address, m_Device.CXPReadReg(address)); }
                catch { Console.Error.WriteLine("CXP register read operation failed. Ensure the open board is a CoaXPress board."); return ParserResult.Failure_Continue; }
            }

            return ParserResult.Success_Continue;
        }

        /// <summary>
        /// Builds a byte list from every token after "=", then writes it. A quoted string adds one
        /// byte per character, xNN adds one byte, a number adds four bytes with the high byte
        /// first, and a final @ token adds one byte per character of raw text. For example, reg
        /// 0x20 = x01 "ab" gives 01 61 62, which is three bytes and takes the register path below.
        /// </summary>
        ParserResult ParseRegWrite(uint address, string[] command_tokens)
        {
            // Nothing after "=" asks the caller for more input instead of failing.
            if (command_tokens.Length <= 3)
                return ParserResult.Failure_Incomplete;

            List<byte> values = new List<byte>();

            for (uint i = 3; i < command_tokens.Length; ++i)
            {
                string command_val = command_tokens[i];

                // String, surrounded by double-quotes.
                if (command_val.Length >= 3 && command_val[0] == '"' && command_val[command_val.Length - 1] == '"')
                {
                    command_val = command_val.Substring(1, command_val.Length - 2);

                    // Each char is cast to byte, keeping only its low eight bits.
                    foreach (char c in command_val)
                        values.Add((byte)c);
                }
                // Raw byte (e.g.: x00, x06, xFF).
                else if (command_val.Length > 0 && command_val[0] == escape_char)
                {
                    // A bare x is treated like a missing value and asks for more input.
                    if (command_val.Length == 1)
                        return ParserResult.Failure_Incomplete;

                    string command_redux = command_val.Substring(1);

                    // HexChars matches a disallowed character, so success here means the token
                    // holds something other than lower-case hex digits.
                    if (Regex.Match(command_redux, HexChars).Success)
                    {
                        Console.Error.WriteLine("Register write operation failed to parse the token \"{0}\".", command_val);
                        return ParserResult.Failure_Continue;
                    }

                    // Parsing as 16 bits and casting keeps only the low byte. For example, "x1ff"
                    // (0x01FF) stores 0xFF. More than 16 bits is a parse error.
                    try   { values.Add((byte)Convert.ToUInt16(command_redux, 16)); }
                    catch { Console.Error.WriteLine("Register write operation failed to parse the token \"{0}\".", command_val); return ParserResult.Failure_Continue; }
                }
                // 32-bit unsigned integer, which will be interpreted as a buffer of bytes.
                else if (IsNumeric(command_val))
                {
                    // Each number becomes exactly four bytes, high byte first: 0x12345678 gives 12
                    // 34 56 78, and 5 gives 00 00 00 05.
                    uint argval = ParseNumeric(command_val);
                    values.Add((byte)((argval & 0xff000000) >> 24));
                    values.Add((byte)((argval & 0x00ff0000) >> 16));
                    values.Add((byte)((argval & 0x0000ff00) >>  8));
                    values.Add((byte)((argval & 0x000000ff) >>  0));
                }
                // Raw string, which will fetch all data that follows.
                else if (i == command_tokens.Length - 1 && command_val.Length > 0 && command_val[0] == rawtxt_char)
                {
                    // A lone '@' is treated as incomplete input.
                    if (command_val.Length == 1)
                        return ParserResult.Failure_Incomplete;

                    command_val = command_val.Substring(1);

                    foreach (char c in command_val)
                        values.Add((byte)c);
                }
                else
                {
                    Console.Error.WriteLine("Register write operation failed to parse the token \"{0}\".", command_val);
                    return ParserResult.Failure_Continue;
                }
            }

            // Handle registers (<= 4 bytes) as special cases.
            if (values.Count <= 4)
            {
                // Packs up to four bytes high byte first, so a single number token comes back as
                // its own value and "x01 x02" becomes 0x0102. The list cannot be empty here, since
                // every token either adds at least one byte or returns.
                uint reg_value = 0;
                foreach (byte b in values)
                    reg_value = (reg_value << 8) | b;

                try    { m_Device.CXPWriteReg(address, reg_value); }
                catch  { Console.Error.WriteLine("Failed to write data to the register."); return ParserResult.Failure_Continue; }
            }
            // Otherwise, write a CXP sequence.
            else try
            {
                 // Five or more bytes are written as one data sequence starting at the address.
                 m_Device.CXPWriteData(address, values.ToArray());
            }
            catch { Console.Error.WriteLine("Failed to write the data sequence."); return ParserResult.Failure_Continue; }

            return ParserResult.Success_Continue;
        }

        /// <summary>
        /// Checks a token's characters against the base its prefix names; with no prefix, or with
        /// only two characters, the token must be all decimal digits, so "0x" alone fails on the
        /// 'x'. Hex digits must be lower case, which Tokenize ensures. Only characters are checked,
        /// not range, and an empty string passes because the pattern finds nothing to reject.
        /// </summary>
        bool IsNumeric(string str_val)
        {
            if (str_val.Length > 2)
            {
                if (str_val.StartsWith("0b")) return !Regex.Match(str_val.Substring(2), BoolChars).Success;
                if (str_val.StartsWith("0o")) return !Regex.Match(str_val.Substring(2), OctalChars).Success;
                if (str_val.StartsWith("0d")) return !Regex.Match(str_val.Substring(2), DecChars).Success;
                if (str_val.StartsWith("0x")) return !Regex.Match(str_val.Substring(2), HexChars).Success;
            }

            return !Regex.Match(str_val, DecChars).Success;
        }

        /// <summary>
        /// Each pattern matches one character outside its digit set, so Match.Success means the
        /// string is invalid and callers negate it.
        /// </summary>
        static private readonly string BoolChars = "[^01]";
        static private readonly string OctalChars = "[^01234567]";
        static private readonly string DecChars = "[^0123456789]";
        static private readonly string HexChars = "[^0123456789abcdef]";

        /// <summary>
        /// Converts using the base named by the prefix; only the 0x case keeps its prefix, because
        /// base-16 conversion accepts a leading 0x. Errors are printed and a value is returned
        /// rather than thrown: overflow gives uint.MaxValue and any other failure gives 0, so
        /// callers that need a valid number check IsNumeric first.
        /// </summary>
        uint ParseNumeric(string str_val)
        {
            try
            {
                if (str_val.StartsWith("0b")) return Convert.ToUInt32(str_val.Substring(2), 2);
                if (str_val.StartsWith("0o")) return Convert.ToUInt32(str_val.Substring(2), 8);
                if (str_val.StartsWith("0d")) return Convert.ToUInt32(str_val.Substring(2), 10);
                if (str_val.StartsWith("0x")) return Convert.ToUInt32(str_val, 16);
                return Convert.ToUInt32(str_val, 10);
            }
            catch (OverflowException) { Console.Error.WriteLine("Unable to convert the string \"{0}\" to an 32-bit unsigned integer.", str_val); return uint.MaxValue; }
            catch { Console.Error.WriteLine("Unable to convert the string \"{0}\" to an 32-bit unsigned integer.", str_val); return 0; }
        }

        string[] Tokenize(string command)
        {
            // Split off the raw text that follows the raw-text character.
            int rawtxt_idx = command.IndexOf(rawtxt_char);
            string remaining_str;
            // The first '@' anywhere in the line is used, even one inside double quotes.
            if (rawtxt_idx >= 0)
            {
                remaining_str = command.Substring(rawtxt_idx);
                command = command.Substring(0, rawtxt_idx);
            }
            else remaining_str = "";

            // Don't split on whitespace between quote characters.
            bool in_quotes = false;
            // Swapping a space for '\0' keeps the string the same length, so index i still points
            // at the same character as the loop goes on.
            for (int i = 0; i < command.Length; ++i)
            {
                if (in_quotes)
                {
                    if (command[i] == '"') in_quotes = false;
                    else if (command[i] == ' ') command = command.Substring(0, i) + '\0' + command.Substring(i + 1);
                }
                else
                {
                    if (command[i] == '"') in_quotes = true;
                }
            }

            List<string> command_tokens = command.Split(delim_str, StringSplitOptions.RemoveEmptyEntries).ToList();

            // Restore spaces in quoted strings; lower-case all other tokens.
            for (int i = 0; i < command_tokens.Count; ++i)
            {
                string s = command_tokens[i];
                // Only tokens that both start and end with a quote get their spaces back, and
                // these keep their case; every other token, keywords and hex digits included, is
                // lower-cased.
                if (s.StartsWith("\"") && s.EndsWith("\""))
                    command_tokens[i] = s.Replace('\0', ' ');
                else
                    command_tokens[i] = s.ToLower();
            }

            // Raw text, when present, is appended as the last token, which is the only position
            // ParseRegWrite accepts it in.
            if (remaining_str.Length > 0)
                command_tokens.Add(remaining_str);

            return command_tokens.ToArray();
        }

        /// <summary>
        /// Printed for an empty line or the help command.
        /// </summary>
        static private readonly string help_text = 
            "Commands:\r\n"                                                                                                             +
            "  help\r\n"                                                                                                                +
            "      Show this help screen.\r\n"                                                                                          +
            "  exit\r\n"                                                                                                                +
            "      Quit the program.\r\n"                                                                                               +
            "  open [<N>]\r\n"                                                                                                          +
            "      Open SelsaTro board number <N>, first closing any currently open board, or\r\n"                                      +
            "      report the currently opened board's number.\r\n"                                                                     +
            "  close\r\n"                                                                                                               +
            "      Close the currently open board, if any.\r\n"                                                                         +
            "  reg <A> [<B>]\r\n"                                                                                                       +
            "      Read data from the register at address <A>; as a sequence of bytes, if\r\n"                                          +
            "      byte-size <B> is specified.\r\n"                                                                                     +
            "  reg <A> = <V0> [<V1> <V2> ... <Vn>]\r\n"                                                                                 +
            "      Write the sequence of values specified by <V0> to <Vn> to a register\r\n"                                            +
            "      sequence starting at address <A>. If input is incomplete after the\r\n"                                              +
            "      assignment operator, appends data from stdin. <Vx> syntax:\r\n"                                                      +
            "        -- 32-bit unsigned integers (optional prefixes: 0b 0o 0d 0x).\r\n"                                                 +
            "        -- ASCII character arrays in double quotes (\"abcd...\").\r\n"                                                     +
            "        -- One-byte hex values, prefixed by \"x\".\r\n"                                                                    +
            "        -- Raw data, prefixed by \"@\". Consumes everything that follows.\r\n"                                             ;
    }
}
