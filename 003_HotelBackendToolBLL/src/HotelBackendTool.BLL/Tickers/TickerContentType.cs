/*
 * Tells whether a piece of ticker content is text or an image.
 */
namespace HotelBackendTool.BLL.Tickers
{
    public enum TickerContentType { Text, Image };

}
