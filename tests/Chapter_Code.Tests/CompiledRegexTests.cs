/*
 * Checks that CompiledNAME and CompiledPATTERN find each non-overlapping occurrence of their word
 * at the expected positions, agree with an ordinary Regex built from the same word on near-miss
 * texts, and honor a start position. Every check compares the match start positions that Indexes
 * collects.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Chapter_Code.Tests
{
    public class CompiledRegexTests
    {
        private static int[] Indexes(Regex regex, string text) {
            // Positions come back in the order the matches are found, so an empty array means no
            // match.
            return regex.Matches(text).Select(match => match.Index).ToArray();
        }

        [Fact]
        public void CompiledNAMEFindsEveryNAME() {
            // Runs of the word match back to back (0, 4), "xNAME" matches at 10, and in "NAMNAME"
            // the match starts at 18, not at the failed "NAM" at 15.
            Assert.Equal(new[] { 0, 4, 10, 18 }, Indexes(new CompiledNAME(), "NAMENAME xNAME NAMNAME"));
        }

        [Fact]
        public void CompiledPATTERNFindsEveryPATTERN() {
            Assert.Equal(new[] { 0, 7, 17 }, Indexes(new CompiledPATTERN(), "PATTERNPATTERN PAPATTERN"));
        }

        /// <summary>
        /// Each near miss makes FindFirstChar read one kind of character under the last pattern
        /// character and skip to the occurrence that follows; texts shorter than the word read none.
        /// </summary>
        [Theory]
        [InlineData("NAME", "NAMNAME")]
        [InlineData("NAME", "XXNAME")]
        [InlineData("NAME", "XNAME")]
        [InlineData("NAME", "XXXENAME")]
        [InlineData("NAME", "NAM@NAME")]
        [InlineData("NAME", "nameNAME")]
        [InlineData("NAME", "")]
        [InlineData("NAME", "NAM")]
        [InlineData("PATTERN", "PAPATTERN")]
        [InlineData("PATTERN", "XPATTERN")]
        [InlineData("PATTERN", "XXXPATTERN")]
        [InlineData("PATTERN", "XXXXXPATTERN")]
        [InlineData("PATTERN", "XXXXXXPATTERN")]
        [InlineData("PATTERN", "NNNNNNNPATTERN")]
        [InlineData("PATTERN", "PATTER@PATTERN")]
        [InlineData("PATTERN", "patternPATTERN")]
        [InlineData("PATTERN", "")]
        [InlineData("PATTERN", "PATTER")]
        public void RunnerMatchesLikeTheInterpreter(string word, string text) {
            // Any word other than "NAME" selects CompiledPATTERN.
            Regex compiled = word == "NAME" ? new CompiledNAME() : new CompiledPATTERN();
            Assert.Equal(Indexes(new Regex(word), text), Indexes(compiled, text));
        }

        [Fact]
        public void MatchFromStartatSkipsAnEarlierOccurrence() {
            // Starting at 1 passes over the match at 0, so the next one, at 4, is returned.
            Assert.Equal(4, new CompiledNAME().Match("NAMENAME", 1).Index);
            Assert.Equal(7, new CompiledPATTERN().Match("PATTERNPATTERN", 1).Index);
        }
    }
}
