/*
 * Mutable holder for the values parsed from the command line, returned by
 * FrameworkFactory.VerifyArgs and read by the platform managers. Its members are internal, so only
 * this assembly can set or read them.
 */
namespace HotelBackendTool
{
    public class Parameters
    {


        #region Properties

        internal string Region { get; set; }
        internal string Series { get; set; }
        internal string Model { get; set; }
        internal string SwName { get; set; }
        internal string Year { get; set; }
        internal string OutPutFilePath { get; set; }
        internal string InputFilePath { get; set; }
        internal string GroupID { get; set; }
        internal string VersionID { get; set; }
        internal string IPGProvider { get; set; }
        internal string IPGType { get; set; }
        internal string ItemsIncluded { get; set; }
        /// <summary>
        /// Operation and Component together select which branch a manager's DoCommandOperation
        /// runs.
        /// </summary>
        internal EnumData.Operation Operation { get; set; }
        internal EnumData.Components Component { get; set; }

        #endregion Properties


    }
}
