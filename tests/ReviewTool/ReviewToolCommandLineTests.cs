/*
 * Checks how ReviewToolCommandLine parses /name:value switches. A full line fills every property,
 * and a short line leaves the flags false and Source Unknown. Malformed lines throw
 * CommandLineException.
 */
using System;
using OCL_CommandLine;
using RapidRedact;
using Xunit;

namespace Tests.ReviewTool
{
    public class ReviewToolCommandLineTests
    {
        [Fact]
        public void FullLineIsRead()
        {
            // Switch names and values are expected to match regardless of case, so
            // /SOURCE:document reads as Source.Document. Only the first colon splits a switch from
            // its value, so values keep colons and the file path keeps its space.
            var cmd = new ReviewToolCommandLine(new[] { "/job:7", "/SOURCE:document", "/file:C:\\in\\a b.tif", "/origin:ECM:42", "/targets:t.xml",
                "/basename:Letter", "/defaultfolders", "/autofinalise", "/thendelete", "/licencemessages" });

            Assert.Equal(7, cmd.JobId);
            Assert.Equal(Source.Document, cmd.Source);
            Assert.Equal("C:\\in\\a b.tif", cmd.SourceFilePath);
            Assert.Equal("ECM:42", cmd.Origin);
            Assert.Equal("t.xml", cmd.TargetsFilePath);
            Assert.Equal("Letter", cmd.BaseFileName);
            Assert.True(cmd.HasOrigin && cmd.HasTargetsFile && cmd.HasBaseFileName);
            Assert.True(cmd.UseDefaultFolders && cmd.AutoFinalise && cmd.ThenDelete && cmd.ShowLicenceMessages);
        }

        [Fact]
        public void ShortLineLeavesTheRestUnset()
        {
            var cmd = new ReviewToolCommandLine(new[] { "/job:3", "/source:ScanNotification" });

            // ScanNotification is expected to map to Source.Scanner.
            Assert.Equal(Source.Scanner, cmd.Source);
            Assert.False(cmd.HasOrigin || cmd.HasTargetsFile || cmd.HasBaseFileName);
            Assert.False(cmd.UseDefaultFolders || cmd.AutoFinalise || cmd.ThenDelete || cmd.ShowLicenceMessages);
            // Leaving out /source is allowed and gives Unknown rather than an error.
            Assert.Equal(Source.Unknown, new ReviewToolCommandLine(new[] { "/job:3" }).Source);
        }

        /// <summary>
        /// Refused lines are: empty, a non-numeric job, a switch without its slash, an unknown
        /// switch, a value-taking switch with no value, a flag given a value, a repeated switch, an
        /// unknown source, and /source:Document on its own.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("/job:x")]
        [InlineData("job:1")]
        [InlineData("/job:1 /colour:red")]
        [InlineData("/job:1 /origin")]
        [InlineData("/job:1 /thendelete:yes")]
        [InlineData("/job:1 /job:2")]
        [InlineData("/job:1 /source:Printer")]
        [InlineData("/job:1 /source:Document")]
        public void BadLineIsRefused(string line)
        {
            // Lines are split on spaces, so no value in these cases may contain one.
            Assert.Throws<CommandLineException>(() => new ReviewToolCommandLine(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)));
        }
    }
}
