// Stand-in for JetBrains.Annotations: the namespace that a game file's using names, held by one marker attribute.
using System;

namespace JetBrains.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
