// Stand-in for the maker's OCL_CommandLine library (cannot be had): the exception a command-line
// parser throws for an invalid command line.
using System;

namespace OCL_CommandLine
{
    public class CommandLineException : Exception
    {
        public CommandLineException(string message) : base(message)
        {
        }
    }
}
