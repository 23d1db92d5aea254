using System;
/// <summary>
/// Used to force the ahead of time (AOT) compilation of code to allow
/// the IL2CPP scripting backend to create native to managed code
/// bridging functions for the function pointer referenced by the
/// attribute.
/// More information can be found at http://docs.unity3d.com/Manual/Plugins.html#Callbacks
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// The type argument only lets the attribute be applied; the constructor stores nothing.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
