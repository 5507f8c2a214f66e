// Part of the stand-in CAD host: stands in for the host's n-point tool, which collects the clicked
// points until it has its number of points.

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class ToolNPoints : Tool
  {
    private readonly int numberOfPoints;
    private readonly Vector3List points = new Vector3List();
    private int count;

    public ToolNPoints(Document doc, BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode, int numberOfPoints)
      : base(doc, foil, undoText, cursor, exclusiveMode)
    {
      this.numberOfPoints = numberOfPoints;
    }

    /// <summary>The points collected so far.</summary>
    public Vector3List Points => points;

    /// <summary>The number of points collected so far (the tool resets it to start again).</summary>
    public int Count
    {
      get { return count; }
      set { count = value; }
    }

    /// <summary>Adds the point; a click after the last point starts a new set.</summary>
    protected override Result TransferPoint(Vector3 point)
    {
      base.TransferPoint(point);
      if (count >= numberOfPoints)
      {
        points.Clear();
        count = 0;
      }
      points.Add(new Vector3(point));
      count++;
      return Result.DEFAULT;
    }

    internal override void ResetPoints()
    {
      points.Clear();
      count = 0;
    }
  }
}
