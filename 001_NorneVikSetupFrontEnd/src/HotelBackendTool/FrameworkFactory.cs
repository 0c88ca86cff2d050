/*
 * Checks the parsed command-line arguments and picks which IFramework implementation runs the
 * command. VerifyArgs parses the stored arguments. It rejects a Load whose input folder is missing
 * or has more than one subfolder, and it rejects a command that has no operation and is not a help
 * request. ClassObject then calls GetOSType, which sorts the target into ORSAY, Tizen or
 * Tizen2018. For a Load it decides from the files found under the input folder; otherwise it looks
 * up a model name in ModelInfoTizen.xml, in the TizenConfiguration folder beside the executable.
 * ClassObject maps the result to CmdManager, TizenManager or TizenManager2018.
 */
using System;
using System.Linq;
using System.Text;
using HotelBackendTool.BLL.Exceptions;
using System.Reflection;
using System.Xml.Linq;
using System.IO;

namespace HotelBackendTool
{
    public class FrameworkFactory
    {
        public const string ConfigurationFolder = @"/Configuration/";
        public const string TizenConfigurationFolder = @"/TizenConfiguration/";
        private string[] commandArgs;
        public const string ModelInfoFile = "ModelInfo.xml";
        public const string TizenModelInfoFile = "ModelInfoTizen.xml";
        /// <summary>
        /// Full path of the executing assembly's first module, read once when the class is first
        /// used; ApplicationAssemblyPath reduces it to its directory.
        /// </summary>
        private static string applicationAssemblyPath = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
        public static string ApplicationAssemblyPath
        {
            get
            {
                // Only the directory part is returned. Callers append TizenConfigurationFolder and
                // TizenModelInfoFile, which carry their own slashes, giving
                // <dir>/TizenConfiguration/ModelInfoTizen.xml.
                return Path.GetDirectoryName(applicationAssemblyPath);
            }

        }
        public FrameworkFactory(string[] args)
        {
            // Kept raw because VerifyArgs both parses them and searches them again for the help
            // flags.
            commandArgs = args;
        }

        public Parameters VerifyArgs()
        {
            // ArgumentManager turns the raw arguments into an operation, a component and options;
            // Operation.None means no operation was recognised.
            Parameters param = ArgumentManager.ParseArguments(commandArgs);
            if (param.Operation != EnumData.Operation.None)
            {
                if (param.Operation == EnumData.Operation.Load)
                {
                    // Only Load has its input path checked up front; the other operations reach
                    // the caller unchecked here.
                    if (!ValidateInputFolder(param.InputFilePath))
                        throw new TVAppException(BLL.ErrorCodes.INVALID_INPUT_PATH);
                }
            }
            else if (!commandArgs.Contains(Constant.cHelp, StringComparer.CurrentCultureIgnoreCase) && !commandArgs.Contains(Constant.cHelpQuestion))
            {
                // Reached when no operation was recognised and the arguments hold neither the help
                // word (compared in any case) nor the question-mark help flag (exact match).
                throw new TVAppException(BLL.ErrorCodes.INVALID_OPERATION_PARAMETER);
            }
            // Returned both for a real operation and for a help request; in the help case
            // Operation is still None.
            return param;
        }

