// Part of the stand-in CAD host: stands in for BasePropertiesCollList, the properties list of a base object, tool or the application.
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>A list of properties objects (BaseProperties and other dialog data).</summary>
    [Serializable]
    public class BasePropertiesCollList : ArrayList
    {
        public BasePropertiesCollList()
        {
        }

        /// <summary>
        /// The first member of exactly the type <paramref name="type"/>; failing that, the first member
        /// derived from it; null if there is none.
        /// </summary>
        public object GetTypedObject(Type type)
        {
            if (type == null)
            {
                throw new BaseArgumentNullException("type");
            }
            foreach (object item in this)
            {
                if (item != null && item.GetType() == type)
                {
                    return item;
                }
            }
            foreach (object item in this)
            {
                if (type.IsInstanceOfType(item))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>The first properties object registered for <paramref name="baseObjectType"/> and <paramref name="subType"/>, or null.</summary>
        public BaseProperties FindBaseProperties(Type baseObjectType, int subType)
        {
            foreach (object item in this)
            {
                if (item is BaseProperties props && props.BaseObjectType == baseObjectType && props.SubType == subType)
                {
                    return props;
                }
            }
            return null;
        }

        /// <summary>All properties objects for <paramref name="baseObjectType"/> and <paramref name="subType"/> (an empty list if none).</summary>
        public BasePropertiesCollList FindBasePropertiesList(Type baseObjectType, int subType)
        {
            BasePropertiesCollList result = new BasePropertiesCollList();
            foreach (object item in this)
            {
                if (item is BaseProperties props && props.BaseObjectType == baseObjectType && props.SubType == subType)
                {
                    result.Add(props);
                }
            }
            return result;
        }

        /// <summary>Shows the object properties dialog with the pages of every member.</summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            return ObjectPropertiesDialog.Show(this, owner);
        }

        /// <summary>A deep copy: every member that can be cloned is cloned.</summary>
        public override object Clone()
        {
            BasePropertiesCollList copy = new BasePropertiesCollList();
            foreach (object item in this)
            {
                copy.Add(item is ICloneable cloneable ? cloneable.Clone() : item);
            }
            return copy;
        }
    }
}
