// Part of the stand-in CAD host: stands in for the host's description of which objects a picking
// tool detects under the mouse.

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class ObjectDetectionArgs
  {
    public ObjectDetectionArgs(TypeList types)
    {
      Types = types;
    }

    /// <summary>The detected object types (an object matches its type or a base type in the list).</summary>
    public TypeList Types { get; }

    /// <summary>The foil whose objects are preferred when several are under the mouse.</summary>
    public BFoil ActiveFoil { get; set; }

    public bool Matches(BaseObject obj)
    {
      if (obj == null)
      {
        return false;
      }
      if (Types == null)
      {
        return true;
      }
      for (Type t = obj.GetType(); t != null; t = t.BaseType)
      {
        if (Types.Contains(t))
        {
          return true;
        }
      }
      return false;
    }
  }
}
