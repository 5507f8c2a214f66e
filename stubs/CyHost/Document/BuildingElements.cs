// Part of the stand-in CAD host: stands in for the host's building elements (walls, floors/rooms, openings, stairs,
// supports, 2D polygons, text labels). Each keeps its outline in hg and its line and fill in a Filled2DProperties.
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

        /// <summary>The wall's outline.</summary>
        public Poly3 Outline => hg;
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

    /// <summary>A door, drawn by its outline.</summary>
    [Serializable]
    public class BaseDoor : BaseObject
    {
        public BaseDoor(Document doc, Poly3 outline) : base(doc)
        {
            hg = ElementStyle.ClosedCopy(outline);
            objectProps.Add(ElementStyle.Create(typeof(BaseDoor), FillStyle.Solid, Color.White, Color.Black));
        }

        protected BaseDoor(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>A window, drawn by its outline.</summary>
    [Serializable]
    public class BaseWindow : BaseObject
    {
        public BaseWindow(Document doc, Poly3 outline) : base(doc)
        {
            hg = ElementStyle.ClosedCopy(outline);
            objectProps.Add(ElementStyle.Create(typeof(BaseWindow), FillStyle.Solid, Color.White, Color.Black));
        }

        protected BaseWindow(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>A window construction (frame), drawn by its outline.</summary>
    [Serializable]
    public class BaseWindowConstruction : BaseObject
    {
        public BaseWindowConstruction(Document doc, Poly3 outline) : base(doc)
        {
            hg = ElementStyle.ClosedCopy(outline);
            objectProps.Add(ElementStyle.Create(typeof(BaseWindowConstruction), FillStyle.Empty, Color.White, Color.Black));
        }

        protected BaseWindowConstruction(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>A stair, drawn by its outline.</summary>
    [Serializable]
    public class BaseStair : BaseObject
    {
        public BaseStair(Document doc, Poly3 outline) : base(doc)
        {
            hg = ElementStyle.ClosedCopy(outline);
            objectProps.Add(ElementStyle.Create(typeof(BaseStair), FillStyle.Empty, Color.White, Color.Black));
        }

        protected BaseStair(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>A support (column), drawn by its outline.</summary>
    [Serializable]
    public class BaseSupport : BaseObject
    {
        public BaseSupport(Document doc, Poly3 outline) : base(doc)
        {
            hg = ElementStyle.ClosedCopy(outline);
            objectProps.Add(ElementStyle.Create(typeof(BaseSupport), FillStyle.Solid, Color.DimGray, Color.Black));
        }

        protected BaseSupport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>A 2D polygon (open or closed as given).</summary>
    [Serializable]
    public class BasePoly : BaseObject
    {
        public BasePoly(Document doc, Poly3 polygon) : base(doc)
        {
            hg = polygon == null ? new Poly3() : new Poly3(polygon);
            objectProps.Add(ElementStyle.Create(typeof(BasePoly), FillStyle.Empty, Color.White, Color.Black));
        }

        protected BasePoly(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>A text label that belongs to another object (e.g. a room name).</summary>
    [Serializable]
    public class BChildTextLabel : BaseObject
    {
        public BChildTextLabel(Document doc) : base(doc)
        {
        }

        protected BChildTextLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
