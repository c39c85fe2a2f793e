// Stand-in for Entitas.CodeGenerator attributes and the Entitas.Unity namespace (Entitas).
using System;

namespace Entitas.CodeGenerator
{
    /// <summary>
    /// Marks a type whose data lives on a single entity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
    public class SingleEntityAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a type of which at most one instance exists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
    public class UniqueAttribute : Attribute
    {
    }
}

namespace Entitas.Unity
{
    internal static class EntitasUnityNamespace
    {
    }
}
