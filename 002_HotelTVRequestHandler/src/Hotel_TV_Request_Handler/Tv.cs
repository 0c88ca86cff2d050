namespace Hotel_TV_Request_Handler
{
    /// <summary>A TV of TvList.</summary>
    internal class Tv
    {
    }

    /// <summary>A room of RoomList.</summary>
    internal class Room
    {
    }
}
