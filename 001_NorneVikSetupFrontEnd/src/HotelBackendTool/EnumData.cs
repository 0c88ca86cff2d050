using System.ComponentModel;

namespace HotelBackendTool
{
    internal class EnumData
    {
        /// <summary>
        /// All possible components that can be passed to argument -c
        /// </summary>
        internal enum Components
        {
            /// <summary>
            /// None is zero, so an unset Components value defaults to it; it carries no Description
            /// text.
            /// </summary>
            None = 0,
            [Description("tvconf")]
            Tvconf = 1,
            [Description("tvfirm")]
            Tvfirm = 2,
            [Description("ipg")]
            IPG = 3
        }

        /// <summary>
        /// All possible commands that can be executed with this tool
        /// </summary>
        internal enum Operation
        {
            /// <summary>
            /// As with Components, zero is the unset default and has no Description.
            /// </summary>
            None = 0,
            [Description("load")]
            Load = 1,
            [Description("save")]
            Save = 2,
            [Description("generate")]
            Generate = 3,
            [Description("properties")]
            Properties = 4
        }
    }
}
