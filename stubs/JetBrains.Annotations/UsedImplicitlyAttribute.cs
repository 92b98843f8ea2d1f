// Stand-in for JetBrains.Annotations (only the namespace and one marker attribute are needed).
using System;

namespace JetBrains.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
