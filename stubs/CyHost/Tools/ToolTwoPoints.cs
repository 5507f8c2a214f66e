// Part of the stand-in CAD host: stands in for the host's two-point tool, which counts the clicks
// and keeps the first one as the start point.

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class ToolTwoPoints : Tool
  {
    /// <summary>Points collected so far (0, 1 or 2).</summary>
    protected internal int count;
    protected internal Vector3 startPoint;
    private Vector3 endPoint;
    /// <summary>With sequenced points the end of one pair starts the next.</summary>
    private readonly bool sequenced;

#if BRIVELIN
    public ToolTwoPoints(Document doc, BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode)
      : base(doc, foil, undoText, cursor, exclusiveMode)
    {
    }
#else
    public ToolTwoPoints(Document doc, BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode, bool sequenced)
      : base(doc, foil, undoText, cursor, exclusiveMode)
    {
      this.sequenced = sequenced;
    }
#endif

    public int Count => count;

    public Vector3 StartPoint => startPoint;

    /// <summary>The first click sets the start point, the second completes the pair.</summary>
    protected override Result TransferPoint(Vector3 point)
    {
      base.TransferPoint(point);
      if (count >= 2)
      {
        if (sequenced && endPoint != null)
        {
          startPoint = endPoint;
          count = 1;
        }
        else
        {
          count = 0;
        }
      }
      count++;
      if (count == 1)
      {
        startPoint = new Vector3(point);
        endPoint = null;
      }
      else
      {
        endPoint = new Vector3(point);
      }
      return Result.DEFAULT;
    }

    internal override void ResetPoints()
    {
      count = 0;
      startPoint = null;
      endPoint = null;
    }
  }
}
