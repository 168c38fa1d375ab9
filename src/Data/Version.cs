/*
 * Reports the game's version string, adding a -dev suffix in debug builds.
 */
using UnityEngine;

namespace Data
{
    class Version
    {
        const string number = "1.0.5";
        public static string Number { get { return Debug.isDebugBuild ? number + "-dev" : number; } }
    }
}
