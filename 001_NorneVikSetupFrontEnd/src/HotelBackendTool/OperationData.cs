/*
 * Supplies the command-argument rows for a component and operation. The rows come from a table
 * built once by OperationDataManager and cached in a static field.
 */
using System.Data;
using System.Linq;

namespace HotelBackendTool
{
    internal class OperationData
    {
        static DataTable mCommandArgsTable = null;
        internal static DataTable CommandArgData()
        {
            // Built on first use; if the manager returns null, it is asked again on the next call.
            if (mCommandArgsTable == null)
            {
                mCommandArgsTable = OperationDataManager.GetOperationData();
            }
            return mCommandArgsTable;
        }
        internal static DataRow[] GetCommandArguments(EnumData.Components component, EnumData.Operation operation)
        {
            // Enum names are quoted into a DataTable filter and the rows are sorted by OrderNO;
            // null is returned when there is no table.
            string filterExpression = "CommandOperation='" + operation.ToString() + "' AND Componenet='"
                                + component.ToString() + "'";

            string sortExpression = "OrderNO ASC";

            DataTable dtCommandArgsTable = CommandArgData();
            DataRow[] commandArgs = null;
            if (dtCommandArgsTable != null)
            {
                commandArgs = dtCommandArgsTable.Select(filterExpression, sortExpression);
            }
            return commandArgs;
        }
    }
}
