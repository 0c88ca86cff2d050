/*
 * Appends timestamped lines, with the source in brackets and then the message, to the file that
 * the LogFile setting names, creating its folder first.
 */
namespace Hotel_TV_Request_Handler
{
    using System;
    using System.IO;

    internal static class Log
    {
        private static readonly object fileLock = new object();

        public static void LogString(string source, string message)
        {
            string path = RequestHandlerModule.GetPath("LogFile");
            // The lock keeps concurrent requests from interleaving their writes.
            lock (fileLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, source, message, Environment.NewLine));
            }
        }
    }
}
