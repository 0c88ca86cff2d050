/*
 * Declares a utility class whose only member is an empty public constructor.
 */
namespace HotelBackendTool.BLL.Utils
{
    public class ChannelUtil
    {
        public ChannelUtil()
        {
        }
    }
}
