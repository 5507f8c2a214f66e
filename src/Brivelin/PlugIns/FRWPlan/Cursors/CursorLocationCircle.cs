/*
 * Draws a circle preview at the mouse, only in 2D views and only for a ToolLocationCircle. Its
 * size comes from the width in the application's FEPLocation base properties, or from a default
 * properties object when none is found.
 */
using System.Drawing;
using Brivelin.CyAEC;
using Brivelin.CyCore;
using Brivelin.CyCore.Cursors;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;
using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.Tools;

namespace Brivelin.PlugIns.FRWPlan.Cursors
{
    public class CursorLocationCircle : Cursor
    {
        public CursorLocationCircle(Tool Tool) : base(Tool)
        {
        }

        public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
        {
            if (!(viewMap is ViewMap2D))
            {
                // if this cursor is not drawed in 2D, do not draw it!
                return;
            }

            // The collection is cleared before the tool check, so any other tool type leaves it
            // empty and draws nothing.
            Lines3DClear();
            if (Tool is ToolLocationCircle)
            {
                FEPLocationProperties _FEPLProps = Application.BaseProps.FindBasePropertiesList(typeof(FEPLocation), 0).GetTypedObject(typeof(FEPLocationProperties)) as Base.FEPLocationProperties ?? new FEPLocationProperties(typeof(FEPLocation), 0);

                // The radius is half the width and the normal is +Z, so the circle lies flat in
                // plan; Width 3 gives radius 1.5, discretised into a polygon.
                Poly3 _Loc = new Circle3(point, _FEPLProps.Width / 2, Vector3.unitZ).Discretize();

                Lines3DAddPoly(_Loc);
                base.Draw(graphics, viewMap, Vector3.zeroVector);
            }
        }
    }
}
