/*
 * Turns a raw command line into a Parameters object. The first two tokens name a component and an
 * operation, and the rest are option/value pairs. ParseArguments first runs DoValidation, which
 * asks OperationData for the option rows that component and operation require. It compares those
 * rows with the option tokens that GetOptionLength counts. Only when validation succeeds does
 * ParseArguments copy each required option's following token into the matching Parameters property
 * and into that row's Value column. Any exception during parsing is rethrown as a TVAppException
 * carrying ERR_ARGUMENT_ERROR.
 */
using HotelBackendTool.BLL;
using System;
using System.Linq;
using System.Data;
using System.Globalization;
using System.ComponentModel;
using HotelBackendTool.BLL.Exceptions;

namespace HotelBackendTool
{
    internal static class ArgumentManager
    {
       /// <summary>
       /// This is the entry function for parsing arguments
       /// </summary>
       /// <param name="commandParameter">
       /// Command line for an utility
       /// </param>
       /// <returns></returns>
        internal static Parameters ParseArguments(string[] commandParameter)
        {
            string[] stringArray;
            Parameters param = new Parameters();
            // The result stays at success when there are two or fewer tokens, but the block below
            // also requires more than two tokens. So such a command line returns the Parameters
            // object with none of its fields set here.
            ErrorCodes _validationResult = ErrorCodes.ERR_SUCCESS;
            try
            {
                if (commandParameter != null && commandParameter.Length > 2)
                {
                    // SW-4175 - Change just for compatibility reasons (until Component names are
                    // changed in all the hotel models). If the user enters "ipg" as parameter,
                    // we must covert that in "channels".
                    if (commandParameter[0].ToLower(CultureInfo.InvariantCulture) == Constant.CIPG &&
                        commandParameter.Length <= 8)
                    {
                        // Array.Resize replaces only the local reference, so the caller's array
                        // keeps its size. The IPG type option and its value go into the last two
                        // of the ten slots. Example: eight tokens (component, operation, three
                        // option pairs) become ten with four pairs, and DoValidation can then
                        // match four required options.
                        Array.Resize(ref commandParameter, 10);
                        commandParameter[8] = Constant.cIPGTypeOption;
                        commandParameter[9] = "channels";
                    }
                    // SW-4175 - End
                    _validationResult = DoValidation(commandParameter);
                }
                if (commandParameter != null && commandParameter.Length > 2 && (_validationResult == ErrorCodes.ERR_SUCCESS))
                {
                    // Descriptions are matched exactly and the enum descriptions are lowercase,
                    // hence the invariant lowercasing. An unmatched token yields None.
                    param.Component = ErrorMessage.GetEnumValueFromDescription<EnumData.Components>(commandParameter[0].ToLower(CultureInfo.InvariantCulture));
                    param.Operation = ErrorMessage.GetEnumValueFromDescription<EnumData.Operation>(commandParameter[1].ToLower(CultureInfo.InvariantCulture));
                    // These are the same rows DoValidation checked, and their order decides the
                    // order in which options are read below.
                    DataRow[] commandArguments = OperationData.GetCommandArguments(param.Component, param.Operation);
                    if (commandArguments != null && commandArguments.Length != 0)
                    {
                        stringArray = new string[commandArguments.Length];
                        for (int i = 0; i < commandArguments.Length; i++)
                        {
                            stringArray[i] = commandArguments[i].ItemArray[(int)ConfigurationXMLData.CmdArgs.ParamOption].ToString();
                        }
                        for (int i = 0; i < stringArray.Length; i++)
                        {
                            stringArray[i] = commandArguments[i].ItemArray[(int)ConfigurationXMLData.CmdArgs.ParamOption].ToString();
                            // IndexOf finds only the first occurrence of the option token, and the
                            // value is the token right after it. This check stops an option given
                            // as the final token from indexing past the end of the array.
                            if (commandParameter.ToList().IndexOf(stringArray[i]) + 1 < commandParameter.Length)
                            {
                                if (stringArray[i] == Constant.cInputOption)  //input
                                {
                                    param.InputFilePath = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }
                                else if (stringArray[i] == Constant.cOutputOption)  //Output
                                {
                                    param.OutPutFilePath = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }
                                else if (stringArray[i] == Constant.cRegionOption)  //Region
                                {
                                    param.Region = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                    // The region value is normalised with invariant uppercasing,
                                    // so "abc" is stored as "ABC".
                                    param.Region = param.Region.ToUpper(CultureInfo.InvariantCulture);
                                }
                                else if (stringArray[i] == Constant.cSeriesOption)  //Series
                                {
                                    param.Series = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }
                                else if (stringArray[i] == Constant.cModelOption) //Model
                                {
                                    param.Model = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }
                                else if (stringArray[i] == Constant.cSwNameOption) //cSwNameOption
                                {
                                    param.SwName = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }
                                else if (stringArray[i] == Constant.cYearOption) //Year
                                {
                                    param.Year = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }
                                else if (stringArray[i] == Constant.cGroupIDOption) //Group
                                {
                                    param.GroupID = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }
                                else if (stringArray[i] == Constant.cVersionIDOption) //Version
                                {
                                    param.VersionID = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }
                                else if (stringArray[i] == Constant.cIPGProviderOption) //Provider
                                {
                                    param.IPGProvider = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }
                                else if (stringArray[i] == Constant.cIPGTypeOption) //IPG Type
                                {
                                    param.IPGType = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }
                                else if(stringArray[i] == Constant.cItemIncludedOption) //Item included in the broadcast
                                {
                                    param.ItemsIncluded = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                                }

                                // Every required row gets its value here, including options with
                                // no property branch above. The value is therefore kept on the
                                // rows returned by OperationData as well as on param.
                                commandArguments[i]["Value"] = commandParameter[commandParameter.ToList().IndexOf(stringArray[i]) + 1];
                            }
                        }
                    }
                }
                
            }
            catch (Exception)//We have not defined the exception name
            {
                // Any failure inside parsing reaches the caller as this single argument error
                // code, and the original exception is not kept.
                throw new TVAppException(ErrorCodes.ERR_ARGUMENT_ERROR);
            }
            // When validation fails, this is the object as freshly constructed.
            return param;
        }

