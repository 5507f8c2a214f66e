/*
 * Places a circular location marker at each point the user picks. The constructor fills a
 * one-entry properties list with the location properties registered with the application, or with
 * defaults, and binds the tool's cursor. Every pick goes to CreateOnTransferPoint, which records
 * the point on the properties, discretizes a circle whose diameter is the configured width, and
 * inserts the marker on the active foil. Insertion runs with the view managers disabled, and a
 * failure logs the error and removes a marker that already reached the document.
 */
using Cad.CyAEC;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyCore.V2D;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.CyUtil.Windows.Forms;
using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.Cursors;
using System;
using System.Collections.Generic;
// ReSharper disable ExpressionIsAlwaysNull

namespace Cad.PlugIns.FRWPlan.Tools
{
    public class ToolLocationCircle : ToolOnePoint
    {
        #region Private Members

        /// <summary>
        /// The location properties
        /// </summary>
        private readonly BasePropertiesCollList propertiesList;       
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolLocationCircle"/> class
        /// </summary>
        /// <param name="doc">The Document</param>
        public ToolLocationCircle(Document doc, BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode) : 
            base(doc, foil, undoText, cursor, exclusiveMode)
        {
            FEPLocationProperties locationProperties = (FEPLocationProperties)Cad.CyCore.Application.BaseProps.FindBaseProperties(typeof(FEPLocation), 0) ??
                                                          new FEPLocationProperties(typeof(FEPLocation), 0);
            propertiesList = new BasePropertiesCollList();
            propertiesList.Add(locationProperties);

            this.cursor = new CursorLocationCircle(this);
        }

        /// <summary>
        /// Wird an den Editor übergeben
        /// </summary>
        /// <param name="point">The 3-D point</param>
        /// <returns></returns>
        protected override Result TransferPoint(Vector3 point)
        {
            CreateOnTransferPoint(point);              
            // Each pick creates one marker, after which the tool reports CreateNextOneWithReset to
            // its base.
            return Result.CreateNextOneWithReset;
        }

        /// <summary>
        /// Wird an den Editor übergeben
        /// </summary>
        /// <param name="point">The 3-D point.</param>
        /// <returns></returns>
        void CreateOnTransferPoint(Vector3 point)
        {
            // The finally block turns the view managers back on only when this call returned true.
            var deactivateViewMan = document.DisableAllViewMans(ViewManEnableToggleFlags.EnableArcWorld);

            FEPLocation location = null;
            try
            {
                CyCore.BFoil curFoil;
                curFoil = CurrentViewMap.ActiveFoil;
                // When a start view map is set, its active foil wins over the current view map's.
                if (StartViewMap != null)
                    curFoil = StartViewMap.ActiveFoil;

                var story = Cad.CyAEC.AECManager.GetStoryFromFoil(document, curFoil);
                // The story is only required to exist here; a missing story is caught below,
                // logged, and nothing is inserted.
                if (story == null)
                    throw new BaseNullReferenceException("No current story available!");

                // The marker takes the properties of the tool's own list, the ones its properties
                // panel shows.
                FEPLocationProperties locationProperties = propertiesList.GetTypedObject(typeof(FEPLocationProperties)) as FEPLocationProperties ??
                                                      new FEPLocationProperties(typeof(FEPLocation), 0);

                locationProperties.StartPoint = new Vector2(point);                     
                
                // The circle is centred on the picked 3-D point, around the z axis, with radius
                // Width / 2; for example, Width 1.0 gives radius 0.5 at the point's own height.
                var basePoly = new Circle3(point, locationProperties.Width / 2, Vector3.unitZ).Discretize();
                if (basePoly == null)
                    return;

                location = new FEPLocation(document, false, basePoly, locationProperties, true, true);
                
                document.Insert(location, curFoil, undoText);
            }
            catch (Exception ex)
            {
                Logging.Log(this, ex);
                // Only a marker that was built and is found in the document by its GUID is taken
                // back: one undo entry is dropped and the marker is removed without undo.
                if (location != null && document.FindBaseObjectByGuid(location.ObjectGuid) != null)
                {
                    document.DocUndoManager.RemoveOneEntry();
                    document.Remove(location, CyCore.Document.UndoMode.Without);
                }
            }
            finally
            {
                // Restores the view managers only if this method disabled them.
                if (deactivateViewMan)
                    document.EnableAllViewMans(true);
            }
        }


        #region Properties       
        /// <summary>
        /// Gets the properties list
        /// </summary>
        public override BasePropertiesCollList Properties => propertiesList;
        #endregion
    }
}
