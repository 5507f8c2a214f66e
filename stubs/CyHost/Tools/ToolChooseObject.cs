// Part of the stand-in CAD host: stands in for the host's tool that picks an object of given types
// under the mouse (currentObject) and hands the click to TransferPoint.
using WF = System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class ToolChooseObject : Tool
  {
    protected internal ObjectDetectionArgs detectionArgs;
    /// <summary>The detected object under the mouse (null if none).</summary>
    protected internal BaseObject currentObject;
    /// <summary>The object the tool chose.</summary>
    protected internal BaseObject resultingObject;
    protected bool simplifiedRepresentation;

    public ToolChooseObject(Document doc, BFoil foil, string undoText, bool simplifiedRepresentation)
      : base(doc, foil, undoText, null, ExclusiveMode.None)
    {
      this.simplifiedRepresentation = simplifiedRepresentation;
      detectionArgs = new ObjectDetectionArgs(new TypeList(new Type[] { typeof(BaseObject) }));
      base.cursor = new CursorChooseObject(this);
    }

    public BaseObject CurrentObject => currentObject;

    public override Result OnMouseMove(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      Detect(e, viewMap);
      return base.OnMouseMove(sender, e, viewMap);
    }

    public override Result OnMouseDown(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      Detect(e, viewMap);
      return base.OnMouseDown(sender, e, viewMap);
    }

    /// <summary>Takes the detected object as the result; without one the tool keeps asking.</summary>
    protected override Result TransferPoint(Vector3 point)
    {
      base.TransferPoint(point);
      if (currentObject == null)
      {
        return Result.NoOp;
      }
      resultingObject = currentObject;
      return Result.Success;
    }

    private void Detect(WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      if (!AcceptsViewMap(viewMap))
      {
        currentObject = null;
        return;
      }
      ObjectDetectionArgs args = detectionArgs;
      currentObject = ToolViewGeometry.HitTest(viewMap, e.Location,
        obj => args == null || args.Matches(obj), args?.ActiveFoil);
    }
  }
}
