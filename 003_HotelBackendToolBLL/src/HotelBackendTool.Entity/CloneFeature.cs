namespace HotelBackendTool.Entity
{
    /// <summary>Which parts of a clone tvconf generate puts into the OTA stream.</summary>
    public class CloneFeature
    {
        public bool Clone { get; set; }
        public bool Ticker { get; set; }
        public bool IPG { get; set; }
    }
}
