// Part of the stand-in CAD host: stands in for the host's object list (BaseObjectCollList) and type list (TypeList).
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>A list of document objects (the objects of a foil, a selection, excluded foils ...).</summary>
    [Serializable]
    public class BaseObjectCollList : List<BaseObject>
    {
        public BaseObjectCollList()
        {
        }
    }

    /// <summary>A list of object types (visibility filters, detection arguments).</summary>
    [Serializable]
    public class TypeList : List<Type>
    {
        public TypeList()
        {
        }

        public TypeList(params Type[] types) : base(types ?? new Type[0])
        {
        }
    }
}
