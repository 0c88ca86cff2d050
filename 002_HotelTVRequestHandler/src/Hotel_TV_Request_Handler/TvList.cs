/*
 * String-keyed dictionary of Tv objects that adds no members of its own.
 */
namespace Hotel_TV_Request_Handler
{
    using System.Collections.Generic;

    internal class TvList : Dictionary<string, Tv>
    {
    }
}
