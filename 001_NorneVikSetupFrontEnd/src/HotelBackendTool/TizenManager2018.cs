/*
 * Follows the same dispatch as the Tizen manager but uses the 2018 classes. Load, Save and
 * Properties on Tvconf and Save on IPG each construct a TizenClone2018 subclass from Parameters
 * and return its Execute result.
 */
using HotelBackend.Tizen2018.BLL;

namespace HotelBackendTool
{
    public class TizenManager2018 : IFramework
    {
        int IFramework.DoCommandOperation(string[] args, Parameters param)
        {
            int resvalue = 0;
            TizenClone2018 tizenObj = null;
            if (param.Operation == EnumData.Operation.Load && param.Component == EnumData.Components.Tvconf)
            {
                tizenObj = new LoadTizenClone2018(param.InputFilePath, param.OutPutFilePath);
                resvalue = tizenObj.Execute();
            }
            else if (param.Operation == EnumData.Operation.Save && param.Component == EnumData.Components.Tvconf)
            {
                tizenObj = new SaveTizenClone2018(param.InputFilePath, param.OutPutFilePath);
                resvalue = tizenObj.Execute();
            }
            else if (param.Operation == EnumData.Operation.Properties && param.Component == EnumData.Components.Tvconf)
            {
                tizenObj = new SaveTizenProperties2018(param.Region, param.Model, param.SwName, param.OutPutFilePath);
                resvalue = tizenObj.Execute();
            }
            else if ((param.Operation == EnumData.Operation.Save && param.Component == EnumData.Components.IPG))
            {
                // The IPG save takes Year and IPGType, which no Tvconf branch reads.
                tizenObj = new SaveTizenEPG2018(param.Year, param.Model, param.InputFilePath, param.OutPutFilePath, param.IPGType);
                resvalue = tizenObj.Execute();
            }
            // Unmatched pairs fall through and return 0, including every Generate command and
            // every Tvfirm command.
            return resvalue;
        }
        void IFramework.WriteHelp(string args)
        {
        }
    }
}
