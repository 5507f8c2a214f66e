// Part of the stand-in CAD host: stands in for the FillStyle enum (the names of both host variants).
#if BRIVELIN
namespace Brivelin.CyGUI.Drawing
#else
namespace Cad.CyGUI.Drawing
#endif
{
    /// <summary>How an area is filled. Solid/FillSolid: one colour; Hatch/Hatched: a hatch pattern; Image/Texture: an image (or the colour without one); Empty: not filled.</summary>
    public enum FillStyle
    {
        Empty,
        Solid,
        Hatch,
        Image,
        FillSolid,
        Hatched,
        Texture,
    }
}
