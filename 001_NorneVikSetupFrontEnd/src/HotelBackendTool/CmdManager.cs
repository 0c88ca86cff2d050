/*
 * Carries out one parsed command. DoCommandOperation matches the Operation and Component pair in
 * Parameters to one TVConfig call. When either value is None, it prints help if the raw arguments
 * contain a help token, and otherwise raises an argument error. A TVAppException's code is turned
 * into its description text and printed, with -1 returned. Any other exception is printed as the
 * unhandled error and rethrown as a TVAppException.
 */
using System;
using System.Linq;
using HotelBackendTool.BLL;
using HotelBackendTool.BLL.Exceptions;
using System.ComponentModel;

namespace HotelBackendTool
{
    public class CmdManager : IFramework
    {
        /// <summary>
        /// This function performs the requested operation on the given component
        /// </summary>
        /// <param name="args">
        /// input arguments
        /// </param>
        /// <param name="param">
        /// parsed parameters
        /// </param>
        /// <returns></returns>
        int IFramework.DoCommandOperation(string[] args, Parameters param)
        {
            // Zero means success. Only the IPG save branch takes its code from the callee, and a
            // pair with no matching branch below also returns 0 without doing anything.
            int returnvalue = 0;
            TVConfig tvConfg;
            try
            {
                if (param.Operation != EnumData.Operation.None && param.Component != EnumData.Components.None)
                {
                    if (param.Operation == EnumData.Operation.Load && param.Component == EnumData.Components.Tvconf) //Load TVConfiguration
                    {
                        tvConfg = new TVConfig();

                        // An empty string from CheckInputFolder returns -1 straight away, with no
                        // message printed. Otherwise the returned string replaces InputFilePath,
                        // which calls CheckInputFolder a second time.
                        if (tvConfg.CheckInputFolder(param.InputFilePath) == string.Empty)
                        {
                            return -1; // Invalid Input
                        }
                        else
                        {
                            param.InputFilePath = tvConfg.CheckInputFolder(param.InputFilePath);
                        }

                        tvConfg.GenerateXMLFromBin(param.InputFilePath, param.OutPutFilePath);
                    }
                    else if (param.Operation == EnumData.Operation.Save && param.Component == EnumData.Components.Tvconf) //Save TVConfiguration
                    {
                        tvConfg = new TVConfig();
                        tvConfg.GenerateBinFromXml(param.InputFilePath, param.OutPutFilePath);
                    }
                    else if (param.Operation == EnumData.Operation.Properties && param.Component == EnumData.Components.Tvconf) //Generate XML with Given properties
                    {
                        // The properties and firmware branches call static TVConfig members, so no
                        // instance is created for them.
                        TVConfig.GenerateTVProperties(param.Region, param.Series, param.Model, param.SwName, param.OutPutFilePath);
                    }
                    else if (param.Operation == EnumData.Operation.Generate && param.Component == EnumData.Components.Tvconf) //Generate TVClone
                    {
                        tvConfg = new TVConfig();
                        if (tvConfg.CheckInputFolder(param.InputFilePath) == string.Empty)
                        {
                            return -1; // Invalid Input
                        }
                        else
                        {
                            param.InputFilePath = tvConfg.CheckInputFolder(param.InputFilePath);
                        }

                        TVConfig.GenerateTVClone(param.InputFilePath, param.OutPutFilePath, param.GroupID, param.VersionID, param.ItemsIncluded);
                        
                    }
                    else if (param.Operation == EnumData.Operation.Properties && param.Component == EnumData.Components.Tvfirm) //Generate Properties for TVFirmware
                    {
                        TVConfig.PropertiesTVFirmWare(param.SwName, param.OutPutFilePath);
                    }
                    else if (param.Operation == EnumData.Operation.Generate && param.Component == EnumData.Components.Tvfirm) //Generate TVFirmware
                    {
                        TVConfig.GenerateTVFirmWare(param.InputFilePath, param.OutPutFilePath);
                    }
                    else if (param.Operation == EnumData.Operation.Save && param.Component == EnumData.Components.IPG) //SaveChannels
                    {
                        tvConfg = new TVConfig();
                        returnvalue = tvConfg.SaveIPG(param.Year, param.Model, param.InputFilePath, param.OutPutFilePath, param.IPGType);
                    }

                }
                else if (args.ToList().Contains(Constant.cHelp, StringComparer.CurrentCultureIgnoreCase) || args.ToList().Contains(Constant.cHelpQuestion, StringComparer.CurrentCultureIgnoreCase))
                {
                    string message = Help.DoHelpOperation(args);
                    ((IFramework)this).WriteHelp(message);
                }
                else
                {
                    // This is thrown inside the try, so the TVAppException catch below prints its
                    // message and the method returns -1 instead of propagating.
                    throw new TVAppException(ErrorCodes.ERR_ARGUMENT_ERROR);
                }
            }
            catch (TVAppException exp)
            {
                returnvalue = -1;
                string errorMessage = ErrorMessage.GetErrorMessage(exp.ErrorCode);
                Console.WriteLine(errorMessage);
            }
            catch (Exception)
            {
                returnvalue = -1;
                string errorMessage = ErrorMessage.GetErrorMessage(ErrorCodes.ERR_UNHANDLED_EXCEPTION);
                Console.WriteLine(errorMessage);
                // Unlike the argument error above, this exception leaves the method. Callers see a
                // TVAppException after the message has already been printed, and the -1 set above
                // is never returned.
                throw new TVAppException(errorMessage);
            }
            return returnvalue;
        }

        /// <summary>
        /// To write given string on commandline
        /// </summary>
        /// <param name="args">
        /// string arguments
        /// </param>
        void IFramework.WriteHelp(string args)
        {
            Console.WriteLine(args);
        }
    }
}
