// Part of the stand-in CAD host: stands in for the host's building elements (walls, floors/rooms, and the types
// the plug-in only filters by). Walls and floors keep their outline in hg and their line and fill in a Filled2DProperties.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>Creates the line-and-fill properties an element is drawn with.</summary>
    internal static class ElementStyle
    {
        public static Filled2DProperties Create(Type elementType, FillStyle fillStyle, Color fillColor, Color lineColor)
        {
            Filled2DProperties props = new Filled2DProperties(elementType, 0, Filled2DType.Polygon);
            props.FillProps.FillStyle = fillStyle;
            props.FillProps.FillColor = fillColor;
            props.LineProps.Color = lineColor;
            return props;
        }

        /// <summary>A closed copy of the outline (an empty polygon for null).</summary>
        public static Poly3 ClosedCopy(Poly3 outline)
        {
            Poly3 copy = outline == null ? new Poly3() : new Poly3(outline);
            copy.Closed = true;
            return copy;
        }
    }

    /// <summary>A wall: its outline is the axis from start to end widened by the thickness.</summary>
    [Serializable]
    public class BaseWall : BaseObject
    {
        public BaseWall(Document doc, Vector3 start, Vector3 end, double thickness) : base(doc)
        {
            double dx = end.x - start.x, dy = end.y - start.y;
            double length = Math.Sqrt(dx * dx + dy * dy);
            if (length <= 0)
                throw new ArgumentException("A wall needs two different points.");
            // Half the thickness to each side of the axis, perpendicular to it in the x/y plane.
            double ox = -dy / length * thickness / 2, oy = dx / length * thickness / 2;
            hg = new Poly3 { Closed = true };
            hg.Points.Add(new Vector3(start.x + ox, start.y + oy, start.z));
            hg.Points.Add(new Vector3(end.x + ox, end.y + oy, end.z));
            hg.Points.Add(new Vector3(end.x - ox, end.y - oy, end.z));
            hg.Points.Add(new Vector3(start.x - ox, start.y - oy, start.z));
            transformation.MoveTo(start);
            objectProps.Add(ElementStyle.Create(typeof(BaseWall), FillStyle.Solid, Color.Gray, Color.Black));
        }

        protected BaseWall(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>A floor (room): its contour.</summary>
    [Serializable]
    public class BaseFloor : BaseObject
    {
        public BaseFloor(Document doc, Poly3 contour) : base(doc)
        {
            hg = ElementStyle.ClosedCopy(contour);
            transformation.MoveTo(hg.GetCenter());
            objectProps.Add(ElementStyle.Create(typeof(BaseFloor), FillStyle.Empty, Color.White, Color.DarkGray));
        }

        protected BaseFloor(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public Poly3 Contour => hg;
    }

    // Element types the plug-in names only in its type filters; the stand-in's plans hold none of them.
    [Serializable] public class BaseDoor : BaseObject { protected BaseDoor(Document doc) : base(doc) { } }
    [Serializable] public class BaseWindow : BaseObject { protected BaseWindow(Document doc) : base(doc) { } }
    [Serializable] public class BaseWindowConstruction : BaseObject { protected BaseWindowConstruction(Document doc) : base(doc) { } }
    [Serializable] public class BaseStair : BaseObject { protected BaseStair(Document doc) : base(doc) { } }
    [Serializable] public class BaseSupport : BaseObject { protected BaseSupport(Document doc) : base(doc) { } }
    [Serializable] public class BasePoly : BaseObject { protected BasePoly(Document doc) : base(doc) { } }
    [Serializable] public class BChildTextLabel : BaseObject { protected BChildTextLabel(Document doc) : base(doc) { } }
}
