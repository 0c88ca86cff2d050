/*
 * Builds the console help text. DoHelpOperation decides between the general usage page and a page
 * for one component and operation pair, and GetHelpString assembles that page in a StringBuilder.
 * Each page has a short description, a sample command line and then a two-column table. The left
 * column is a name padded to Constant.CPadValue, and the right column is a description passed
 * through GetWrapString. GetWrapString word-wraps each description to the console width and
 * indents continuation lines by the same pad, so they stay under the right column. Pairs with no
 * page of their own, including None with None, fall through to the general usage page.
 */
using System;
using System.Linq;
using System.Text;

namespace HotelBackendTool
{
    /// <summary>
    /// Holds no state, so each call rebuilds the text and reads the console width afresh.
    /// </summary>
    class Help
    {
        /// <summary>
        /// Do the help Command Operation.
        /// </summary>
        /// <param name="commandParameter"></param>
        /// <returns>Help in Console.</returns>
        internal static string DoHelpOperation(string[] commandParameter)
        {
            // Stays empty when a single argument is not a help word, so the caller gets an empty
            // string rather than an error.
            string result = string.Empty;
            try
            {
                // One argument is a bare help request. Two or more are read as component then
                // operation, and any further arguments are ignored. With zero arguments the else
                // branch reads index 0, which throws, and the catch below turns that into the
                // generic exception.
                if (commandParameter.Length == 1)
                {
                    // Compared after ToLower, so input in any case matches a lowercase help
                    // constant.
                    if (commandParameter[0].ToLower() == Constant.cHelp || commandParameter[0].ToLower() == Constant.cHelpQuestion)
                    {
                        // None with None matches no specific page, so GetHelpString returns the
                        // general usage page.
                        result = GetHelpString(EnumData.Components.None, EnumData.Operation.None);
                    }
                }
                else
                {
                    // The first token is resolved against Components descriptions and the second
                    // against Operation descriptions, both lowercased first.
                    EnumData.Components componenets = ErrorMessage.GetEnumValueFromDescription<EnumData.Components>(commandParameter[0].ToLower());
                    EnumData.Operation operation = ErrorMessage.GetEnumValueFromDescription<EnumData.Operation>(commandParameter[1].ToLower());
                    result = GetHelpString(componenets, operation);
                }

            }
            catch (Exception)
            {

                // Any failure, whether missing arguments, a null array or a failed enum lookup, is
                // replaced by this one message; the original exception's type and message are not
                // passed on.
                throw new Exception("Not a valid command.");
            }
            return result;
        }

