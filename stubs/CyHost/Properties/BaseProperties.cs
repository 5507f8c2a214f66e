// Part of the stand-in CAD host: stands in for BaseProperties, the dialog data that belongs to one kind of base object.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>
    /// Properties of a kind of base object: the object type and sub type they belong to, a name and the
    /// version of the stored data.
    /// </summary>
    [Serializable]
    public class BaseProperties : CyDialogData, IDisposable
    {
        private Type baseObjectType;
        private int subType;
        private string objectName;
        private int dataVersion;

        public BaseProperties(Type baseObjectType, int subType)
        {
            this.baseObjectType = baseObjectType;
            this.subType = subType;
            objectName = string.Empty;
        }

        public BaseProperties(BaseProperties source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source", "Trying to initialize a 'BaseProperties' object using a null reference.");
            }
            CopyBaseValuesTo(source, this);
        }

        protected BaseProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            baseObjectType = ResolveType(info.GetString("BaseObjectType"));
            subType = info.GetInt32("SubType");
            objectName = info.GetString("ObjectName");
            dataVersion = info.GetInt32("DataVersion");
        }

        /// <summary>Raised by <see cref="FireAddingDialogPages"/>, before a properties object adds its pages.</summary>
        public event EventHandler<AddDialogPagesEventArgs> AddingDialogPages;

        /// <summary>Raised by <see cref="FireAddedDialogPages"/>, after a properties object added its pages.</summary>
        public event EventHandler<AddDialogPagesEventArgs> AddedDialogPages;

        /// <summary>The base object type these properties belong to.</summary>
        public Type BaseObjectType
        {
            get { return baseObjectType; }
        }

        /// <summary>The sub type of the base object type (0 if there is none).</summary>
        public int SubType
        {
            get { return subType; }
        }

        public string ObjectName
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>Version of the data layout, written with the object.</summary>
        public int DataVersion
        {
            get { return dataVersion; }
            set { dataVersion = value; }
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is BaseProperties target && !ReferenceEquals(target, this))
            {
                CopyBaseValuesTo(this, target);
            }
        }

        public override object Clone()
        {
            return new BaseProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("BaseObjectType", baseObjectType != null ? baseObjectType.AssemblyQualifiedName : string.Empty);
            info.AddValue("SubType", subType);
            info.AddValue("ObjectName", objectName);
            info.AddValue("DataVersion", dataVersion);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected void FireAddingDialogPages(AddDialogPagesEventArgs e)
        {
            AddingDialogPages?.Invoke(this, e);
        }

        protected void FireAddedDialogPages(AddDialogPagesEventArgs e)
        {
            AddedDialogPages?.Invoke(this, e);
        }

        private static void CopyBaseValuesTo(BaseProperties source, BaseProperties destination)
        {
            destination.baseObjectType = source.baseObjectType;
            destination.subType = source.subType;
            destination.objectName = source.objectName;
            destination.dataVersion = source.dataVersion;
        }

        /// <summary>Finds a type by its assembly-qualified name, also among assemblies loaded from files (plug-ins).</summary>
        private static Type ResolveType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Type type = Type.GetType(name, false);
            if (type != null)
            {
                return type;
            }
            string fullName = name.Split(',')[0].Trim();
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName, false);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
