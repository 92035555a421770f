// Stand-in of Java.Lang, Java.Interop and Android.Runtime: the Java object base (an array of them
// passes as one object, as in Xamarin.Android), Java strings, [Export], [GeneratedEnum], JavaCast and
// the resource-id hook of Resource.designer.cs.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        /// <summary>The items when this object stands for a Java array.</summary>
        public Object[] ArrayItems { get; private set; }

        public static implicit operator Object(Object[] value)
        {
            return value == null ? null : new Object { ArrayItems = value };
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class String : Object
    {
        readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute()
        {
        }

        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }

    public static class Extensions
    {
        public static T JavaCast<T>(this Java.Lang.Object instance)
        {
            return (T)(object)instance;
        }
    }
}
