using System.Text.RegularExpressions;

namespace Chapter_Code
{
    /// <summary>
    /// Custom-generated Regex-derived class.
    /// </summary>
    public class CompiledNAME : Regex
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CompiledNAME() {
            pattern = "NAME";
            roptions = RegexOptions.Compiled;
            // The factory links this Regex to CompiledNAMERunner, so every match on a
            // CompiledNAME runs that runner.
            factory = new CompiledNAMEFactory ();

            // Only group 0 exists, and it holds the whole match.
            capsize = 1;
            InitializeReferences();
        }
    }

    /// <summary>
    /// Custom-generated runner
    /// </summary>
    internal class CompiledNAMERunner: RegexRunner {
        /// <summary>
        /// Skip distances for the characters 'A' to 'N' found at the
        /// position of the last pattern character.
        /// </summary>
        private static readonly int[] ShiftTable = {
            2, 4, 4, 4, 0, 4, 4, 4, 4, 4, 4, 4, 1, 3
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
            // position, code 0, then code 1. Popping code 0 restores the starting position.
            runtrack_local[--runtrackpos_local] = pos;
            runtrack_local[--runtrackpos_local] = 0;
            runstack_local[--runstackpos_local] = pos;
            runtrack_local[--runtrackpos_local] = 1;
            // The length check guards the indexes up to pos+3.
            if (runtextend_local-pos >= 4 &&
                runtext_local[pos] == 'N' &&
                runtext_local[pos+1] == 'A' &&
                runtext_local[pos+2] == 'M' &&
                runtext_local[pos+3] == 'E') {
                pos += 4;
                start = runstack_local[runstackpos_local++];
                Capture(0, start, pos);
                runtrack_local[--runtrackpos_local] = start;
                // Code 2 tells backtracking to put the capture start back on the stack and undo
                // the capture.
                runtrack_local[--runtrackpos_local] = 2;
                runtextpos = pos;
                return;
            }
            while (true) {
                runtrackpos = runtrackpos_local;
                runstackpos = runstackpos_local;
                // EnsureStorage may reallocate the arrays, so the positions are saved before the
                // call and the locals are reloaded after it.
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
                    // Code 0 is the base entry. Failure ends here with runtextpos reset to where
                    // the attempt began.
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
            // Starts at the 'E' of a possible match, which keeps pos-3 at or after runtextpos.
            // When fewer than 4 characters remain, the method returns false.
            int pos = runtextpos + 3;
            while (pos < runtextend_local) {
                char ch = runtext_local[pos];
                int shift;
                if (ch == 'E') {
                    if (runtext_local[pos-1] == 'M' &&
                        runtext_local[pos-2] == 'A' &&
                        runtext_local[pos-3] == 'N') {
                        runtextpos = pos - 3;
                        return true;
                    }
                    shift = 1;
                }
                else {
                    // Each shift lines up the rightmost matching letter: 'M' shifts 1, 'A' shifts
                    // 2, 'N' shifts 3, and any other character shifts 4. The 0 stored for 'E' is
                    // never read, because 'E' is handled above.
                    int index = ch - 'A';
                    if (index < 0 || index > 'N'-'A') {
                        shift = 4;
                    }
                    else {
                        shift = ShiftTable[index];
                    }
                }
                pos += shift;
            }
            // When no match is found, the search position is left at the end of the text.
            runtextpos = runtextend;
            return false;
        }

        protected override void InitTrackCount() {
            runtrackcount = 3;
        }
    }
    /// <summary>
    /// Provides a factory for creating CompiledNAMERunner objects. 
    /// <seealso cref='CompiledNAMERunner' />
    /// </summary>
    internal class CompiledNAMEFactory: RegexRunnerFactory {
        protected override RegexRunner CreateInstance() {
            return new CompiledNAMERunner ();
        }
    }
}
