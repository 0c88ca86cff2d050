/*
 * Defines the contract each platform manager implements for running commands.
 */
namespace HotelBackendTool
{
    public enum OSType
    {
        ORSAY, Tizen,Tizen2018
    }

    public interface IFramework
    {
        int DoCommandOperation(string[] args, Parameters param);
        void WriteHelp(string args);
    }
}
