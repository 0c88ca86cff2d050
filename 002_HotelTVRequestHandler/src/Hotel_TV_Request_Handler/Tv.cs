namespace Hotel_TV_Request_Handler
{
    /// <summary>A TV of TvList; the first commit uses no member of it.</summary>
    internal class Tv
    {
    }

    /// <summary>A room of RoomList; the first commit uses no member of it.</summary>
    internal class Room
    {
    }
}
