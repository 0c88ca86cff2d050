/*
 * Console entry point that prints the tool version and, if arguments were given, has
 * FrameworkFactory parse them into Parameters, choose an IFramework implementation and run the
 * command. The command's result becomes the process exit code.
 */
using System;
using HotelBackendTool.BLL;
using HotelBackendTool.BLL.Exceptions;

namespace HotelBackendTool
{
    public class Program
    {
        public static int Main(string[] args)
        {
            int isSuccess = 0;

            string strVersionNo = Constant.VersionNumber;
            Console.WriteLine("IXVEREN HotelBackendTool Version : " + strVersionNo);

            if (args.Length != 0)
            {
                try
                {
                    FrameworkFactory fm = new FrameworkFactory(args);
                    Parameters param = fm.VerifyArgs();

                    IFramework ifm = fm.ClassObject(param.InputFilePath, param);
                    isSuccess = ifm.DoCommandOperation(args, param);
                }
                catch (TVAppException exp)
                {
                    // Any escaping exception yields -1; a TVAppException maps its own ErrorCode to
                    // a message, and all other exceptions use the unhandled-exception message.
                    isSuccess = -1;
                    Console.WriteLine(ErrorMessage.GetErrorMessage(exp.ErrorCode));
                }
                catch (Exception)
                {
                    isSuccess = -1;
                    Console.WriteLine(ErrorMessage.GetErrorMessage(ErrorCodes.ERR_UNHANDLED_EXCEPTION));
                }
            }
            // Only 0 counts as success; with no arguments nothing runs and 0 is kept, so the
            // success message is printed.
            if (isSuccess == 0)
            {
                Console.WriteLine(Constant.ExecutionSucceed);
            }
            else
            {
                Console.WriteLine(Constant.ExecutionFailed);
            }
            return isSuccess;
        }
    }
}
