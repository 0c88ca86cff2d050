/*
 * Plain data holders: a container with two lists, one of model records and one of region records,
 * each record with a settable selection flag.
 */
namespace HotelBackendTool.Entity.TVMasterInfo
{
    using System.Collections.Generic;

    /// <summary>The models and regions that Configuration/ModelInfo.xml lists.</summary>
    public class TVMasterInfo
    {
        /// <summary>
        /// Both lists start empty rather than null, so callers can add items without creating them
        /// first.
        /// </summary>
        public List<ModelInfo> ModelList = new List<ModelInfo>();
        public List<RegionInfo> RegionList = new List<RegionInfo>();
    }

    public class ModelInfo
    {
        public string ModelName { get; set; }
        public string FileName { get; set; }
        public string Series { get; set; }
        public string TVModelName { get; set; }
        public string Region { get; set; }
        public string Year { get; set; }
        public string LCD { get; set; }
        public bool IsSelected { get; set; }
    }

    public class RegionInfo
    {
        public string Region { get; set; }
        public bool IsSelected { get; set; }
    }
}
