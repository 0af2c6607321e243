using System;
using System.Text.RegularExpressions;

namespace Chapter_Code
{
    /// <summary>
    /// Prints each match of CompiledNAME, then of CompiledPATTERN, in the text given as arguments.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args) {
            string text = string.Join(" ", args);
            foreach (Regex regex in new Regex[] { new CompiledNAME(), new CompiledPATTERN() }) {
                foreach (Match match in regex.Matches(text)) {
                    Console.WriteLine(match.Value + " at " + match.Index);
                }
            }
        }
    }
}
