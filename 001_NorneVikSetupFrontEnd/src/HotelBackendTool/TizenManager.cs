/*
 * Runs a command for the Tizen platform by matching the parsed operation and component to one of
 * four TizenClone subclasses. It builds that subclass from the relevant Parameters fields and
 * returns its Execute result. The interface members are implemented explicitly, so they are
 * reachable only through an IFramework reference, which is how Program calls them.
 */
using HotelBackend.Tizen.BLL;

namespace HotelBackendTool
{
    public class TizenManager : IFramework
    {
        int IFramework.DoCommandOperation(string[] args, Parameters param)
        {
            int resvalue = 0;
            TizenClone tizenObj = null;
            if (param.Operation == EnumData.Operation.Load && param.Component == EnumData.Components.Tvconf)
            {
                tizenObj = new LoadTizenClone(param.InputFilePath, param.OutPutFilePath);
                resvalue = tizenObj.Execute();
            }
            else if (param.Operation == EnumData.Operation.Save && param.Component == EnumData.Components.Tvconf)
            {
                tizenObj = new SaveTizenClone(param.InputFilePath, param.OutPutFilePath);
                resvalue = tizenObj.Execute();
            }
            else if (param.Operation == EnumData.Operation.Properties && param.Component == EnumData.Components.Tvconf)
            {
                tizenObj = new SaveTizenProperties(param.Region, param.Model, param.SwName, param.OutPutFilePath);
                resvalue = tizenObj.Execute();
            }
            else if ((param.Operation == EnumData.Operation.Save && param.Component == EnumData.Components.IPG))
            {
                tizenObj = new  SaveTizenEPG(param.Year, param.Model, param.InputFilePath, param.OutPutFilePath,param.IPGType);
                resvalue = tizenObj.Execute();

            }
            

            // Any other pair, such as Generate with Tvconf, matches no branch and returns 0
            // without running anything.
            return resvalue;
        }
        void IFramework.WriteHelp(string args)
        {
        }
    }
}
