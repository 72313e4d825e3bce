// Stand-in of the AMLogging SDK: a logger that writes each line with its prefix through Debug.Log.
using System.Collections.Generic;
using UnityEngine;

namespace AMLogging
{
    public class AMLogger
    {
        private static readonly Dictionary<string, AMLogger> loggers = new Dictionary<string, AMLogger>();
        private readonly string prefix;

        private AMLogger(string prefix)
        {
            this.prefix = prefix;
        }

        /// <summary>One logger per prefix.</summary>
        public static AMLogger GetInstance(string prefix)
        {
            AMLogger logger;
            if (!loggers.TryGetValue(prefix, out logger))
            {
                logger = new AMLogger(prefix);
                loggers[prefix] = logger;
            }
            return logger;
        }

        public void Log(string message)
        {
            Debug.Log(prefix + message);
        }
    }
}
