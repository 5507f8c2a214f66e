// Part of the stand-in CAD host: stands in for the host's one-point tool (every click is one point),
// with the cycling offsets ("toggle offsets") between the click and the placed object.
using WF = System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class ToolOnePoint : Tool
  {
    /// <summary>Offsets to add to the clicked point; Space cycles through them.</summary>
    protected internal Vector3List toggleOffsets = new Vector3List();
    private int toggleIndex;

    public ToolOnePoint(Document doc, BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode)
      : base(doc, foil, undoText, cursor, exclusiveMode)
    {
    }

    public BFoil Foil => foil;

    /// <summary>The preview cursor (settable: a tool can change its preview while active).</summary>
    public Cursor Cursor
    {
      get { return cursor; }
      set { cursor = value; }
    }

    /// <summary>The offset chosen from toggleOffsets (a zero vector when there are none).</summary>
    public Vector3 ToggleOffset
    {
      get
      {
        if (toggleOffsets.Count == 0)
        {
          return new Vector3(0.0, 0.0, 0.0);
        }
        return new Vector3(toggleOffsets[toggleIndex % toggleOffsets.Count]);
      }
    }

    public override Result OnKeyDown(object sender, WF.KeyEventArgs e, IViewMapGeo viewMap)
    {
      if (e.KeyCode == WF.Keys.Space && toggleOffsets.Count > 1)
      {
        toggleIndex = (toggleIndex + 1) % toggleOffsets.Count;
        return Result.DEFAULT;
      }
      return base.OnKeyDown(sender, e, viewMap);
    }
  }
}