        /// <summary>
        /// This function should do all validations required for input parameters
        /// </summary>
        /// <param name="commandParameter"></param>
        private static ErrorCodes DoValidation(string[] commandParameter)
        {
            if (commandParameter != null && commandParameter.Length > 2)
            {
                EnumData.Components component = ErrorMessage.GetEnumValueFromDescription<EnumData.Components>(commandParameter[0].ToLower(CultureInfo.InvariantCulture));
                EnumData.Operation operation = ErrorMessage.GetEnumValueFromDescription<EnumData.Operation>(commandParameter[1].ToLower(CultureInfo.InvariantCulture));
                // Check all command is matching with given command
                // Returns if not matching
                if (component == EnumData.Components.None && operation == EnumData.Operation.None)
                {
                    // The command is rejected here only when both tokens fail to match. If just
                    // one is None, the decision falls to the row lookup and the count checks
                    // below.
                    return ErrorCodes.ERR_INVALID_ARGUMENT_LENGTH;
                }
                DataRow[] commandArguments = OperationData.GetCommandArguments(component, operation);
                if (commandArguments != null)
                {
                    // Three conditions must hold. The number of option tokens present must equal
                    // the number of required rows. Every required option must appear somewhere in
                    // the array. The array must hold exactly two tokens per option plus the
                    // component and operation.
                    int validationCount = commandArguments.Length;
                    int optionLength = GetOptionLength(commandParameter);
                    if (validationCount == optionLength && commandArguments.All(row => commandParameter.Contains(row.ItemArray[(int)ConfigurationXMLData.CmdArgs.ParamOption].ToString())))
                    {
                        // Example: three required options need 3 * 2 = 6 tokens after the first
                        // two, so an eight-token array passes and a nine-token one fails.
                        if ((validationCount * 2) == (commandParameter.Length - 2))
                        {
                            return ErrorCodes.ERR_SUCCESS;
                        }
                        else
                        {
                            return ErrorCodes.ERR_INVALID_ARGUMENT_LENGTH;
                        }
                    }
                    else
                    {
                        return ErrorCodes.ERR_INVALID_ARGUMENT_LENGTH;
                    }
                }
            }
            // This is reached for two or fewer tokens, or when OperationData returns null for the
            // pair.
            return ErrorCodes.ERR_INVALID_ARGUMENT_LENGTH;
        }

        /// <summary>
        /// This function will return number of option provided in command line
        /// </summary>
        /// <param name="commandParameter">
        /// Command line for an utility
        /// </param>
        private static int GetOptionLength(string[] commandParameter)
        {
            int optionLength = 0;
            // A null or empty array counts as zero options.
            if (commandParameter != null && commandParameter.Length != 0)
            {
                // Every token equal to one of the twelve known option strings is counted, so a
                // repeated option or a value spelled like an option counts again. The comparison
                // is exact, so a token differing only in case is not counted.
                for (int i = 0; i < commandParameter.Length; i++)
                {
                    if (commandParameter[i] == Constant.cInputOption || commandParameter[i] == Constant.cOutputOption ||
                        commandParameter[i] == Constant.cRegionOption || commandParameter[i] == Constant.cModelOption ||
                        commandParameter[i] == Constant.cSwNameOption || commandParameter[i] == Constant.cSeriesOption ||
                        commandParameter[i] == Constant.cYearOption || commandParameter[i] == Constant.cGroupIDOption ||
                        commandParameter[i] == Constant.cVersionIDOption || commandParameter[i] == Constant.cIPGProviderOption ||
                        commandParameter[i] == Constant.cItemIncludedOption || commandParameter[i] == Constant.cIPGTypeOption)
                    {
                        optionLength++;
                    }
                }
            }
            return optionLength;
        }
    }
}
