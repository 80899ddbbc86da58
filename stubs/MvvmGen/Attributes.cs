// Stand-in for MvvmGen's attributes, read by the source generator in Generator/.
using System;

namespace MvvmGen
{
    /// <summary>Marks a partial class whose view-model members are generated.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ViewModelAttribute : Attribute
    {
        public ViewModelAttribute() { }

        public ViewModelAttribute(Type modelType) => ModelType = modelType;

        /// <summary>Type whose public read/write properties are wrapped through a Model property.</summary>
        public Type? ModelType { get; set; }
    }

    /// <summary>Adds a constructor parameter of the given type, stored in a property.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class InjectAttribute : Attribute
    {
        public InjectAttribute(Type type) => Type = type;

        public Type Type { get; }

        public string? PropertyName { get; set; }

        public AccessModifier PropertyAccessModifier { get; set; } = AccessModifier.Protected;
    }

    public enum AccessModifier
    {
        Public,
        Protected,
        Internal,
        Private
    }

    /// <summary>Generates a notifying property for the field.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public sealed class PropertyAttribute : Attribute
    {
    }

    /// <summary>Calls the named method when the generated property changes.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public sealed class PropertyCallMethodAttribute : Attribute
    {
        public PropertyCallMethodAttribute(string methodName) => MethodName = methodName;

        public string MethodName { get; }

        /// <summary>C# argument text put into the call as written.</summary>
        public string? MethodArgs { get; set; }
    }

    /// <summary>Generates an IDelegateCommand property named after the method plus "Command".</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class CommandAttribute : Attribute
    {
        public string? CanExecuteMethod { get; set; }
    }

    /// <summary>On a can-execute method: raise CanExecuteChanged when one of the named properties changes.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class CommandInvalidateAttribute : Attribute
    {
        public CommandInvalidateAttribute(params string[] propertyNames) => PropertyNames = propertyNames;

        public string[] PropertyNames { get; }
    }
}
