/*
 * Routes each WriteLine call to one static AMLogger, fetched once with a fixed label.
 */
using UnityEngine;
using AMLogging;

namespace AnalytiAll
{
    public class AMLog
    {
        private static AMLogger amLogger = AMLogger.GetInstance("AnalytiAll: ");
        public static void WriteLine(string log)
        {
            amLogger.Log(log);


        }
    }
}
