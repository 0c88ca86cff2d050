/*
 * Turns a Tizen clone folder into one XML file and back, and writes small XML files for one TV
 * model. Each operation takes its paths in the constructor and runs in Execute, which returns 0
 * when it finishes and throws TVAppException when it cannot. Load, Properties and EPG look the
 * model up in ModelInfoTizen.xml through GetModelInfo, and GetInformation turns the item found
 * into Model and Year elements. Load stores every file as a File element with a relative Name and
 * base64 content, and Save writes those elements back under another folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using HotelBackendTool;
using HotelBackendTool.BLL;
using HotelBackendTool.BLL.Exceptions;

namespace HotelBackend.Tizen.BLL
{
    /// <summary>
    /// An operation on a Tizen clone. A Tizen clone (ServiceDatabase.zip, FactoryClone.dat, ProductCloneInfo.txt ...)
    /// is kept as its files are: its XML holds the model and each file's bytes.
    /// </summary>
    public abstract class TizenClone
    {
        public abstract int Execute();

        /// <summary>The item of TizenConfiguration/ModelInfoTizen.xml that lists the model, or null.</summary>
        protected static XElement GetModelInfo(Func<string, bool> isModel)
        {
            XDocument modelInfo = XDocument.Load(FrameworkFactory.ApplicationAssemblyPath + FrameworkFactory.TizenConfigurationFolder + FrameworkFactory.TizenModelInfoFile);
            // Only items that have a TVModelName attribute are passed to isModel, and the first
            // one it accepts, in document order, is returned.
            return modelInfo.Descendants("item").FirstOrDefault(x => x.Attribute("TVModelName") != null && isModel(x.Attribute("TVModelName").Value));
        }

        protected static XElement GetInformation(XElement modelInfo)
        {
            // A null here means no item matched; throwing ER_TV_MODEL stops the calling operation
            // before it writes its output.
            if (modelInfo == null)
            {
                throw new TVAppException(ErrorCodes.ER_TV_MODEL);
            }
            // A missing Year or TVModelName attribute casts to a null string, which gives an empty
            // element rather than an error.
            return new XElement("Information",
                new XElement("Model", (string)modelInfo.Attribute("TVModelName")),
                new XElement("Year", (string)modelInfo.Attribute("Year")));
        }
    }

    /// <summary>tvconf load: the clone folder into XML.</summary>
    public class LoadTizenClone : TizenClone
    {
        private readonly string inputPath;
        private readonly string outputPath;

        public LoadTizenClone(string inputPath, string outputPath)
        {
            this.inputPath = inputPath;
            this.outputPath = outputPath;
        }

        public override int Execute()
        {
            string[] files = Directory.GetFiles(inputPath, "*", SearchOption.AllDirectories);
            // The model is matched by substring: an item is chosen when its TVModelName occurs
            // anywhere in ProductCloneInfo.txt, found at any depth of the folder; without that
            // file the text searched is empty.
            string productCloneInfo = files.Where(f => Path.GetFileName(f) == "ProductCloneInfo.txt").Select(File.ReadAllText).FirstOrDefault() ?? string.Empty;
            XElement clone = new XElement("TizenClone", GetInformation(GetModelInfo(productCloneInfo.Contains)));
            // The extra separator makes Substring drop the folder and its separator: for C:\clone\
            // the root is "C:\clone/", 9 characters, so C:\clone\sub\a.dat is stored as sub\a.dat.
            string root = Path.GetFullPath(inputPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + "/";
            // Ordinal ordering gives the same File order on every run, whatever the culture.
            foreach (string file in files.OrderBy(f => f, StringComparer.Ordinal))
            {
                // Each file is read whole into memory and kept as base64 text.
                clone.Add(new XElement("File", new XAttribute("Name", Path.GetFullPath(file).Substring(root.Length)), Convert.ToBase64String(File.ReadAllBytes(file))));
            }
            clone.Save(outputPath);
            return 0;
        }
    }

    /// <summary>tvconf save: the clone's files, byte for byte, from the XML that load wrote.</summary>
    public class SaveTizenClone : TizenClone
    {
        private readonly string inputPath;
        private readonly string outputPath;

        public SaveTizenClone(string inputPath, string outputPath)
        {
            this.inputPath = inputPath;
            this.outputPath = outputPath;
        }

        public override int Execute()
        {
            List<XElement> files = XElement.Load(inputPath).Elements("File").ToList();
            // Only direct File children of the root count; a document with none is rejected with
            // ER_XML_PARSER before anything is written.
            if (files.Count == 0)
            {
                throw new TVAppException(ErrorCodes.ER_XML_PARSER);
            }
            foreach (XElement file in files)
            {
                // Name is the relative path that Load stored, so the tree is rebuilt under
                // outputPath; CreateDirectory makes any missing parent folders and does nothing
                // when they exist.
                string path = Path.Combine(outputPath, (string)file.Attribute("Name"));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // WriteAllBytes overwrites a file of the same name.
                File.WriteAllBytes(path, Convert.FromBase64String(file.Value));
            }
            return 0;
        }
    }

    /// <summary>tvconf properties: the model's region, model, S/W name and year.</summary>
    public class SaveTizenProperties : TizenClone
    {
        private readonly string region;
        private readonly string model;
        private readonly string swName;
        private readonly string outputPath;

        public SaveTizenProperties(string region, string model, string swName, string outputPath)
        {
            this.region = region;
            this.model = model;
            this.swName = swName;
            this.outputPath = outputPath;
        }

        public override int Execute()
        {
            // model.Equals is an exact, case-sensitive match, unlike the substring match that
            // LoadTizenClone uses.
            XElement information = GetInformation(GetModelInfo(model.Equals));
            // The output order is Region, Model, SWName, Year, with Model and Year taken from the
            // model list rather than from the arguments.
            new XElement("Properties",
                new XElement("Region", region),
                information.Element("Model"),
                new XElement("SWName", swName),
                information.Element("Year")).Save(outputPath);
            return 0;
        }
    }

    /// <summary>
    /// ipg save: the IPG XML that ipg save takes, read as TVConfig.SaveIPG reads it, put into the Tizen clone
    /// in the output folder as EPG.xml.
    /// </summary>
    public class SaveTizenEPG : TizenClone
    {
        private readonly string model;
        private readonly string inputPath;
        private readonly string outputPath;

        public SaveTizenEPG(string year, string model, string inputPath, string outputPath, string ipgType)
        {
            this.model = model;
            this.inputPath = inputPath;
            this.outputPath = outputPath;
        }

        public override int Execute()
        {
            // The result is not kept; the call makes an unknown model stop with ER_TV_MODEL before
            // any file is read or copied.
            GetInformation(GetModelInfo(model.Equals));
            using (DataSet ipg = new DataSet())
            {
                // ReadXml infers tables from element names, so an input with no channel elements
                // has no channel table and is rejected before the output folder is created.
                ipg.ReadXml(inputPath);
                if (ipg.Tables["channel"] == null)
                {
                    throw new TVAppException(ErrorCodes.ER_XML_PARSER);
                }
            }
            Directory.CreateDirectory(outputPath);
            // The input is copied as it is, overwriting any EPG.xml already in the folder.
            File.Copy(inputPath, Path.Combine(outputPath, "EPG.xml"), true);
            return 0;
        }
    }
}
