/*
 * Implements ILog by passing each message to the OCL_Logging Log class at the matching level, with
 * a second argument of 1.
 */
using OCL_Logging;

namespace OAuth
{
    class EmptyLog: ILog
    {
        public void Info(string message)
        {
            Log.Info(message, 1);
        }

        public void Warn(string message)
        {
            Log.Warning(message, 1);
        }

        public void Error(string message)
        {
            Log.Error(message, 1);
        }
    }
}
