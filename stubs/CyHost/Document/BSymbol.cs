// Part of the stand-in CAD host: stands in for the host's symbol object (BSymbol): 2D objects in the symbol's own
// coordinates, placed by the object's transformation; loaded from a symbol file when no objects are given.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    [Serializable]
    public class BSymbol : BaseObject, IReshapeable, IDisposable
    {
        private const string KeyObjects = "BSymbol.Objects";
        private const string KeyFileName = "BSymbol.FileName";
        private const string KeyAllowedViews = "BSymbol.AllowedViews";

        /// <summary>The symbol's 2D objects in its own coordinates.</summary>
        protected V2DObjectList v2dObjects;

        private string fileName;
        private AllowedReshapeViews allowedViews = AllowedReshapeViews.TopView | AllowedReshapeViews.Editor2D;
        [NonSerialized] private int updateDepth;

        /// <summary>
        /// A symbol from the given 2D objects or, if <paramref name="v2dObjectList"/> is null, from the symbol file
        /// (read by the loader IOManager finds for it). Props.Width/Height start as the objects' extent. The
        /// entries of <paramref name="propsList"/> (if any) are added to the properties.
        /// </summary>
        public BSymbol(Document doc, V2DObjectCollList v2dObjectList, string fileName, IList propsList = null) : base(doc)
        {
            this.fileName = fileName ?? string.Empty;
            v2dObjects = v2dObjectList == null ? LoadSymbolFile(this.fileName) : AsV2DObjectList(v2dObjectList);

            SymbolProperties props = new SymbolProperties(GetType(), 0);
            V2DBoundingBox box = v2dObjects.GetBoundingBox();
            props.Width = box.Width;
            props.Height = box.Height;
            props.Parent = this;
            objectProps.Add(props);
            if (propsList != null)
            {
                foreach (object entry in propsList)
                    objectProps.Add(entry);
            }
        }

        /// <summary>Deep copy (same GUID).</summary>
        public BSymbol(BSymbol source) : base(source)
        {
            v2dObjects = (V2DObjectList)source.v2dObjects.Copy();
            fileName = source.fileName;
            allowedViews = source.allowedViews;
            if (Props != null)
                Props.Parent = this;
        }

        protected BSymbol(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            v2dObjects = (V2DObjectList)info.GetValue(KeyObjects, typeof(V2DObjectList));
            fileName = info.GetString(KeyFileName);
            allowedViews = (AllowedReshapeViews)info.GetInt32(KeyAllowedViews);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(KeyObjects, v2dObjects);
            info.AddValue(KeyFileName, fileName);
            info.AddValue(KeyAllowedViews, (int)allowedViews);
        }

        private static V2DObjectList LoadSymbolFile(string file)
        {
            if (!(IOManager.FindLoaderByExtension(file) is IGraphics2DLoader loader))
                throw new InvalidOperationException("Keine Ladefunktion für die Symboldatei '" + file + "'.");
            return loader.Load(file) ?? new V2DObjectList();
        }

        private static V2DObjectList AsV2DObjectList(V2DObjectCollList list)
        {
            if (list is V2DObjectList symbolList)
                return symbolList;
            V2DObjectList result = new V2DObjectList();
            result.AddRange(list);
            return result;
        }

        #region Properties

        public V2DObjectList V2DObjects => v2dObjects;

        public SymbolProperties Props => objectProps.GetTypedObject(typeof(SymbolProperties)) as SymbolProperties;

        /// <summary>The symbol file the objects were read from.</summary>
        public string FileName => fileName;

        #endregion

        #region Updating

        /// <summary>Starts a change of the symbol (placement, size, objects); true if this call started it.</summary>
        public bool InitializeUpdate()
        {
            updateDepth++;
            return updateDepth == 1;
        }

        /// <summary>Ends a change begun with InitializeUpdate; the call that started it lets the views show the result.</summary>
        public void FinalizeUpdate(bool initialized)
        {
            if (updateDepth > 0)
                updateDepth--;
            if (initialized && updateDepth == 0)
            {
                UpdateModified(new BaseObjectEventArgs(this));
                Document?.NotifyChanged(this);
            }
        }

        #endregion

        #region Loading

        /// <summary>After loading: the symbol owns its 2D objects and its properties again.</summary>
        public override void OnDeserialization(object sender)
        {
            v2dObjects?.PromoteOwner(this);
            if (Props != null)
                Props.Parent = this;
        }

        #endregion

        #region Copying

        protected override void CopyMembersDeep()
        {
            base.CopyMembersDeep();
            v2dObjects = (V2DObjectList)v2dObjects.Copy();
            updateDepth = 0;
            if (Props != null)
                Props.Parent = this;
        }

        #endregion

        #region Representation

        /// <summary>The 2D objects placed by the transformation, in the view manager's coordinates.</summary>
        public override void Insert2DRep(ViewMan2D viewMan)
        {
            if (viewMan == null || v2dObjects == null || v2dObjects.Count == 0)
                return;
            viewMan.AddV2DObjects(this, PlacedObjects(viewMan));
        }

        /// <summary>The box around the placed objects.</summary>
        public override Poly2 GetPoly2D(ViewMan2D viewMan)
        {
            if (v2dObjects == null || v2dObjects.Count == 0)
                return new Poly2();
            return PlacedObjects(viewMan).GetBoundingBox().CreatePolygon();
        }

        /// <summary>Copies of the objects, transformed to world and (with a view manager) to view coordinates.</summary>
        private V2DObjectCollList PlacedObjects(ViewMan2D viewMan)
        {
            V2DObjectCollList placed = v2dObjects.Copy();
            placed.Transform(transformation);
            if (viewMan != null)
                placed.Transform(WorldToView(viewMan));
            return placed;
        }

        /// <summary>The view manager's world-to-view mapping as a matrix (read off the images of the unit points).</summary>
        private static Matrix4 WorldToView(ViewMan2D viewMan)
        {
            Vector3 o = viewMan.WCtoViewManC(new Vector3(0, 0, 0));
            Vector3 ex = viewMan.WCtoViewManC(new Vector3(1, 0, 0)) - o;
            Vector3 ey = viewMan.WCtoViewManC(new Vector3(0, 1, 0)) - o;
            Vector3 ez = viewMan.WCtoViewManC(new Vector3(0, 0, 1)) - o;
            Matrix4 m = new Matrix4();
            Vector3[] columns = { ex, ey, ez, o };
            for (int col = 0; col < 4; col++)
            {
                m[0, col] = columns[col].x;
                m[1, col] = columns[col].y;
                m[2, col] = columns[col].z;
            }
            return m;
        }

        #endregion

        #region IReshapeable

        /// <summary>A symbol keeps its drawing: its points cannot be reshaped.</summary>
        public virtual bool IsModifiableBy(ReshapeModifications modification)
        {
            return false;
        }

        public virtual bool AllowsNumericModifications => false;

        public virtual bool IsReshapeableNumeric => false;

        /// <summary>The box around the placed symbol (world x/y).</summary>
        public virtual IGeo3D GeometricData
        {
            get
            {
                Poly3 box = new Poly3(GetPoly2D(null));
                box.Closed = true;
                return box;
            }
        }

        public virtual Plane ReshapePlane
        {
            get
            {
                Poly3 box = (Poly3)GeometricData;
                return box.PointCount < 3 ? null : box.GetPolygonPlane();
            }
        }

        public virtual AllowedReshapeViews AllowedViews
        {
            get => allowedViews;
            set => allowedViews = value;
        }

        #endregion

        /// <summary>Releases the symbol's properties (the 2D objects stay usable for whoever holds them).</summary>
        public void Dispose()
        {
            foreach (IDisposable disposable in objectProps.OfType<IDisposable>().ToList())
                disposable.Dispose();
        }
    }
}
