namespace HotelBackendTool.BLL.Exceptions
{
    using System;

    /// <summary>An error of the tool: its ErrorCodes value, or ER_UNKNOWN with the message it was given.</summary>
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
            ErrorCode = ErrorCodes.ER_UNKNOWN;
        }

        public ErrorCodes ErrorCode { get; private set; }
    }
}
