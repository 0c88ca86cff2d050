/*
 * String-keyed dictionary of Room objects that adds no members of its own.
 */
namespace Hotel_TV_Request_Handler
{
    using System.Collections.Generic;

    internal class RoomList : Dictionary<string, Room>
    {
    }
}