        /// <summary>
        /// Internal method to build Help string.
        /// </summary>
        /// <param name="componenets"></param>
        /// <param name="operation"></param>
        /// <returns>Perfect Help string.</returns>
        private static string GetHelpString(EnumData.Components componenets, EnumData.Operation operation)
        {
            // One builder holds the whole page, which is returned as a single string with embedded
            // line breaks.
            StringBuilder str = new StringBuilder();
            // These four pairs share one template of description, usage line and argument table;
            // the inner branches only change the wording and which arguments appear.
            if ((operation == EnumData.Operation.Load && componenets == EnumData.Components.Tvconf) ||
                (operation == EnumData.Operation.Save && componenets == EnumData.Components.IPG) ||
                (operation == EnumData.Operation.Save && componenets == EnumData.Components.Tvconf) ||
                (operation == EnumData.Operation.Properties && componenets == EnumData.Components.Tvconf))
            {
                if (operation == EnumData.Operation.Load && componenets == EnumData.Components.Tvconf)
                {
                    str.AppendLine("Allows loading the TV Configuration of a specified TV model.");
                }
                else if (operation == EnumData.Operation.Save && componenets == EnumData.Components.IPG)
                {
                    str.AppendLine("Allows saving IPG (Interactive Program Guide) contained into a XML File into the TV Configuration, updating the channel map.");
                }
                else if (operation == EnumData.Operation.Save && componenets == EnumData.Components.Tvconf)
                {
                    str.AppendLine("Allows saving the TV Configuration of a specified TV model.");
                }
                else if (operation == EnumData.Operation.Properties && componenets == EnumData.Components.Tvconf)
                {
                    str.AppendLine("Allows retrieving the set of properties of a specified TV model.");
                }
                else
                {
                }
                // AppendLine ends this line, and the two empty AppendLine calls then leave two
                // blank lines before the usage line.
                str.AppendLine("The following combination of arguments in the command line must be used:");
                str.AppendLine();
                str.AppendLine();
                // The usage line starts with the component and operation words as they are typed
                // on the command line.
                if (operation == EnumData.Operation.Load && componenets == EnumData.Components.Tvconf)
                {
                    str.Append("tvconf");
                    str.Append(" ");
                    str.Append("load");

                }
                else if (operation == EnumData.Operation.Save && componenets == EnumData.Components.IPG)
                {
                    str.Append("ipg");
                    str.Append(" ");
                    str.Append("save");
                }
                else if (operation == EnumData.Operation.Save && componenets == EnumData.Components.Tvconf)
                {
                    str.Append("tvconf");
                    str.Append(" ");
                    str.Append("save");
                }
                else if (operation == EnumData.Operation.Properties && componenets == EnumData.Components.Tvconf)
                {
                    str.Append("tvconf");
                    str.Append(" ");
                    str.Append("properties");
                }
                else
                {
                }
                // -r <region> and -m <model> appear for all four pairs in this template.
                str.Append(" ");
                str.Append("-r");
                str.Append(" ");
                str.Append("<region>");
                str.Append(" ");
                // Properties takes a series (-s) where the other three pairs take a year (-y).
                if (operation == EnumData.Operation.Properties && componenets == EnumData.Components.Tvconf)
                {
                    str.Append("-s");
                    str.Append(" ");
                    str.Append("<series>");
                    str.Append(" ");
                }
                else
                {
                    str.Append("-y");
                    str.Append(" ");
                    str.Append("<year>");
                    str.Append(" ");
                }
                str.Append("-m");
                str.Append(" ");
                str.Append("<model>");
                str.Append(" ");
                // Properties has no -i. Load reads a folder and writes an XML file, while both
                // saves read an XML file and write to a folder, so -i and -o swap between them.
                if (operation == EnumData.Operation.Properties && componenets == EnumData.Components.Tvconf)
                {
                    str.Append("-n");
                    str.Append(" ");
                    str.Append("<sw name>");
                    str.Append(" ");
                    str.Append("-o");
                    str.Append(" ");
                    str.Append("<xml file>");
                }
                else if (operation == EnumData.Operation.Load && componenets == EnumData.Components.Tvconf)
                {
                    str.Append("-i");
                    str.Append(" ");
                    str.Append("<folder>");
                    str.Append(" ");
                    str.Append("-o");
                    str.Append(" ");
                    str.Append("<xml file>");
                }
                else if ((operation == EnumData.Operation.Save && componenets == EnumData.Components.IPG) ||
                          (operation == EnumData.Operation.Save && componenets == EnumData.Components.Tvconf))
                {
                    str.Append("-i");
                    str.Append(" ");
                    str.Append("<xml file>");
                    str.Append(" ");
                    str.Append("-o");
                    str.Append(" ");
                    str.Append("<folder>");
                }
                else { }
                // Starts the argument table. Each placeholder is padded to CPadValue so that the
                // wrapped descriptions line up as a second column.
                str.AppendLine();
                str.AppendLine();
                // '<region>' is 8 characters, so PadRight adds CPadValue minus 8 spaces. A name
                // longer than CPadValue is not cut and pushes its description further right.
                str.Append("<region>".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Region of TV."));
                str.AppendLine();
                // The second row follows the usage line: series for properties, year for the load
                // and save pairs.
                if (operation == EnumData.Operation.Properties && componenets == EnumData.Components.Tvconf)
                {

                    str.Append("<series>".PadRight(Constant.CPadValue));
                    str.Append(GetWrapString("Series of TV."));

                }
                else if ((operation == EnumData.Operation.Load && componenets == EnumData.Components.Tvconf) ||
                    (operation == EnumData.Operation.Save && componenets == EnumData.Components.IPG) ||
                    (operation == EnumData.Operation.Save && componenets == EnumData.Components.Tvconf))
                {
                    str.Append("<year>".PadRight(Constant.CPadValue));
                    str.Append(GetWrapString("Year."));
                }
                else
                { }
                str.AppendLine();
                str.Append("<model>".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Model Number of TV."));
                str.AppendLine();
                // Rows keep the order of the usage line: load lists folder then XML file, the
                // saves list XML file then folder, and properties lists sw name then XML file.
                if (operation == EnumData.Operation.Load && componenets == EnumData.Components.Tvconf)
                {
                    str.Append("<folder>".PadRight(Constant.CPadValue));
                    str.Append(GetWrapString("Folder path where the TV Configuration is loaded."));
                    str.AppendLine();
                    str.Append("<xml file>".PadRight(Constant.CPadValue));
                    str.Append(GetWrapString("XML file that contains all the TV Configuration information " +
                        " about the specified TV model."));
                }
                else if ((operation == EnumData.Operation.Save && componenets == EnumData.Components.IPG) ||
                          (operation == EnumData.Operation.Save && componenets == EnumData.Components.Tvconf))
                {
                    str.Append("<xml file>".PadRight(Constant.CPadValue));
                    str.Append(GetWrapString("XML file that contains all the TV Configuration information " +
                     " about the specified TV model."));
                    str.AppendLine();
                    str.Append("<folder>".PadRight(Constant.CPadValue));
                    str.Append(GetWrapString("Folder path where the TV Configuration is loaded."));
                }
                else if (operation == EnumData.Operation.Properties && componenets == EnumData.Components.Tvconf)
                {
                    str.Append("<sw name>".PadRight(Constant.CPadValue));
                    str.Append(GetWrapString("S/W Name of TV."));
                    str.AppendLine();
                    str.Append("<xml file>".PadRight(Constant.CPadValue));
                    str.Append(GetWrapString("XML file that contains all the TV Configuration information " +
                     " about the specified TV model."));
                }
                else
                { }

            }
            else if ((operation == EnumData.Operation.Generate && componenets == EnumData.Components.Tvconf))
            {
                // The generate pages have their own fixed layout with only -i and -o, and no
                // region, year or model.
                str.AppendLine("Allows generating a file containing the whole TV Configuration in order to be broadcasted over the air.");
                str.AppendLine("The following combination of arguments in the command line must be used:");
                str.AppendLine();
                str.AppendLine();
                str.Append("tvconf");
                str.Append(" ");
                str.Append("generate");
                str.Append(" ");
                str.Append("-i");
                str.Append(" ");
                str.Append("<folder>");
                str.Append(" ");
                str.Append("-o");
                str.Append(" ");
                str.Append("<output file>");
                str.AppendLine();
                str.AppendLine();
                str.Append("<folder>".PadRight(Constant.CPadValue));
                // Appended directly rather than through GetWrapString, so this description is not
                // wrapped to the console width.
                str.Append("Folder path where the TV Configuration is loaded.");
                str.AppendLine();
                str.Append("<output file>".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Binary file containing the TV Configuration ready to be broadcasted over the air, generated by the Tool."));
            }

            else if ((operation == EnumData.Operation.Generate && componenets == EnumData.Components.Tvfirm))
            {
                // The tvfirm page uses the same description and output-file text as the tvconf
                // generate page; only the command word and the input placeholder differ.
                str.AppendLine("Allows generating a file containing the whole TV Configuration in order to be broadcasted over the air.");
                str.AppendLine("The following combination of arguments in the command line must be used:");
                str.AppendLine();
                str.AppendLine();
                str.Append("tvfirm");
                str.Append(" ");
                str.Append("generate");
                str.Append(" ");
                str.Append("-i");
                str.Append(" ");
                str.Append("<input folder>");
                str.Append(" ");
                str.Append("-o");
                str.Append(" ");
                str.Append("<output file>");
                str.AppendLine();
                str.AppendLine();
                str.Append("<input folder>".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Binary file containing the TV Firmware ready to be broadcasted over the air, generated by the Tool."));
                str.AppendLine();
                str.Append("<output file>".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Binary file containing the TV Configuration ready to be broadcasted over the air, generated by the Tool."));
            }
            else
            {

                // General page, reached for every pair without a page of its own, including None
                // with None from a bare help word.
                str.AppendLine("For more information on a specific command, type Operation-name Component-name help.");
                str.AppendLine();
                // The synopsis line lists each option in brackets in one fixed order, with -y left
                // out here but described at the end of the table.
                str.Append("[");
                str.Append("name");
                str.Append("]");
                str.Append(" ");
                str.Append("[");
                str.Append("operation");
                str.Append("]");
                str.Append(" ");
                str.Append("[");
                str.Append("-i");
                str.Append(" ");
                str.Append("input");
                str.Append("]");
                str.Append(" ");
                str.Append("[");
                str.Append("-o");
                str.Append(" ");
                str.Append("output");
                str.Append("]");
                str.Append(" ");
                str.Append("[");
                str.Append("-r");
                str.Append(" ");
                str.Append("region");
                str.Append("]");
                str.Append(" ");
                str.Append("[");
                str.Append("-s");
                str.Append(" ");
                str.Append("series");
                str.Append("]");
                str.Append(" ");
                str.Append("[");
                str.Append("-m");
                str.Append(" ");
                str.Append("model");
                str.Append("]");
                str.Append(" ");
                str.Append("[");
                str.Append("-n");
                str.Append(" ");
                str.Append("sw name");
                str.Append("]");
                str.AppendLine();
                str.AppendLine();
                str.Append("name".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Identifies the component involved in the operation that is being performed."));
                str.AppendLine();
                // A row whose left column is empty uses string.Empty padded to CPadValue, so its
                // text continues under the description column.
                str.Append(string.Empty.PadRight(Constant.CPadValue));
                str.Append("The names that are interpreted are defined as follows:");
                str.AppendLine();
                str.AppendLine();
                str.Append("tvconf".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("TV Configuration (Cloning Data)."));
                str.AppendLine();
                str.Append("tvfirm".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("TV Firmware."));
                str.AppendLine();
                str.Append("ipg".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Interactive Program Guide Information (only for ATSC models)."));
                str.AppendLine();
                str.AppendLine();
                str.Append("operation".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Identifies the type of operation that is being performed."));
                str.AppendLine();
                str.Append(string.Empty.PadRight(Constant.CPadValue));
                str.Append(GetWrapString("The Operation that are interpreted are defined as follows:"));
                str.AppendLine();
                str.AppendLine();
                str.Append("load".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Loads the information from binary format into XML format."));
                str.AppendLine();
                str.Append("save".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Saves the information from XML format into binary format."));
                str.AppendLine();
                str.Append("generate".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Generates binary information from an input."));
                str.AppendLine();
                str.Append("properties".PadRight(Constant.CPadValue));
                str.Append(GetWrapString("Provides the properties in XML format."));
                str.AppendLine();
                str.AppendLine();
                str.Append("-i");
                str.Append(" ");
                // The option and its space take 3 characters, so the name is padded to CPadValue
                // minus 3 and the description still starts at column CPadValue. For example, if
                // CPadValue were 20, "input" would be padded to 17.
                str.Append("input".PadRight(Constant.CPadValue - ("-i".Length + " ".Length)));
                str.Append(GetWrapString("The input of the command. It may be a file path or a folder path depending on the name and operation to perform."));
                str.AppendLine();
                str.AppendLine();
                str.Append("-o");
                str.Append(" ");
                // The same padding rule applies to each option row from here down.
                str.Append("output".PadRight(Constant.CPadValue - ("-o".Length + " ".Length)));
                str.Append(GetWrapString("The output of the command. It may be a file path or a folder path depending on the name and operation to perform."));
                str.AppendLine();
                str.AppendLine();
                str.Append("-r");
                str.Append(" ");
                str.Append("region".PadRight(Constant.CPadValue - ("-r".Length + " ".Length)));
                str.Append(GetWrapString("TV region. This argument can be only used in conjunction with name tvconf and operation properties."));
                str.AppendLine();
                str.AppendLine();
                str.Append("-s");
                str.Append(" ");
                str.Append("series".PadRight(Constant.CPadValue - ("-s".Length + " ".Length)));
                str.Append(GetWrapString("TV series. This argument can be only used in conjunction with name tvconf and operation properties."));
                str.AppendLine();
                str.AppendLine();
                str.Append("-m");
                str.Append(" ");
                str.Append("model".PadRight(Constant.CPadValue - ("-m".Length + " ".Length)));
                str.Append(GetWrapString("TV model. This argument can be only used in conjunction with name tvconf and operation properties."));
                str.AppendLine();
                str.AppendLine();
                str.Append("-n");
                str.Append(" ");
                str.Append("sw name".PadRight(Constant.CPadValue - ("-n".Length + " ".Length)));
                str.Append(GetWrapString("TV S/W Name. This argument can be only used in conjunction with name tvconf and operation properties."));
                str.AppendLine();
                str.AppendLine();
                // The year row comes last with no blank line after it, so the page ends right
                // after its wrapped text.
                str.Append("-y");
                str.Append(" ");
                str.Append("year".PadRight(Constant.CPadValue - ("-y".Length + " ".Length)));
                str.Append(GetWrapString("Year."));
            }

            // No branch adds a line break after its last text, so the returned page has no
            // trailing newline.
            return str.ToString();
        }

        /// <summary>
        ///  Method to split word.
        /// </summary>
        /// <param name="longString"></param>
        /// <returns></returns>
        private static StringBuilder GetWrapString(string longString)
        {

            //Get each word.
            var words = longString.Split(new char[] { ' ' });

            //Get the length of the long string.
            var strlength = longString.Length;

            //Declare stirng builder to add the final characters.
            StringBuilder result = new StringBuilder();

            //Define the total lenght of the empty characters.
            int leftpadlength = Constant.CPadValue;

            //Get the total width of the console.
            int consoleWidth = Console.IsOutputRedirected ? 80 : Console.WindowWidth;
            //Declare string to initalize with the empty string.
            string finalstr = string.Empty;
            // Text returns unchanged unless pad plus full length exceeds the width. With output
            // redirected the width is 80, so with a pad of 25 up to 55 characters stay on one
            // line.
            if (leftpadlength + strlength > consoleWidth)
            {
                //Loop over each word in the words collection.
                foreach (var item in words)
                {
                    //Get the length of the current line with this word added.
                    var eachstrlength = (finalstr + item).Length;
                    // Measures the buffered line, which already ends in a space, plus the next
                    // word. If that would pass the right edge, the buffer is flushed before the
                    // word is added, so each word begins on a line where it fits.
                    if (eachstrlength + leftpadlength > consoleWidth)
                    {
                        // If the very first word is already too long, the empty buffer is flushed,
                        // so the text begins on a new indented line.
                        result.Append(finalstr);
                        result.AppendLine();
                        // Continuation lines start with CPadValue spaces to align under the
                        // description column. The first line needs none because the caller has
                        // already padded the name column.
                        result.Append(string.Empty.PadRight(leftpadlength));
                        finalstr = string.Empty;
                    }
                    // Every word keeps a trailing space, so wrapped output ends with one space
                    // after the last word.
                    finalstr += string.Format("{0} ", item);
                }
                if (finalstr.Length > 0)
                {
                    // Flushes the last partial line without a line break; the caller adds its own.
                    result.Append(finalstr);
                }
            }
            else
            {
                // Text that fits is appended as is, with no trailing space added.
                result.Append(longString);
            }

            // Returned as a StringBuilder, which the caller appends straight into the page.
            return result;
        }
    }
}
