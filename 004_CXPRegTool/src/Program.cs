/*
 * Runs the tool: commands given as launch arguments run first, then the user is prompted one line
 * at a time until exit or end of input. Arguments are grouped into commands by "/" separators.
 * Each command stays at the head of a queue while ParseUserCommand asks for more input, so an
 * incomplete write can be extended from stdin or a prompt.
 */
using System;
using System.Collections.Generic;

namespace CXPRegTool
{
    class Program
    {
        enum ExitCode
        {
            Success     = 0,
            MiscFailure = 1
        };

        static private readonly string argument_delimiter =  "/";
        static private readonly string help_str =
            "CXPRegTool [/ <C0> / <C1> / ... / <Cn>]\r\n"                                                                               +
            "  A tool to read and write registers on CoaXPress devices, via SelsaTro boards.\r\n"                                        +
            "  Launch arguments preceded by \" / \" are processed as commands.\r\n";

        /// <summary>
        /// Arguments before the first "/" are ignored because there is no command to join them to;
        /// later ones are joined with single spaces, so / open 0 / reg 0x10 gives "open 0" and "reg
        /// 0x10".
        /// </summary>
        static int Main(string[] args)
        {
            CXPRegTool cxp_reg_tool = new CXPRegTool();
            List<string> commands = new List<string>();

            foreach (string arg in args)
            {
                if (arg == argument_delimiter)
                    commands.Add("");
                else if (commands.Count > 0)
                    if (commands[commands.Count - 1].Length > 0)
                        commands[commands.Count - 1] = commands[commands.Count - 1] + " " + arg;
                    else
                        commands[commands.Count - 1] = arg;
            }

            // With no commands, usage is printed and the queued help command shows the command
            // list.
            if (commands.Count == 0)
            {
                Console.Write(help_str);
                commands.Add("help");
            }

            while (true)
            {
                while (commands.Count > 0)
                {
                    switch (cxp_reg_tool.ParseUserCommand(commands[0]))
                    {
                    // Need more data; shift in pending stdin, or append user input.
                    case CXPRegTool.ParserResult.Failure_Incomplete:
                        // Shift stdin more data into the command string.
                        if (Console.In.Peek() >= 0)
                        {
                            // When input is already waiting, as with piped data, all of it is
                            // appended character by character.
                            while (Console.In.Peek() >= 0)
                                commands[0] += (char)Console.In.Read();
                        }
                        // Append user input.
                        else
                        {
                            Console.Write("More (CTRL+Z to cancel)? ");
                            string append_line = Console.ReadLine();
                            // End of input at the prompt breaks out of the switch only, so the
                            // incomplete command is removed and the queue moves on.
                            if (append_line == null)
                                break;
                            commands[0] = commands[0] + append_line;
                        }

                        // Parses the same, now longer, command again.
                        continue;

                    // ParseUserCommand returns this only for a null command, which the prompt's
                    // ReadLine below yields at end of input.
                    case CXPRegTool.ParserResult.Failure_Quit:
                        Console.Error.WriteLine("Encountered an unrecoverable condition. Aborting.");
                        return (int)ExitCode.MiscFailure;

                    case CXPRegTool.ParserResult.Success_Quit:
                        return (int)ExitCode.Success;
                    }

                    commands.RemoveAt(0);
                }

                Console.Write(">>");
                commands.Add(Console.ReadLine());
            }
        }
    }
}