        public IFramework ClassObject(string inputPath, Parameters param)
        {
            IFramework framework = null;
            // The OS type alone decides the handler. inputPath is a folder for Load and an XML
            // file for a Tvconf save.
            OSType eType = GetOSType(inputPath, param);
            switch (eType)
            {
                case OSType.ORSAY:
                    framework = new CmdManager();
                    break;

                case OSType.Tizen:
                    framework = new TizenManager();
                    break;

                case OSType.Tizen2018:
                    framework = new TizenManager2018();
                    break;

                default:
                    // Any OSType value not listed above gets the same handler as ORSAY.
                    framework = new CmdManager();
                    break;
            }
            return framework;
        }
        private bool ValidateInputFolder(string inputPath)
        {
            bool isValidFolder = true;
            try
            {
                if (Directory.Exists(inputPath))
                {
                    string[] dirs = Directory.GetDirectories(inputPath);
                    // Only immediate subfolders are counted: zero or one is accepted, two or more
                    // rejected, and files in the folder don't matter. For example, a folder
                    // holding one clone subfolder passes, and one holding two fails.
                    int count = dirs.Count();
                    if (count > 1)
                    {
                        isValidFolder = false;
                    }
                    else
                    {
                        isValidFolder = true;
                    }
                }
                else
                    isValidFolder = false;

            }
            catch (Exception)
            {
                // Any error while checking or listing the folder counts as an invalid folder
                // rather than being rethrown.
                isValidFolder = false;
            }
            return isValidFolder;
        }
        private OSType GetOSType(string inputPath, Parameters param)
        {
            // ORSAY stays the result for operations not matched below, such as Generate. It is
            // also the result for Save and Properties when the model is not listed in
            // ModelInfoTizen.xml.
            OSType osType = OSType.ORSAY;
            if (param.Operation == EnumData.Operation.Load)
            {
                // Lists every file under the input folder recursively. The tests below are
                // substring tests on full paths. If ServiceDatabase.zip or FactoryClone.dat
                // appears anywhere, the type is Tizen, or Tizen2018 when IsTizenCloneYear2018
                // finds its marker; otherwise it is ORSAY.
                string[] fileNames = Directory.GetFiles(inputPath, "*", SearchOption.AllDirectories);
                //To track TizenClone
                if (fileNames.Any(d => d.Contains("ServiceDatabase.zip") || d.Contains("FactoryClone.dat")) && !IsTizenCloneYear2018(inputPath, param))
                    osType = OSType.Tizen;
                else if (fileNames.Any(d => d.Contains("ServiceDatabase.zip") || d.Contains("FactoryClone.dat")) && IsTizenCloneYear2018(inputPath, param))
                    osType = OSType.Tizen2018;
                else
                    osType = OSType.ORSAY;
            }
            else if (param.Operation == EnumData.Operation.Save && param.Component == EnumData.Components.Tvconf)
            {
                // For a Tvconf save the input is an XML file. The model name is the text of the
                // first Information/Model element under its root, or null if there is none.
                XElement xmlModelInfo = XElement.Load(inputPath);
                var infoModelName = xmlModelInfo.Elements("Information").Elements("Model").Select(d => d.Value).FirstOrDefault();

                // The lookup table must exist beside the executable; XDocument.Load throws if the
                // file is missing.
                string strModelInfoFileFullPath = ApplicationAssemblyPath + TizenConfigurationFolder + TizenModelInfoFile;
                XDocument xMLDoc = XDocument.Load(strModelInfoFileFullPath);
                var hasAttribute = xMLDoc.Descendants("item")
                             .Where(x => x.Attribute("TVModelName") != null && x.Attribute("TVModelName").Value == infoModelName);
                // Only the first item whose TVModelName equals the model is used; with no match
                // the type stays ORSAY.
                var objItem = hasAttribute.FirstOrDefault();
                if (objItem != null)
                {
                    var attribYear = objItem.Attribute("Year");
                    // The repeated Any() test holds whenever objItem was found, so the Year
                    // attribute decides: "2018" or "2020" gives Tizen2018, and any other or
                    // missing Year gives Tizen.
                    if (xMLDoc.Descendants("item").Any(x => x.Attribute("TVModelName") != null && x.Attribute("TVModelName").Value == infoModelName)
                    && attribYear != null && (attribYear.Value == "2018" || attribYear.Value == "2020"))
                    {
                        osType = OSType.Tizen2018;
                    }
                    else if (xMLDoc.Descendants("item").Any(x => x.Attribute("TVModelName") != null && x.Attribute("TVModelName").Value == infoModelName))
                        osType = OSType.Tizen;
                    else
                        osType = OSType.ORSAY;
                }
            }
            else if (param.Operation == EnumData.Operation.Save && param.Component == EnumData.Components.IPG)
            {
                // Same lookup and year rule as the Tvconf save, but the model comes from the -m
                // argument instead of the input file.
                string strModelInfoFileFullPath = ApplicationAssemblyPath + TizenConfigurationFolder + TizenModelInfoFile;
                XDocument xMLDoc = XDocument.Load(strModelInfoFileFullPath);
                var hasAttribute = xMLDoc.Descendants("item")
                             .Where(x => x.Attribute("TVModelName") != null && x.Attribute("TVModelName").Value == param.Model);
                var objItem = hasAttribute.FirstOrDefault();
                if (objItem != null)
                {
                    var attribYear = objItem.Attribute("Year");
                    if (xMLDoc.Descendants("item").Any(x => x.Attribute("TVModelName") != null && x.Attribute("TVModelName").Value == param.Model)
                    && attribYear != null && (attribYear.Value == "2018" || attribYear.Value == "2020"))
                    {
                        osType = OSType.Tizen2018;
                    }
                    else if (xMLDoc.Descendants("item").Any(x => x.Attribute("TVModelName") != null && x.Attribute("TVModelName").Value == param.Model))
                        osType = OSType.Tizen;
                    else
                        osType = OSType.ORSAY;
                }

            }
            else if (param.Operation == EnumData.Operation.Properties)
            {
                // Properties also takes the model from the command line and then applies the same
                // lookup and year rule.
                var infoModelName = param.Model;

                string strModelInfoFileFullPath = ApplicationAssemblyPath + TizenConfigurationFolder + TizenModelInfoFile;
                XDocument xMLDoc = XDocument.Load(strModelInfoFileFullPath);
                var hasAttribute = xMLDoc.Descendants("item")
                             .Where(x => x.Attribute("TVModelName") != null && x.Attribute("TVModelName").Value == infoModelName);
                var objItem = hasAttribute.FirstOrDefault();
                if (objItem != null)
                {
                    var attribYear = objItem.Attribute("Year");
                    if (xMLDoc.Descendants("item").Any(x => x.Attribute("TVModelName") != null && x.Attribute("TVModelName").Value == infoModelName)
                    && attribYear != null && (attribYear.Value == "2018" || attribYear.Value == "2020"))
                    {
                        osType = OSType.Tizen2018;
                    }
                    else if (xMLDoc.Descendants("item").Any(x => x.Attribute("TVModelName") != null && x.Attribute("TVModelName").Value == infoModelName))
                        osType = OSType.Tizen;
                    else
                        osType = OSType.ORSAY;
                }
            }
            else { }

            return osType;
        }

        private bool IsTizenCloneYear2018(string inputPath, Parameters param)
        {
            bool isTizenCloneYear2018 = false;
            // Lists the tree again, separately from GetOSType's own listing. The first path
            // containing ProductCloneInfo.txt is the one read.
            string[] fileNames = Directory.GetFiles(inputPath, "*", SearchOption.AllDirectories);
            if (fileNames.Any(d => d.Contains("ProductCloneInfo.txt")))
            {
                string filePath = fileNames.Where(d => d.Contains("ProductCloneInfo.txt")).FirstOrDefault();
                // The file stream is closed when the StreamReader wrapping it is disposed at the
                // end of the using block.
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                using (var reader = new StreamReader(fs, Encoding.UTF8))
                {
                    var data = reader.ReadToEnd();
                    // Plain substring search of the whole file read as UTF-8 text; the marker
                    // appearing anywhere makes the clone Tizen2018.
                    if (data.Contains("T-KTM2"))
                        isTizenCloneYear2018 = true;
                }
            }
            return isTizenCloneYear2018;
        }
    }
}
