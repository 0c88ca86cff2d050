namespace HotelBackendTool
{
    internal class ConfigurationXMLData
    {
        /// <summary>
        /// Column indexes of the CommandArgs table (OperationDataManager.CreateCommandArgsData).
        /// </summary>
        internal enum CmdArgs
        {
            /// <summary>
            /// Option is the fifth column because OrderNO is added to the table before it.
            /// </summary>
            ParamOption = 4
        }
    }
}
