// Stand-in for the attributes that the Unity engine's build tools read; they change nothing here.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.All)]
    public class NotConvertedAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class NotRenamedAttribute : Attribute {
    }
}
