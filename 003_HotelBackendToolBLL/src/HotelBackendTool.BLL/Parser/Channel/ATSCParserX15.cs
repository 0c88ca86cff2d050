namespace HotelBackendTool.BLL.Parser.Channel
{
    /// <summary>The ATSC parser of the X15 models, whose EPG EPGFormatter's ...X15 methods write.</summary>
    internal class ATSCParserX15 : ATSCParser
    {
    }
}
