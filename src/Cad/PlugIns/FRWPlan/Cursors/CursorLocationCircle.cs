/*
 * Shows a circle preview for the location circle tool in 2D views, centred on the cursor point
 * with a diameter equal to the location width. Width comes from the application's stored location
 * properties, or from new defaults if none are found.
 */
using System.Drawing;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyCore;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.Tools;

namespace Cad.PlugIns.FRWPlan.Cursors {
    public class CursorLocationCircle : Cursor
    {
        #region constructor
        // ---------------------------------------------------------------
        public CursorLocationCircle(Tool Tool)
            : base(Tool)
        {
        }
        #endregion constructor

        #region public methods
        public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
        {
            if (!(viewMap is ViewMap2D)) {
                return;
            }

            Lines3DClear();
            if (Tool is ToolLocationCircle) {
                FEPLocationProperties locationProperties = (CyCore.Application.BaseProps
                    .FindBasePropertiesList(typeof(FEPLocation), 0).GetTypedObject(typeof(FEPLocationProperties)) as FEPLocationProperties) ?? new FEPLocationProperties(typeof(FEPLocation), 0);
        // The radius is half the width: a width of 60 gives a circle of radius 30 around the
        // cursor.
        Poly3 circle = new CyMath.Geo3D.Circle3(point, locationProperties.Width / 2, Vector3.unitZ).Discretize();
                Lines3DAddPoly(circle);
                // The circle already lies in world coordinates, so the base draws it with a zero
                // offset.
                base.Draw(graphics, viewMap, Vector3.zeroVector);
            }
        }
        #endregion public methods
    }
}
