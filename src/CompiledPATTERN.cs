using System.Text.RegularExpressions;

namespace Chapter_Code
{
    /// <summary>
    /// Custom-generated Regex-derived class.
    /// </summary>
    public class CompiledPATTERN : Regex
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CompiledPATTERN() {
            // The factory links this Regex to its runner, so every match on a CompiledPATTERN runs
            // CompiledPATTERNRunner rather than the interpreter.
            pattern = "PATTERN";
            roptions = RegexOptions.Compiled;
            factory = new CompiledPATTERNFactory ();

            // There is only one group, group 0, which holds the whole match.
            capsize = 1;
            // Sets up the per-instance runner reference and needs to run after the fields above
            // are assigned.
            InitializeReferences();
        }
    }

    /// <summary>
    /// Custom-generated runner
    /// </summary>
    internal class CompiledPATTERNRunner: RegexRunner {
        /// <summary>
        /// Skip distances for the characters 'A' to 'T' found at the
        /// position of the last pattern character.
        /// </summary>
        private static readonly int[] ShiftTable = {
            5, 7, 7, 7, 2, 7, 7, 7, 7, 7, 7, 7, 7, 0, 7, 6, 7, 1, 7, 3
        };

        /// <summary>
        /// Tries to match the pattern at the current position and records
        /// the capture; on failure it unwinds the backtracking stack.
        /// </summary>
        protected override void Go() {
            int pos;
            string runtext_local = runtext;
            int[] runtrack_local;
            int runtrackpos_local;
            int[] runstack_local;
            int runstackpos_local;
            int start, runtextend_local;
            runtextend_local = runtextend;
            pos = runtextpos;
            runtrack_local = runtrack;
            runtrackpos_local = runtrackpos;
            runstack_local = runstack;
            runstackpos_local = runstackpos;
            // The entries are pushed in reverse of how the loop below pops them: the start
            // position, then code 0, then code 1. Code 0 is the base entry, and popping it
            // restores the starting position.
            runtrack_local[--runtrackpos_local] = pos;
            runtrack_local[--runtrackpos_local] = 0;
            // The stack holds the capture start until a match takes it.
            runstack_local[--runstackpos_local] = pos;
            runtrack_local[--runtrackpos_local] = 1;
            // The length check comes first so that indexes up to pos+6 stay inside runtextend.
            if (runtextend_local-pos >= 7 &&
                runtext_local[pos] == 'P' &&
                runtext_local[pos+1] == 'A' &&
                runtext_local[pos+2] == 'T' &&
                runtext_local[pos+3] == 'T' &&
                runtext_local[pos+4] == 'E' &&
                runtext_local[pos+5] == 'R' &&
                runtext_local[pos+6] == 'N') {
                pos += 7;
                start = runstack_local[runstackpos_local++];
                Capture(0, start, pos);
                runtrack_local[--runtrackpos_local] = start;
                // Code 2 tells backtracking to put the capture start back on the stack and undo
                // the capture.
                runtrack_local[--runtrackpos_local] = 2;
                runtextpos = pos;
                return;
            }
            // This loop runs only on failure. It pops track codes until it reaches code 0, then
            // returns with runtextpos back at the start.
            while (true) {
                runtrackpos = runtrackpos_local;
                runstackpos = runstackpos_local;
                // EnsureStorage may replace runtrack and runstack, so the positions are written
                // back before the call and the arrays are reloaded after it.
                EnsureStorage();
                runtrackpos_local = runtrackpos;
                runstackpos_local = runstackpos;
                runtrack_local = runtrack;
                runstack_local = runstack;
                switch (runtrack_local[runtrackpos_local++]) {
                    case 1:
                        runstackpos_local++;
                        break;
                    case 2:
                        runstack_local[--runstackpos_local] = runtrack_local[runtrackpos_local++];
                        Uncapture();
                        break;
                    default:
                        pos = runtrack_local[runtrackpos_local++];
                        runtextpos = pos;
                        return;
                }
            }
        }

        /// <summary>
        /// Finds the next position where the pattern can start, looking at
        /// the character under the last pattern character and skipping
        /// ahead by the table distance when it cannot match there.
        /// </summary>
        protected override bool FindFirstChar() {
            string runtext_local = runtext;
            int runtextend_local = runtextend;
            // Starts at the last pattern character, 'N'. This keeps pos-6 at or after runtextpos.
            // When fewer than 7 characters remain, the loop does not run and the method returns
            // false.
            int pos = runtextpos + 6;
            while (pos < runtextend_local) {
                char ch = runtext_local[pos];
                int shift;
                if (ch == 'N') {
                    if (runtext_local[pos-1] == 'R' &&
                        runtext_local[pos-2] == 'E' &&
                        runtext_local[pos-3] == 'T' &&
                        runtext_local[pos-4] == 'T' &&
                        runtext_local[pos-5] == 'A' &&
                        runtext_local[pos-6] == 'P') {
                        runtextpos = pos - 6;
                        return true;
                    }
                    shift = 1;
                }
                else {
                    // Each shift moves the window so the rightmost matching pattern letter lines
                    // up. For example, 'R' is one before the end and shifts 1, 'T' at index 3
                    // shifts 3, and 'P' shifts 6. Any letter outside the pattern shifts the full
                    // 7. The 0 stored for 'N' is never read, because 'N' is handled above.
                    int index = ch - 'A';
                    if (index < 0 || index > 'T'-'A') {
                        shift = 7;
                    }
                    else {
                        shift = ShiftTable[index];
                    }
                }
                pos += shift;
            }
            // When no match is found, runtextpos is left at the end of the text.
            runtextpos = runtextend;
            return false;
        }

        protected override void InitTrackCount() {
            // Sets the size of the backtracking storage that the base class allocates.
            runtrackcount = 3;
        }
    }
    /// <summary>
    /// Provides a factory for creating CompiledPATTERNRunner objects. 
    /// <seealso cref='CompiledPATTERNRunner' />
    /// </summary>
    internal class CompiledPATTERNFactory: RegexRunnerFactory {
        protected override RegexRunner CreateInstance() {
            return new CompiledPATTERNRunner ();
        }
    }
}
