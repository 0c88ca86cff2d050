namespace HotelBackendTool.BLL.Exceptions
{
    using System;

    /// <summary>
    /// An error of the tool: its ErrorCodes value. A message that names an ErrorCodes member (callers pass
    /// ErrorCodes.X.ToString()) gives that code; any other message gives ER_UNKNOWN.
    /// </summary>
    public class TVAppException : Exception
    {
        public TVAppException(ErrorCodes errorCode)
            : base(errorCode.ToString())
        {
            ErrorCode = errorCode;
        }

        public TVAppException(string message)
            : base(message)
        {
            ErrorCodes errorCode;
            ErrorCode = Enum.TryParse(message, out errorCode) && Enum.IsDefined(typeof(ErrorCodes), errorCode) ? errorCode : ErrorCodes.ER_UNKNOWN;
        }

        public ErrorCodes ErrorCode { get; private set; }
    }
}
