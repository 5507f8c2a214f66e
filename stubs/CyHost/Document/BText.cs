// Part of the stand-in CAD host: stands in for the host's text object (BText): a TextProperties text placed at the
// origin of the object's transformation.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    [Serializable]
    public class BText : BaseObject
    {
        /// <summary>The view the text was made in (its size may depend on the view's scale); not saved.</summary>
        [NonSerialized] private IView view;

        /// <summary>
        /// A text at <paramref name="position"/> with the given format; with <paramref name="cloneProperties"/>
        /// the object keeps a copy of the properties, otherwise the given instance.
        /// </summary>
        public BText(Document doc, IView view, bool viewSpecific, Vector3 position, TextProperties properties, bool cloneProperties)
            : base(doc)
        {
            if (properties == null)
                throw new ArgumentNullException(nameof(properties));
            this.view = view;
            objectViewSpecific = viewSpecific;
            transformation.MoveTo(position);
            objectProps.Add(cloneProperties ? (TextProperties)properties.Clone() : properties);
        }

        public BText(BText source) : base(source)
        {
            view = source.view;
        }

        protected BText(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        private TextProperties TextProps => objectProps.GetTypedObject(typeof(TextProperties)) as TextProperties;

        /// <summary>The text as a V2DText at the placement point, sized for the view manager's view.</summary>
        public override void Insert2DRep(ViewMan2D viewMan)
        {
            TextProperties props = TextProps;
            if (viewMan == null || props == null || string.IsNullOrEmpty(props.Text))
                return;
            double width = 0.0, height = 0.0;
            props.UpdateWorldDimensions(viewMan.View ?? view, ref width, ref height);
            Vector3 position = viewMan.WCtoViewManC(transformation.Origin);
            V2DObjectList rep = new V2DObjectList();
            rep.Add(new V2DText(new Vector2(position.x, position.y), props.Text, props.Font, width, height,
                props.TextData.Scaled, 0.0, props.Color, 1, props.TextData.HAlign, props.TextData.VAlign,
                V2DObjectBehaviorFlags.None, 10));
            viewMan.AddV2DObjects(this, rep);
        }
    }
}
