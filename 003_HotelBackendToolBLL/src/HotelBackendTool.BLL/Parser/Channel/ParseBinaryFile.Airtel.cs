using HotelBackendTool.Entity.Channel;

namespace HotelBackendTool.BLL.Parser.Channel
{
    internal partial class ParseBinaryFile
    {
        /// <summary>
        /// Transponder of an Airtel DTH channel. Its frequency comes from the XML in MHz (AddChannel multiplies
        /// it by 1000), so the transponder is matched, like Taltanex's, on the frequency in MHz.
        /// </summary>
        protected static TTTransponderInfo GetTransponderInfoAirtel(TTTransponderInfo tValue)
        {
            return GetTransponderInfoTaltanex(tValue);
        }

        /// <summary>PTC (transponder id) of an Airtel DTH channel; a new transponder is added to the user transponders.</summary>
        public int GetPtc_TransponderAirtel(TTDigitalMemoryItemSat itemNodeUI)
        {
            // Airtel has no rule of its own here, so any change to the Taltanex PTC or transponder
            // lookup changes Airtel channels too.
            return GetPtc_TransponderTaltanex(itemNodeUI);
        }
    }
}
