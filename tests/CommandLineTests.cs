/*
 * Checks argument handling and error reporting. Most cases run the tool through CommandLine.Run
 * and check its exit code and text. ArgumentManager.ParseArguments is called in-process so that
 * the Parameters it fills can be inspected directly.
 */
using System.IO;
using Xunit;

namespace HotelBackendTool.Tests
{
    public class CommandLineTests
    {
        [Fact]
        public void Help_PrintsTheHelpOfTheOperation()
        {
            string output;
            // "help" in place of options must print the operation's usage and still exit with 0.
            int result = CommandLine.Run(out output, "tvconf", "load", "help");

            Assert.Equal(0, result);
            Assert.Contains("Allows loading the TV Configuration of a specified TV model.", output);
            Assert.Contains("tvconf load -r <region> -y <year> -m <model> -i <folder> -o <xml file>", output);
            Assert.Contains("<region>       Region of TV.", output);
        }

        [Fact]
        public void UnknownComponent_PrintsItsErrorAndFails()
        {
            string output;
            // "tvconfig" is not a known component, so the tool must report error 705 and the
            // generic failure line.
            int result = CommandLine.Run(out output, "tvconfig", "load", "-i", "in", "-o", "out.xml");

            Assert.NotEqual(0, result);
            Assert.Contains("Error Number 705", output);
            Assert.Contains("1 : Execution Failed", output);
        }

        [Fact]
        public void MissingInputFile_PrintsTheUnhandledExceptionErrorAndFails()
        {
            string output;
            // The input XML path is in a new empty folder, so the file cannot exist. The tool must
            // map the resulting exception to error 703 rather than let mono print an unhandled
            // exception.
            int result = CommandLine.Run(out output, "tvconf", "save", "-i", Path.Combine(CommandLine.NewFolder(), "missing.xml"), "-o", CommandLine.NewFolder());

            Assert.NotEqual(0, result);
            Assert.Contains("Error Number 703", output);
            Assert.Contains("1 : Execution Failed", output);
            Assert.DoesNotContain("Unhandled Exception", output);
        }

        [Fact]
        public void ParseArguments_FillsParameters_AndGivesIpgTheChannelsType()
        {
            // No IPG type option is given, and ParseArguments must still set it to "channels" for
            // the IPG component.
            Parameters param = ArgumentManager.ParseArguments(new[] { "ipg", "save", "-m", "HG43NJ690UF", "-i", "ipg.xml", "-o", "out" });

            Assert.Equal(EnumData.Components.IPG, param.Component);
            Assert.Equal(EnumData.Operation.Save, param.Operation);
            Assert.Equal("HG43NJ690UF", param.Model);
            Assert.Equal("ipg.xml", param.InputFilePath);
            Assert.Equal("out", param.OutPutFilePath);
            Assert.Equal("channels", param.IPGType);
        }

        [Fact]
        public void TvfirmGenerate_CopiesTheFirmwareFileNamedInTheConfig()
        {
            string input = CommandLine.NewFolder(), output = CommandLine.NewFolder();
            // The input folder holds only upgrade.msd, and generate must reproduce it with the
            // same contents in the output folder.
            File.WriteAllText(Path.Combine(input, "upgrade.msd"), "firmware");

            string text;
            int result = CommandLine.Run(out text, "tvfirm", "generate", "-i", input, "-o", output);

            Assert.Equal(0, result);
            Assert.Equal("firmware", File.ReadAllText(Path.Combine(output, "upgrade.msd")));
        }
    }
}
