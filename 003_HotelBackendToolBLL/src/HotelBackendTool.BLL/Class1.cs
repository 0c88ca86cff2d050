/*
 * Declares an empty public class, with no members or behaviour, in the business-logic namespace.
 */
namespace HotelBackendTool.BLL
{
    public class Class1
    {
    }
}
