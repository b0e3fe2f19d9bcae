namespace BNCModel.Utilities
{
    using System;
    using System.IO;

    /// <summary>
    /// Writes the program's log file, created once at start in the temp folder.
    /// </summary>
    public static class BNCLog
    {
        private static readonly object LockObject = new object();
        private static string _logFilePath;

        /// <summary>
        /// Creates a new log file named after the view model that started the model.
        /// </summary>
        public static void CreateFile(string invokedBy)
        {
            lock (LockObject)
            {
                _logFilePath = Path.Combine(Path.GetTempPath(), "BNCLog_" + invokedBy + ".txt");
                File.WriteAllText(_logFilePath, DateTime.Now + " Log created by " + invokedBy + Environment.NewLine);
            }
        }

        public static void WriteLogMsg(string message)
        {
            lock (LockObject)
            {
                if (_logFilePath != null)
                {
                    File.AppendAllText(_logFilePath, DateTime.Now + " " + message + Environment.NewLine);
                }
            }
        }

        public static void WriteErrorLog(Exception exception)
        {
            WriteLogMsg("Error: " + exception);
        }
    }
}
