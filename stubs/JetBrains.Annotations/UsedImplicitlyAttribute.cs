// Stand-in for JetBrains.Annotations: only the namespace, which a game file's using names (the unused marker attribute stays because a namespace with no type does not exist for another assembly).
using System;

namespace JetBrains.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
