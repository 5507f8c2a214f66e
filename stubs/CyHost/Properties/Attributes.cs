// Part of the stand-in CAD host: stands in for the host attributes AssignableProperty and ClassVersion, and the host's ResourceHelper.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>What kind of assignable property a property is (the names of both host variants).</summary>
    public enum AssignablePropertyType
    {
        Standard,
        Optional,
        Category,
        Dimension,
        Layout,
    }

    /// <summary>Marks a property that can be assigned from one object to others; its display name is the resource <see cref="ResourceName"/> of <see cref="ResourceType"/>.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class AssignablePropertyAttribute : Attribute
    {
        public AssignablePropertyAttribute(Type resourceType, string resourceName)
            : this(resourceType, resourceName, AssignablePropertyType.Standard)
        {
        }

        public AssignablePropertyAttribute(Type resourceType, string resourceName, AssignablePropertyType propertyType)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
            PropertyType = propertyType;
        }

        public Type ResourceType { get; }

        public string ResourceName { get; }

        public AssignablePropertyType PropertyType { get; }
    }

    /// <summary>The version of a class's stored data.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ClassVersionAttribute : Attribute
    {
        public ClassVersionAttribute(int version)
        {
            Version = version;
        }

        public int Version { get; }
    }

    /// <summary>The host's own resource class, named as the resource type of host properties in <c>[AssignableProperty]</c>.</summary>
    public static class ResourceHelper
    {
    }
}
