// Part of the stand-in CAD host: stands in for the host's BaseObject, the base of every object a document holds.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>What every document object offers (the host's object interface).</summary>
    public interface IBaseObject
    {
        Guid ObjectGuid { get; }
    }

    /// <summary>
    /// A document object: identity, properties, placement (transformation) and an optional outline <see cref="hg"/>.
    /// The default geometry operations transform <see cref="hg"/> and the transformation; with createUndoEntry
    /// they first register an undo snapshot (CloneUndo) with the document.
    /// </summary>
    [Serializable]
    public class BaseObject : IBaseObject, ISerializable, ICloneable
    {
        private const string KeyGuid = "BaseObject.Guid";
        private const string KeyProps = "BaseObject.Props";
        private const string KeyTransformation = "BaseObject.Transformation";
        private const string KeyViewSpecific = "BaseObject.ViewSpecific";
        private const string KeyVersion = "BaseObject.Version";
        private const string KeyHg = "BaseObject.Hg";

        /// <summary>The document the object belongs to (set on creation or when it is inserted or loaded).</summary>
        internal Document ownerDocument;

        /// <summary>The foil the object lies on; null while it is not inserted.</summary>
        protected internal BFoil objectFoil;

        /// <summary>The object's properties (dialog data).</summary>
        protected BasePropertiesCollList objectProps;

        /// <summary>Placement of the object (local to world).</summary>
        protected Matrix4 transformation;

        protected Guid objectGuid;

        protected internal bool objectViewSpecific;

        /// <summary>The object's outline in world coordinates (null if it has none).</summary>
        protected Poly3 hg;

        private int objectVersion;

        public BaseObject(Document doc)
        {
            ownerDocument = doc;
            objectProps = new BasePropertiesCollList();
            transformation = new Matrix4();
            objectGuid = Guid.NewGuid();
        }

        /// <summary>Deep copy (same GUID, not on a foil).</summary>
        public BaseObject(BaseObject source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            ownerDocument = source.ownerDocument;
            objectProps = (BasePropertiesCollList)source.objectProps.Clone();
            transformation = new Matrix4(source.transformation);
            objectGuid = source.objectGuid;
            objectViewSpecific = source.objectViewSpecific;
            hg = source.hg == null ? null : new Poly3(source.hg);
            objectVersion = source.objectVersion;
        }

        protected BaseObject(SerializationInfo info, StreamingContext context)
        {
            objectGuid = (Guid)info.GetValue(KeyGuid, typeof(Guid));
            objectProps = (BasePropertiesCollList)info.GetValue(KeyProps, typeof(BasePropertiesCollList)) ?? new BasePropertiesCollList();
            transformation = (Matrix4)info.GetValue(KeyTransformation, typeof(Matrix4)) ?? new Matrix4();
            objectViewSpecific = info.GetBoolean(KeyViewSpecific);
            objectVersion = info.GetInt32(KeyVersion);
            hg = (Poly3)info.GetValue(KeyHg, typeof(Poly3));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(KeyGuid, objectGuid);
            info.AddValue(KeyProps, objectProps);
            info.AddValue(KeyTransformation, transformation);
            info.AddValue(KeyViewSpecific, objectViewSpecific);
            info.AddValue(KeyVersion, objectVersion);
            info.AddValue(KeyHg, hg);
        }

        #region Properties

        public Document Document => ownerDocument;

        public BFoil Foil => objectFoil;

        public BasePropertiesCollList Properties => objectProps;

        public Matrix4 Transformation => transformation;

        public Guid ObjectGuid => objectGuid;

        /// <summary>The version of the object's data layout (written and read with the object).</summary>
        public int ObjectVersion
        {
            get => objectVersion;
            set => objectVersion = value;
        }

        public bool IsViewSpecific => objectViewSpecific;

        /// <summary>How the view managers are to be switched off while this object is changed in bulk.</summary>
        public virtual ViewManEnableToggleFlags ViewManUpdateFlags => ViewManEnableToggleFlags.None;

        #endregion

        #region Copying

        /// <summary>A copy that is a new object (new GUID).</summary>
        public virtual object Clone()
        {
            BaseObject copy = (BaseObject)CloneUndo();
            copy.objectGuid = Guid.NewGuid();
            return copy;
        }

        /// <summary>A copy for undo: same type, same GUID, own properties and geometry, not on a foil.</summary>
        public virtual object CloneUndo()
        {
            BaseObject copy = (BaseObject)MemberwiseClone();
            copy.CopyMembersDeep();
            return copy;
        }

        /// <summary>After MemberwiseClone: replaces shared members by own copies. Subclasses add theirs.</summary>
        protected virtual void CopyMembersDeep()
        {
            objectProps = (BasePropertiesCollList)objectProps.Clone();
            transformation = new Matrix4(transformation);
            hg = hg == null ? null : new Poly3(hg);
            objectFoil = null;
        }

        #endregion

        #region Geometry

        public virtual void UpdateModified(BaseObjectEventArgs eventArgs)
        {
        }

        public virtual void Move(Vector3 translation, bool createUndoEntry)
        {
            RegisterUndo(createUndoEntry);
            transformation.Move(translation);
            hg?.Translate(translation);
        }

        /// <summary>Rotates by <paramref name="angle"/> (radians) about the line through center along axis.</summary>
        public virtual void Rotate(Vector3 center, Vector3 axis, double angle, bool createUndoEntry)
        {
            RegisterUndo(createUndoEntry);
            transformation.Transform(Matrix4.Rotation(center, axis, angle));
            hg?.Rotate(center, axis, angle);
        }

        public virtual void Transform(Matrix4 matrix, bool createUndoEntry)
        {
            RegisterUndo(createUndoEntry);
            transformation.Transform(matrix);
            hg?.Transform(matrix);
        }

        /// <summary>Mirrors in the plane through center whose normal is axis.</summary>
        public virtual void Mirror(Vector3 center, Vector3 axis, bool createUndoEntry)
        {
            RegisterUndo(createUndoEntry);
            Matrix4 mirror = new Matrix4();
            mirror.InitMirrored(center, axis);
            transformation.Transform(mirror);
            hg?.Transform(mirror);
        }

        /// <summary>Takes the new geometry (a Poly3) as the outline.</summary>
        public virtual void Reshape(BaseObjectEventDataReshaped reshapeData, bool createUndoEntry)
        {
            RegisterUndo(createUndoEntry);
            if (hg != null && reshapeData?.newGeo is Poly3 newOutline)
                hg.CopyValuesFrom(newOutline);
        }

        public virtual bool IsMutableBy(Modifications modification)
        {
            return true;
        }

        private void RegisterUndo(bool createUndoEntry)
        {
            if (createUndoEntry)
                ownerDocument?.RegisterModification(this, null);
        }

        #endregion

        #region Representation

        /// <summary>Inserts the outline <see cref="hg"/> (if any) with the object's first Filled2DProperties.</summary>
        public virtual void Insert2DRep(ViewMan2D viewMan)
        {
            if (hg == null || viewMan == null)
                return;
            Filled2DProperties filled = objectProps.OfType<Filled2DProperties>().FirstOrDefault();
            LineProperties line = filled?.LineProps ?? new LineProperties();
            HatchFillProperties fill = filled?.FillProps ?? HatchFillProperties.Empty;
            viewMan.InsertPoly3(this, hg, line, fill, default(V2DObjectBehaviorFlags));
        }

        public virtual void Insert3DRep(ViewMan3D viewMan)
        {
        }

        /// <summary>The outline in the view manager's coordinates (world x/y without a view manager).</summary>
        public virtual Poly2 GetPoly2D(ViewMan2D viewMan)
        {
            Poly2 result = new Poly2();
            if (hg == null)
                return result;
            Poly3 poly = viewMan != null ? viewMan.WCtoViewManC(hg) : hg;
            foreach (Vector3 point in poly.Points)
                result.Points.Add(new Vector2(point.x, point.y));
            result.Closed = hg.Closed;
            return result;
        }

        public virtual string GetTypeName(TypeNameCase nameCase)
        {
            return GetType().Name;
        }

        #endregion

        #region Properties dialog

        /// <summary>The object's properties for a dialog: a list of copies (deep) or of the same instances.</summary>
        public virtual IList GetDataFromObject(bool deepCopyDataObjects)
        {
            if (deepCopyDataObjects)
                return (BasePropertiesCollList)objectProps.Clone();
            BasePropertiesCollList list = new BasePropertiesCollList();
            list.AddRange(objectProps);
            return list;
        }

        /// <summary>
        /// Takes edited properties (as returned by <see cref="GetDataFromObject"/>) back into the object: registers an
        /// undo snapshot, copies each entry into the object's entry of the same type, calls OnAppliedData and tells
        /// the document that the object changed.
        /// </summary>
        public void ApplyData(IList data)
        {
            ownerDocument?.RegisterModification(this, null);
            if (data != null && !ReferenceEquals(data, objectProps))
            {
                foreach (object item in data)
                {
                    if (item is CyDialogData edited && objectProps.GetTypedObject(item.GetType()) is CyDialogData own
                        && !ReferenceEquals(own, edited))
                    {
                        own.CopyValuesFrom(edited);
                    }
                }
            }
            OnAppliedData(new AppliedDataEventArgs(data as BasePropertiesCollList));
            UpdateModified(new BaseObjectEventArgs(this));
            ownerDocument?.NotifyChanged(this);
        }

        protected virtual void OnAppliedData(AppliedDataEventArgs eventArgs)
        {
        }

        #endregion

        #region Loading

        /// <summary>Called by the document after loading, once every loaded object exists.</summary>
        public virtual void OnDeserialization(object sender)
        {
        }

        /// <summary>Called by the document after loading, after OnDeserialization of every object.</summary>
        public virtual void OnDeserializationFinished()
        {
        }

        #endregion

        /// <summary>Places the object in a document and on a foil (null: not inserted).</summary>
        internal void Attach(Document document, BFoil foil)
        {
            ownerDocument = document;
            objectFoil = foil;
        }
    }

    /// <summary>The argument of object events and of UpdateModified.</summary>
    public class BaseObjectEventArgs : EventArgs
    {
        public BaseObjectEventArgs(BaseObject baseObject)
        {
            BaseObject = baseObject;
        }

        public BaseObject BaseObject { get; }
    }

    /// <summary>The data of a reshape: the geometry before and after.</summary>
    public class BaseObjectEventDataReshaped : EventArgs
    {
        public IGeo3D oldGeo;
        public IGeo3D newGeo;

        public BaseObjectEventDataReshaped(IGeo3D oldGeo, IGeo3D newGeo)
        {
            this.oldGeo = oldGeo;
            this.newGeo = newGeo;
        }
    }
}
