// Part of the Unity engine stand-in: UnityEngine.SerializeField, a non-public field that Instantiate and JsonUtility copy.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
