using System;
using JetBrains.Annotations;

namespace LanvaVex
{
    /// <summary>
    /// This attribute can be added to any parameterless method, to draw it in the editor.
    /// The method will be drawn in the inspector view of the MonoBehaviour that contains the methods and can be clicked to invoke the method on demand.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [PublicAPI]
    public class ExposeMethodInEditorAttribute : Attribute
    {
    }
}
