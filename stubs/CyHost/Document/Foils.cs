// Part of the stand-in CAD host: stands in for the host's groups and foils (BGroup, BFoil, BFoilAEC, BView2D).
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>An object holding further objects.</summary>
    [Serializable]
    public class BGroup : BaseObject
    {
        private const string KeyObjects = "BGroup.Objects";

        protected BaseObjectCollList baseObjectList = new BaseObjectCollList();

        public BGroup(Document doc) : base(doc)
        {
        }

        /// <summary>Copy without the contained objects (they belong to the source).</summary>
        public BGroup(BGroup source) : base(source)
        {
        }

        protected BGroup(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Only the reference is taken here; the list's contents are complete once loading has finished.
            baseObjectList = (BaseObjectCollList)info.GetValue(KeyObjects, typeof(BaseObjectCollList)) ?? new BaseObjectCollList();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(KeyObjects, baseObjectList);
        }

        /// <summary>The contained objects (the document's live list for a foil).</summary>
        public BaseObjectCollList BaseObjectList => baseObjectList;

        protected override void CopyMembersDeep()
        {
            base.CopyMembersDeep();
            baseObjectList = new BaseObjectCollList();
        }
    }

    /// <summary>A foil (layer) of a document: the objects on it and its properties.</summary>
    [Serializable]
    public class BFoil : BGroup
    {
        private const string KeyName = "BFoil.Name";

        private string name;

        public BFoil(Document doc, string name) : base(doc)
        {
            this.name = name ?? string.Empty;
        }

        public BFoil(BFoil source) : base(source)
        {
            name = source.name;
        }

        protected BFoil(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            name = info.GetString(KeyName);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(KeyName, name);
        }

        public string Name
        {
            get => name;
            set => name = value ?? string.Empty;
        }

        public override string GetTypeName(TypeNameCase nameCase) => name;

        public override string ToString() => name;
    }

    /// <summary>The foil of a building story.</summary>
    [Serializable]
    public class BFoilAEC : BFoil
    {
        private const string KeyStory = "BFoilAEC.Story";

        private BStory story;

        /// <summary>A story foil; without a name it is named after the story.</summary>
        public BFoilAEC(Document doc, BStory story, string name = null)
            : base(doc, name ?? story?.Props.ObjectName)
        {
            this.story = story;
        }

        protected BFoilAEC(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            story = (BStory)info.GetValue(KeyStory, typeof(BStory));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(KeyStory, story);
        }

        public BStory Story => story;
    }

    /// <summary>
    /// The own foil of a 2D view: it holds the view's properties and the objects drawn only in that view. The view
    /// (window) is not saved; after loading, OnDeserializationFinished runs once the new window's view is set
    /// through <see cref="View"/>.
    /// </summary>
    [Serializable]
    public class BView2D : BFoil
    {
        protected IView view;
        private WorkingPlane workingPlane;
        [NonSerialized] private bool deserializationFinishPending;

        public BView2D(IView view, Document doc, string name, WorkingPlane workingPlane) : base(doc, name)
        {
            this.view = view;
            this.workingPlane = workingPlane;
        }

        /// <summary>As above; the entries of <paramref name="propsList"/> are added to the properties.</summary>
        public BView2D(IView view, Document doc, string name, WorkingPlane workingPlane, IList propsList)
            : this(view, doc, name, workingPlane)
        {
            if (propsList != null)
            {
                foreach (object props in propsList)
                    objectProps.Add(props);
            }
        }

        public BView2D(BView2D source) : base(source)
        {
            view = source.view;
            workingPlane = source.workingPlane;
        }

        protected BView2D(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The view showing this foil. Set it when a window for the foil exists; after loading this runs the
        /// pending OnDeserializationFinished (so the view's ViewMap and ViewForm must be set before).
        /// </summary>
        public IView View
        {
            get => view;
            set
            {
                view = value;
                if (view != null && deserializationFinishPending)
                {
                    deserializationFinishPending = false;
                    OnDeserializationFinished();
                }
            }
        }

        /// <summary>True if the view shows a section (its view manager is a section view manager).</summary>
        public bool IsSectionView => view?.ViewMap?.ViewMan is ViewManSection;

        /// <summary>The picture for the document tree; the plain view has none.</summary>
        public virtual Image CreateTreeImage()
        {
            return null;
        }

        /// <summary>Loading: OnDeserializationFinished waits until a view is set.</summary>
        internal bool DeserializationFinishPending
        {
            get => deserializationFinishPending;
            set => deserializationFinishPending = value;
        }
    }
}
