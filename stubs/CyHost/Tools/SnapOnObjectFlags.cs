// Part of the stand-in CAD host: stands in for the host's flags saying where a tool's points snap on
// objects (union of both hosts' names).

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  [Flags]
  public enum SnapOnObjectFlags
  {
    None = 0,
    Corner = 1,
    Line = 2,
    NetPoints = 4,
    LineCenterPoints = 8,
  }
}
