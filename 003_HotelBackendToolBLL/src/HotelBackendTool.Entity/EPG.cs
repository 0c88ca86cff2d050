/*
 * Holds IPG programme data, the channel id and name used for genre lists, and the sizes of the
 * text fields in EPG.dat.
 */
namespace HotelBackendTool.Entity.EPG
{
    /// <summary>One programme of the IPG.</summary>
    public struct Program_data
    {
        public int ChannelId_Show;
        public int GenreId_Show;
        public int Duration;
        public ulong istartTime;
        public string Synopsis;
        public string rating;
        public string Show_Title;
    }

    public class ChannelInfoForGenre
    {
        /// <summary>
        /// Static: one count shared by every ChannelInfoForGenre, not one per channel.
        /// </summary>
        public static int TotalRoomtypes;
        public int id;
        public string name;
    }

    /// <summary>Sizes of the text fields of EPG.dat.</summary>
    public enum EEPGDataLen
    {
        MAX_GENRE_NAME = 32,
        MAX_SYNOPSIS = 256,
        MAX_RATING = 8,
        MAX_TITLE = 64,
    }
}
