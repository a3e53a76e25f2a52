/*
 * Flags read from the command line; each is false unless its switch is given.
 */
using CommandLine;

namespace CymeRel
{
    public class CommandLineOptions
    {
        [Option("test", Required = false)]
        public bool Test { get; set; }
        [Option("license", Required = false)]
        public bool License { get; set; }
    }
}
