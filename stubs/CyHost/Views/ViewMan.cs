// Stand-in CAD host: the view managers (ViewMan, ViewMan2D, ViewManTopView, ViewManSection, ViewMan3D), their
// visibility filter and the object -> 2D objects dictionary they fill.

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>Which object types and foils a view manager leaves out.</summary>
    public class ViewVisibilities
    {
        public ViewVisibilities()
        {
        }

        public ViewVisibilities(ViewVisibilities source)
        {
            foreach (Type type in source.ExcludedBaseObjectTypes.OfType<Type>())
                ExcludedBaseObjectTypes.Add(type);
            ExcludedFoils.AddRange(source.ExcludedFoils);
        }

        /// <summary>Types whose objects are not shown (exact type match).</summary>
        public TypeList ExcludedBaseObjectTypes { get; } = new TypeList();

        /// <summary>Foils whose objects are not shown.</summary>
        public BaseObjectCollList ExcludedFoils { get; } = new BaseObjectCollList();

        /// <summary>Excludes every object type known to the loaded assemblies.</summary>
        public void SetNoTypesVisible()
        {
            foreach (Type type in AllBaseObjectTypes())
            {
                if (!ExcludedBaseObjectTypes.Contains(type))
                    ExcludedBaseObjectTypes.Add(type);
            }
        }

        /// <summary>Excludes every foil of the document.</summary>
        public void SetNoFoilsVisible(Document document)
        {
            if (document == null)
                return;
            foreach (BFoil foil in document.Foils.OfType<BFoil>())
            {
                if (!IsExcluded(foil))
                    ExcludedFoils.Add(foil);
            }
        }

        /// <summary>Shows the foil again.</summary>
        public void SetFoilVisible(BFoil foil)
        {
            if (foil == null)
                return;
            int count = ExcludedFoils.OfType<BaseObject>().Count(f => f == foil);
            for (int i = 0; i < count; i++)
                ExcludedFoils.Remove(foil);
        }

        public bool IsExcluded(BFoil foil) => ExcludedFoils.OfType<BaseObject>().Contains(foil);

        public bool IsVisible(BaseObject baseObject) =>
            baseObject != null && !ExcludedBaseObjectTypes.Contains(baseObject.GetType());

        private static IEnumerable<Type> AllBaseObjectTypes()
        {
            List<Type> found = new List<Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try { found.AddRange(PlugInLoader.LoadableTypes(assembly, t => t.IsClass && typeof(BaseObject).IsAssignableFrom(t))); }
                catch (Exception) { }
            }
            return found;
        }

        internal static Type FindType(string fullName)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(fullName, false);
                if (type != null)
                    return type;
            }
            return null;
        }
    }

    /// <summary>One entry of <see cref="ViewMan2D.ObjectV2DDictionary"/>: an object and its 2D objects.</summary>
    public class BaseObjectV2DObjectListPair
    {
        public BaseObjectV2DObjectListPair(BaseObject key, V2DObjectCollList value)
        {
            Key = key;
            Value = value;
        }

        public BaseObject Key { get; }
        public V2DObjectCollList Value { get; }
    }

    /// <summary>The 2D objects a view manager made for each document object, in insertion order.</summary>
    public class BaseObjectV2DObjectDictionary : IEnumerable<BaseObjectV2DObjectListPair>
    {
        private readonly Dictionary<BaseObject, BaseObjectV2DObjectListPair> pairs = new Dictionary<BaseObject, BaseObjectV2DObjectListPair>();
        private readonly List<BaseObjectV2DObjectListPair> order = new List<BaseObjectV2DObjectListPair>();

        /// <summary>The 2D objects of the object, or null if it has none here.</summary>
        public V2DObjectCollList this[BaseObject baseObject] =>
            baseObject != null && pairs.TryGetValue(baseObject, out var pair) ? pair.Value : null;

        /// <summary>The list of the object, created empty on first use.</summary>
        public V2DObjectCollList GetOrAdd(BaseObject baseObject)
        {
            if (!pairs.TryGetValue(baseObject, out var pair))
            {
                pair = new BaseObjectV2DObjectListPair(baseObject, new V2DObjectList());
                pairs.Add(baseObject, pair);
                order.Add(pair);
            }
            return pair.Value;
        }

        public void Clear()
        {
            pairs.Clear();
            order.Clear();
        }

        public IEnumerator<BaseObjectV2DObjectListPair> GetEnumerator() => order.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A view manager: turns the document's visible objects into a representation and keeps the view maps
    /// (windows) that show it.
    /// </summary>
    [Serializable]
    public abstract class ViewMan : ViewMapCollList, ISerializable, IDeserializationCallback
    {
        protected Document document;
        protected Guid viewManGuid = Guid.NewGuid();
        private double scale = 100.0;
        private bool viewManagerEnabled = true;
        [NonSerialized] private ViewVisibilities viewVisibilities = new ViewVisibilities();
        [NonSerialized] private BaseObject[] loadedExcludedFoils;

        protected ViewMan(Document document)
        {
            this.document = document;
        }

        protected ViewMan(ViewMan source)
        {
            document = source.document;
            viewManGuid = source.viewManGuid;
            scale = source.scale;
            viewManagerEnabled = source.viewManagerEnabled;
            viewVisibilities = new ViewVisibilities(source.ViewVisibilities);
        }

        protected ViewMan(SerializationInfo info, StreamingContext context)
        {
            document = (Document)info.GetValue("document", typeof(Document));
            viewManGuid = (Guid)info.GetValue("viewManGuid", typeof(Guid));
            scale = info.GetDouble("scale");
            viewVisibilities = new ViewVisibilities();
            foreach (string typeName in (string[])info.GetValue("excludedTypes", typeof(string[])))
            {
                Type type = ViewVisibilities.FindType(typeName);
                if (type != null)
                    viewVisibilities.ExcludedBaseObjectTypes.Add(type);
            }
            // The foils may not be complete yet; they are added in OnDeserialization.
            loadedExcludedFoils = (BaseObject[])info.GetValue("excludedFoils", typeof(BaseObject[]));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("document", document);
            info.AddValue("viewManGuid", viewManGuid);
            info.AddValue("scale", scale);
            info.AddValue("excludedTypes", ViewVisibilities.ExcludedBaseObjectTypes.OfType<Type>().Select(t => t.FullName).ToArray());
            info.AddValue("excludedFoils", ViewVisibilities.ExcludedFoils.OfType<BaseObject>().ToArray());
        }

        public virtual void OnDeserialization(object sender)
        {
            if (loadedExcludedFoils == null)
                return;
            foreach (BaseObject foil in loadedExcludedFoils)
            {
                if (foil != null)
                    ViewVisibilities.ExcludedFoils.Add(foil);
            }
            loadedExcludedFoils = null;
        }

        /// <summary>The document shown.</summary>
        public Document ViewManDoc { get => document; set => document = value; }

        /// <summary>The drawing scale as 1:Scale (100 = 1:100).</summary>
        public double Scale { get => scale; set => scale = value; }

        /// <summary>A disabled view manager neither rebuilds nor redraws nor takes clicks.</summary>
        public bool ViewManagerEnabled { get => viewManagerEnabled; set => viewManagerEnabled = value; }

        public ViewVisibilities ViewVisibilities => viewVisibilities ?? (viewVisibilities = new ViewVisibilities());

        /// <summary>The first view map showing this view manager (null if none).</summary>
        public IViewMap ViewMap => Count > 0 ? this[0] : null;

        /// <summary>The view of the first view map.</summary>
        public IView View => (ViewMap as ViewMap)?.View;

        /// <summary>Copy of this view manager (a new identity, no view maps).</summary>
        public abstract object Clone();

        /// <summary>Rebuilds the representation of all visible objects.</summary>
        public virtual void InsertAllObjects()
        {
        }

        /// <summary>Rebuilds (if enabled) and redraws every view map.</summary>
        public virtual void UpdateAllViews(ViewUpdateReason reason, IViewMap sender)
        {
            if (!ViewManagerEnabled)
                return;
            InsertAllObjects();
            foreach (IViewMap map in this)
                map.UpdateView(reason, sender);
        }

        /// <summary>The document's objects on foils this view manager shows, of types it shows.</summary>
        protected IEnumerable<BaseObject> VisibleObjects()
        {
            if (document == null)
                yield break;
            foreach (BFoil foil in document.Foils.OfType<BFoil>().ToList())
            {
                if (ViewVisibilities.IsExcluded(foil))
                    continue;
                // A view's own foil shows only in the views it belongs to.
                if (foil is BView2D && !this.Any(map => map.ViewFoil == foil))
                    continue;
                foreach (BaseObject baseObject in foil.BaseObjectList.OfType<BaseObject>().ToList())
                {
                    if (ViewVisibilities.IsVisible(baseObject))
                        yield return baseObject;
                }
            }
        }
    }

    /// <summary>A view manager drawing the document in 2D: objects become V2D objects in view coordinates.</summary>
    [Serializable]
    public abstract class ViewMan2D : ViewMan
    {
        /// <summary>World to view coordinates (view x right, y up, z towards the viewer).</summary>
        protected Matrix4 viewTransformation;
        [NonSerialized] private BaseObjectV2DObjectDictionary objectV2DDictionary = new BaseObjectV2DObjectDictionary();

        protected ViewMan2D(Document document, Matrix4 viewTransformation) : base(document)
        {
            this.viewTransformation = viewTransformation ?? Matrix4.identityMatrix;
        }

        protected ViewMan2D(ViewMan2D source) : base(source)
        {
            viewTransformation = source.viewTransformation;
        }

        protected ViewMan2D(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            viewTransformation = (Matrix4)info.GetValue("viewTransformation", typeof(Matrix4));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("viewTransformation", viewTransformation);
        }

        /// <summary>Every shown object with the 2D objects made for it.</summary>
        public BaseObjectV2DObjectDictionary ObjectV2DDictionary =>
            objectV2DDictionary ?? (objectV2DDictionary = new BaseObjectV2DObjectDictionary());

        /// <summary>The plane the view looks at (its normal points towards the viewer).</summary>
        public Plane ViewPlane =>
            new Plane(ViewManCtoWC(new Vector3(0, 0, 0)), ViewManCtoWC(new Vector3(1, 0, 0)), ViewManCtoWC(new Vector3(0, 1, 0)));

        public Vector3 WCtoViewManC(Vector3 worldPoint)
        {
            var poly = new Poly3();
            poly.Points.Add(new Vector3(worldPoint));
            poly.Transform(viewTransformation);
            return poly.Points[0];
        }

        public Poly3 WCtoViewManC(Poly3 worldPoly)
        {
            var poly = new Poly3(worldPoly);
            poly.Transform(viewTransformation);
            return poly;
        }

        /// <summary>View coordinates back to world coordinates (the inverse of <see cref="WCtoViewManC(Vector3)"/>).</summary>
        public Vector3 ViewManCtoWC(Vector3 viewPoint)
        {
            // The affine map p -> o + x*ex + y*ey + z*ez is read off the images of the origin and the unit points.
            var basis = new Poly3();
            basis.Points.Add(new Vector3(0, 0, 0));
            basis.Points.Add(new Vector3(1, 0, 0));
            basis.Points.Add(new Vector3(0, 1, 0));
            basis.Points.Add(new Vector3(0, 0, 1));
            basis.Transform(viewTransformation);
            Vector3 o = basis.Points[0];
            double[] ex = { basis.Points[1].x - o.x, basis.Points[1].y - o.y, basis.Points[1].z - o.z };
            double[] ey = { basis.Points[2].x - o.x, basis.Points[2].y - o.y, basis.Points[2].z - o.z };
            double[] ez = { basis.Points[3].x - o.x, basis.Points[3].y - o.y, basis.Points[3].z - o.z };
            double[] b = { viewPoint.x - o.x, viewPoint.y - o.y, viewPoint.z - o.z };

            double det = Det(ex, ey, ez);
            if (Math.Abs(det) > 1e-12)
            {
                // Cramer's rule.
                return new Vector3(Det(b, ey, ez) / det, Det(ex, b, ez) / det, Det(ex, ey, b) / det);
            }
            // A projecting transformation: solve in the view's x/y only, on world z = 0.
            double det2 = ex[0] * ey[1] - ex[1] * ey[0];
            if (Math.Abs(det2) < 1e-12)
                return new Vector3(viewPoint.x, viewPoint.y, 0);
            return new Vector3((b[0] * ey[1] - b[1] * ey[0]) / det2, (ex[0] * b[1] - ex[1] * b[0]) / det2, 0);
        }

        private static double Det(double[] c0, double[] c1, double[] c2) =>
            c0[0] * (c1[1] * c2[2] - c2[1] * c1[2])
            - c1[0] * (c0[1] * c2[2] - c2[1] * c0[2])
            + c2[0] * (c0[1] * c1[2] - c1[1] * c0[2]);

        /// <summary>Adds a polygon for the object: the world polygon in view coordinates, with the given line and fill.</summary>
        public void InsertPoly3(BaseObject owner, Poly3 polygon, LineProperties lineProps, HatchFillProperties fillProps, V2DObjectBehaviorFlags flags)
        {
            InsertPolygon(owner, polygon, lineProps, fillProps, flags);
        }

        protected void InsertPolygon(BaseObject owner, Poly3 polygon, LineProperties lineProps, HatchFillProperties fillProps, V2DObjectBehaviorFlags flags)
        {
            if (owner == null || polygon == null)
                return;
            var poly2 = new Poly2();
            foreach (Vector3 p in WCtoViewManC(polygon).Points)
                poly2.Points.Add(new Vector2(p.x, p.y));
            var v2d = new V2DPolygon(poly2, fillProps, lineProps, flags) { Owner = owner };
            ObjectV2DDictionary.GetOrAdd(owner).Add(v2d);
        }

        /// <summary>Adds ready-made 2D objects (view coordinates) for the object, e.g. a symbol's or a text's.</summary>
        public void AddV2DObjects(BaseObject owner, V2DObjectCollList objects)
        {
            if (owner == null || objects == null)
                return;
            V2DObjectCollList list = ObjectV2DDictionary.GetOrAdd(owner);
            foreach (V2DObject v2d in objects)
            {
                v2d.Owner = owner;
                list.Add(v2d);
            }
        }

        /// <summary>Clears the dictionary and asks every visible object for its 2D representation.</summary>
        public override void InsertAllObjects()
        {
            ObjectV2DDictionary.Clear();
            foreach (BaseObject baseObject in VisibleObjects())
            {
                try
                {
                    InsertObject(baseObject);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Insert2DRep of " + baseObject.GetType().Name + " failed: " + ex);
                }
            }
        }

        /// <summary>Builds the 2D representation of one object.</summary>
        protected virtual void InsertObject(BaseObject baseObject)
        {
            baseObject.Insert2DRep(this);
        }
    }

    /// <summary>The plan (top) view manager.</summary>
    [Serializable]
    public class ViewManTopView : ViewMan2D
    {
        public ViewManTopView(Document doc, Matrix4 viewTrans) : base(doc, viewTrans)
        {
        }

        public ViewManTopView(ViewManTopView source) : base(source)
        {
        }

        public ViewManTopView(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override object Clone()
        {
            return new ViewManTopView(this) { viewManGuid = Guid.NewGuid() };
        }

        /// <summary>Creates the view map through which a window shows this view manager.</summary>
        public virtual IViewMap CreateViewMap(IView view)
        {
            return new ViewMap2D(view, this);
        }

        /// <summary>
        /// The fill a wall or floor gets in this view; null leaves the object's own fill. The default is the
        /// object's own fill (its first Filled2DProperties).
        /// </summary>
        public virtual HatchFillProperties GetFillProperties(BaseObject baseObject)
        {
            if (!(baseObject is BaseWall) && !(baseObject is BaseFloor))
                return null;
            return baseObject.Properties?.OfType<Filled2DProperties>().FirstOrDefault()?.FillProps;
        }

        protected override void InsertObject(BaseObject baseObject)
        {
            base.InsertObject(baseObject);
            if (!(baseObject is BaseWall) && !(baseObject is BaseFloor))
                return;
            HatchFillProperties fill = GetFillProperties(baseObject);
            V2DObjectCollList list = ObjectV2DDictionary[baseObject];
            if (fill == null || list == null)
                return;
            foreach (V2DPolygon polygon in list.OfType<V2DPolygon>())
                polygon.FillProps = fill;
        }
    }

    /// <summary>A section view manager; its polygons can be inserted without clipping.</summary>
    [Serializable]
    public class ViewManSection : ViewMan2D
    {
        public ViewManSection(ViewManSection source) : base(source)
        {
        }

        public ViewManSection(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override object Clone()
        {
            return new ViewManSection(this) { viewManGuid = Guid.NewGuid() };
        }

        /// <summary>Like InsertPoly3, but the polygon is not clipped at the section plane.</summary>
        public void InsertPoly3NoClip(BaseObject owner, Poly3 polygon, LineProperties lineProps, HatchFillProperties fillProps, V2DObjectBehaviorFlags flags)
        {
            InsertPolygon(owner, polygon, lineProps, fillProps, flags);
        }
    }

    /// <summary>A 3D view manager: asks every visible object for its 3D representation.</summary>
    [Serializable]
    public class ViewMan3D : ViewMan
    {
        public ViewMan3D(ViewMan3D source) : base(source)
        {
        }

        public ViewMan3D(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override object Clone()
        {
            return new ViewMan3D(this) { viewManGuid = Guid.NewGuid() };
        }

        public override void InsertAllObjects()
        {
            foreach (BaseObject baseObject in VisibleObjects())
                baseObject.Insert3DRep(this);
        }
    }
}
