// Part of the stand-in CAD host: stands in for the host's dimension line object (BMeasureLine).
#if BRIVELIN
namespace Brivelin.CyCore.Measurement
#else
namespace Cad.CyCore.Measurement
#endif
{
    /// <summary>A dimension line; the plug-in only hides this type in its views.</summary>
    [Serializable]
    public class BMeasureLine : BaseObject
    {
        protected BMeasureLine(Document doc) : base(doc)
        {
        }
    }
}
