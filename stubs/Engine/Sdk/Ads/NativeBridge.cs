// Stand-in of the AlraTec ad SDK: the bridge to its native side and the name of the object that receives its answers.
using System.Collections.Generic;
using UnityEngine;

namespace AlraTec
{
    public static class NativeBridge
    {
        /// <summary>Host-side read-out: the receiver names of every ad-removal request, in order.</summary>
        public static readonly List<string> DisableAdRequests = new List<string>();

        /// <summary>Asks the native side to remove ads, answering to the named object. There is no native store here, so the
        /// request is recorded and goes unpaid: ads stay on.</summary>
        public static void DisableAd(string gameObjectName)
        {
            DisableAdRequests.Add(gameObjectName);
            Debug.Log("AlraTec: ad removal requested for " + gameObjectName + "; no native store, ads stay on");
        }
    }

    public static class AlraTec
    {
        /// <summary>The object the native side sends its answers to.</summary>
        public static string currentGameObjectName = "AlraTec";
    }
}
