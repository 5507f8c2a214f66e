// Part of the stand-in CAD host: stands in for the host's dimension line object (BMeasureLine).
#if BRIVELIN
namespace Brivelin.CyCore.Measurement
#else
namespace Cad.CyCore.Measurement
#endif
{
    /// <summary>A dimension line from start to end, drawn as an open polyline.</summary>
    [Serializable]
    public class BMeasureLine : BaseObject
    {
        public BMeasureLine(Document doc, Vector3 start, Vector3 end) : base(doc)
        {
            hg = new Poly3();
            hg.Points.Add(new Vector3(start));
            hg.Points.Add(new Vector3(end));
        }

        protected BMeasureLine(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
