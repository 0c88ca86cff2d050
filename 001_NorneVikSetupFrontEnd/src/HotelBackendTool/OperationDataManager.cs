/*
 * Builds an in-memory DataTable that describes the command-line parameters accepted by each
 * operation and component pair. Each row gives a parameter's placeholder name, option switch,
 * position number, whether it is a path, and help text. GetOperationData is the only member
 * reachable outside the class. It goes through GetCommandArgs to CreateCommandArgsData, so every
 * call builds a fresh table and no state is cached or shared. Rows are keyed by operation,
 * component and order number, so the parameters of any one pair must each have a distinct order
 * number.
 */
using System.Data;


namespace HotelBackendTool
{
    class OperationDataManager
    {
        /// <summary>
        /// Each call returns a newly built table, so changes a caller makes to it are not seen by
        /// later calls.
        /// </summary>
        internal static DataTable GetOperationData()
        {
            return GetCommandArgs();
        }


        /// <summary>
        /// Only forwards to CreateCommandArgsData; no filtering or caching happens at this step.
        /// </summary>
        private static DataTable GetCommandArgs()
        {
            return CreateCommandArgsData();
        }

        private static DataTable CreateCommandArgsData()
        {
            // Every column is written by name in the rows below, so the order in which columns are
            // added affects only their indexes, not these assignments.
            DataTable dt = new DataTable("CommandArgs");

            //CommandOperation Table 
            DataColumn colOperation = new DataColumn("CommandOperation", typeof(string));
            // The column is named "Componenet", and every row assignment below uses that exact
            // spelling; renaming it means changing every row and anything that reads the column by
            // name.
            DataColumn colComponents = new DataColumn("Componenet", typeof(string));
            DataColumn colParameter = new DataColumn("ParameterName", typeof(string));
            DataColumn colOptions = new DataColumn("Option", typeof(string));
            // OrderNO is typed int, yet the rows assign strings such as "4". DataRow converts
            // these to int on assignment, so a non-numeric string here would throw instead of
            // being stored.
            DataColumn colOrderNo = new DataColumn("OrderNO", typeof(int));
            // PathParameter is false only for the Properties/Tvconf rows for region, series, model
            // and sw name and for the Save/IPG model row; every other row sets it true.
            DataColumn colPath = new DataColumn("PathParameter", typeof(bool));
            DataColumn colValue = new DataColumn("Value", typeof(string));
            DataColumn colDescription = new DataColumn("Description", typeof(string));

            dt.Columns.Add(colOperation);
            dt.Columns.Add(colComponents);
            dt.Columns.Add(colParameter);
            // OrderNO is added before Option, so the column indexes differ from the declaration
            // order above.
            dt.Columns.Add(colOrderNo);
            dt.Columns.Add(colOptions);
            dt.Columns.Add(colPath);
            dt.Columns.Add(colValue);
            dt.Columns.Add(colDescription);

            // The composite key makes Rows.Add throw ConstraintException for a second row with the
            // same operation, component and order number. For example, Load/Tvconf/4 and
            // Save/Tvconf/4 can both exist because the operation differs.
            dt.PrimaryKey = new DataColumn[] { colOperation, colComponents, colOrderNo };

            //load ,Tvconf
            DataRow dr = dt.NewRow();
            // Operation and component are stored as enum names via ToString, so anything matching
            // against this table has to compare with that same enum text.
            dr["CommandOperation"] = EnumData.Operation.Load.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<folder>";
            // Load/Tvconf numbers its two parameters 4 and 5 rather than 1 and 2; the key only
            // needs them to be unique within the pair.
            dr["OrderNO"] = "4";
            // Option holds the switch text for this parameter; here -i is paired with the folder
            // placeholder.
            dr["Option"] = "-i";
            dr["PathParameter"] = true;
            dr["Description"] = "Folder path where the TV Configuration is loaded.";
            dt.Rows.Add(dr);
            //load ,Tvconf
            dr = dt.NewRow();
            // The second Load/Tvconf row uses order 5 with -o for the XML file. Save/Tvconf below
            // swaps the meanings: -i is the XML file and -o the folder.
            dr["CommandOperation"] = EnumData.Operation.Load.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<xml file>";
            dr["OrderNO"] = "5";
            dr["Option"] = "-o";
            // Description is set before PathParameter in this row; the order of assignments within
            // a row does not matter, since all are made before Rows.Add.
            dr["Description"] = "XML file that contains all the TV Configuration information  about the specified TV model.";
            dr["PathParameter"] = true;
            dt.Rows.Add(dr);

            //save ,Tvconf
            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Save.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<xml file>";
            dr["OrderNO"] = "4";
            dr["Option"] = "-i";
            dr["Description"] = "XML file that contains all the TV Configuration information  about the specified TV model.";
            dr["PathParameter"] = true;
            dt.Rows.Add(dr);
            //save ,Tvconf
            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Save.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<folder>";
            dr["OrderNO"] = "5";
            dr["Option"] = "-o";
            dr["Description"] = "Folder path where the TV Configuration is loaded.";
            dr["PathParameter"] = true;
            dt.Rows.Add(dr);

            //Properties ,Tvconf
            dr = dt.NewRow();
            // Properties/Tvconf takes five parameters in orders 1 to 5: region -r, series -s,
            // model -m, sw name -n, then the XML output file -o. Only the last of these is flagged
            // as a path.
            dr["CommandOperation"] = EnumData.Operation.Properties.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<region>";
            dr["OrderNO"] = "1";
            dr["Option"] = "-r";
            dr["PathParameter"] = false;
            dr["Description"] = "Region of TV.";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Properties.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<series>";
            dr["OrderNO"] = "2";
            dr["Option"] = "-s";
            dr["PathParameter"] = false;
            dr["Description"] = "Series of TV.";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Properties.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<model>";
            dr["OrderNO"] = "3";
            dr["Option"] = "-m";
            dr["PathParameter"] = false;
            dr["Description"] = "Model Number of TV.";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Properties.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<sw name>";
            dr["OrderNO"] = "4";
            dr["Option"] = "-n";
            dr["PathParameter"] = false;
            dr["Description"] = "S/W Name of TV.";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Properties.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<xml file>";
            dr["OrderNO"] = "5";
            dr["Option"] = "-o";
            dr["PathParameter"] = true;
            dr["Description"] = "XML file that contains all the TV Configuration information  about the specified TV model.";
            dt.Rows.Add(dr);

            //Generate ,Tvconf 
            dr = dt.NewRow();
            // Generate/Tvconf rows use orders 1 to 5 with the switches -i, -o, -g, -v and -x in
            // that order, all flagged as paths.
            dr["CommandOperation"] = EnumData.Operation.Generate.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<folder>";
            dr["OrderNO"] = "1";
            dr["Option"] = "-i";
            dr["PathParameter"] = true;
            dr["Description"] = "Folder path where the TV Configuration is loaded.";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Generate.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<output file>";
            dr["OrderNO"] = "2";
            dr["Option"] = "-o";
            dr["PathParameter"] = true;
            dr["Description"] = "Binary file containing the TV Configuration ready to be broadcasted over the air, generated by the Tool.";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Generate.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<groupId>";
            dr["OrderNO"] = "3";
            dr["Option"] = "-g";
            dr["PathParameter"] = true;
            dr["Description"] = "group Id for controlling update in TV";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Generate.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<version>";
            dr["OrderNO"] = "4";
            dr["Option"] = "-v";
            dr["PathParameter"] = true;
            dr["Description"] = "version ID is used in Factory Data update in TV";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Generate.ToString();
            dr["Componenet"] = EnumData.Components.Tvconf.ToString();
            dr["ParameterName"] = "<Item>";
            dr["OrderNO"] = "5";
            dr["Option"] = "-x";
            dr["PathParameter"] = true;
            dr["Description"] = "version ID is used in Factory Data update in TV";
            dt.Rows.Add(dr);

            //Properties,Tvfirm
            dr = dt.NewRow();
            // Tvfirm rows reuse order numbers 1 and 2 already used by Tvconf; the key allows this
            // because the component column differs.
            dr["CommandOperation"] = EnumData.Operation.Properties.ToString();
            dr["Componenet"] = EnumData.Components.Tvfirm.ToString();
            dr["ParameterName"] = "<input folder>";
            dr["OrderNO"] = "1";
            // For Properties/Tvfirm the input-folder row uses the -n switch, while Generate/Tvfirm
            // uses -i for the same placeholder.
            dr["Option"] = "-n";
            dr["PathParameter"] = true;
            dr["Description"] = "Binary file containing the TV Firmware ready to be broadcasted over the air, generated by the Tool.";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Properties.ToString();
            dr["Componenet"] = EnumData.Components.Tvfirm.ToString();
            dr["ParameterName"] = "<output file>";
            dr["OrderNO"] = "2";
            dr["Option"] = "-o";
            dr["PathParameter"] = true;
            dr["Description"] = "Binary file containing the TV Configuration ready to be broadcasted over the air, generated by the Tool.";
            dt.Rows.Add(dr);

            //Generate,Tvfirm
            dr = dt.NewRow();
            // Generate/Tvfirm also uses orders 1 and 2 and is kept apart from Properties/Tvfirm by
            // the operation column.
            dr["CommandOperation"] = EnumData.Operation.Generate.ToString();
            dr["Componenet"] = EnumData.Components.Tvfirm.ToString();
            dr["ParameterName"] = "<input folder>";
            dr["OrderNO"] = "1";
            dr["Option"] = "-i";
            dr["PathParameter"] = true;
            dr["Description"] = "Binary file containing the TV Firmware ready to be broadcasted over the air, generated by the Tool.";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Generate.ToString();
            dr["Componenet"] = EnumData.Components.Tvfirm.ToString();
            dr["ParameterName"] = "<output file>";
            dr["OrderNO"] = "2";
            dr["Option"] = "-o";
            dr["PathParameter"] = true;
            dr["Description"] = "Binary file containing the TV Configuration ready to be broadcasted over the air, generated by the Tool.";
            dt.Rows.Add(dr);

            // Saving IPG
            dr = dt.NewRow();
            // Save/IPG takes four parameters in orders 1 to 4: model -m, XML input -i, output
            // folder -o and provider -e.
            dr["CommandOperation"] = EnumData.Operation.Save.ToString();
            dr["Componenet"] = EnumData.Components.IPG.ToString();
            dr["ParameterName"] = "<model>";
            dr["OrderNO"] = "1";
            dr["Option"] = "-m";
            dr["PathParameter"] = false;
            dr["Description"] = "Model Number of TV.";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Save.ToString();
            dr["Componenet"] = EnumData.Components.IPG.ToString();
            dr["ParameterName"] = "<xml file>";
            dr["OrderNO"] = "2";
            dr["Option"] = "-i";
            dr["Description"] = "XML file that contains all the TV Configuration information  about the specified TV model.";
            dr["PathParameter"] = true;
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Save.ToString();
            dr["Componenet"] = EnumData.Components.IPG.ToString();
            dr["ParameterName"] = "<folder>";
            dr["OrderNO"] = "3";
            dr["Option"] = "-o";
            dr["PathParameter"] = true;
            dr["Description"] = "Folder path where the TV Configuration is loaded.";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["CommandOperation"] = EnumData.Operation.Save.ToString();
            dr["Componenet"] = EnumData.Components.IPG.ToString();
            dr["ParameterName"] = "<Provider>";
            dr["OrderNO"] = "4";
            dr["Option"] = "-e";
            dr["PathParameter"] = true;
            dr["Description"] = "Folder path where the TV Configuration is loaded.";
            dt.Rows.Add(dr);

            // Rows are returned in the Added state, since AcceptChanges is not called before the
            // table is handed back.
            return dt;
        }
    }
}
