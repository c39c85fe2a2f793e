// Stand-in for StrangeIoC's [Inject] and [PostConstruct] attributes, declared in the global namespace as in StrangeIoC.
using System;

/// <summary>
/// Marks a property (or field, or constructor) that the injection binder fills.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Constructor)]
public class InjectAttribute : Attribute
{
}

/// <summary>
/// Marks a method that the injection binder calls once all [Inject] members are filled.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class PostConstructAttribute : Attribute
{
}
