/*
 * Interactive tool that draws straight arrows from two picked points. The constructor takes the
 * arrow base properties, or a new default, as the single entry of the tool's property list, and
 * installs a CursorStraightArrow for feedback. Each time a second point is transferred,
 * CreateElement builds a closed seven-point arrow outline on the story level and inserts an
 * FEPArrow into the active foil of the start view. The point count is then reset so the next click
 * starts a new arrow. After the properties dialog closes with OK, views are refreshed and the
 * cursor is reinitialized.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.CyUtil.Windows.Forms;
using Cad.PlugIns.FRWPlan.Cursors;
using Cad.PlugIns.FRWPlan.Base;
using Cad.CyAEC;
using Cad.CyCore.Graphics2D;
using Cad.CyUtil.Windows;
using Cad.CyGUI.Base;

namespace Cad.PlugIns.FRWPlan.Tools
{
    /// <summary>
    /// last applied properties: FEPArrowProperties
    /// </summary>
    public class ToolStraightArrow : ToolTwoPoints
    {
        private FEPArrowProperties _arrowProperties;
        /// <summary>
        /// Holds only _arrowProperties; it is what Properties returns, what the properties dialog
        /// edits and what CreateElement reads.
        /// </summary>
        private BasePropertiesCollList _collList;
        protected ToolStraightArrow.CursorType _caseTool;	// relates to the cursor action type
        protected Tool.Result _result;								// returning value
        public enum CursorType
        {
            TwoPoints,					// Two Points
            TwoPointsSequenced			// Two Points Sequenced
        }


        /// <summary>
        /// Creates the straight arrow drawing tool
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="foil">associated foil for arrow creation</param>
        /// <param name="undoText"></param>
        /// <param name="cursor"></param>
        /// <param name="exclusiveMode"></param>
        public ToolStraightArrow(
            Document doc, 
            BFoil foil, 
            string undoText,
            Cad.CyCore.Cursors.Cursor cursor,
            ExclusiveMode exclusiveMode
            )
            : base(doc, foil, undoText, cursor, exclusiveMode, false)
        {
            // Only this value is assigned in the code shown here.
            _caseTool = CursorType.TwoPoints;


            // stored description of tool
            _arrowProperties = (FEPArrowProperties)(CyCore.Application.BaseProps.FindBaseProperties(typeof(FEPArrow), 0)) ?? new FEPArrowProperties(typeof(FEPArrow), 0);
            _collList = new BasePropertiesCollList();
            _collList.Add(_arrowProperties);


            // The cursor receives the tool itself.
            this.cursor = new CursorStraightArrow(this);
        }

        /// <summary>
        /// The base stores the point; once two are held, the second becomes the arrow end. The
        /// count then returns to 0, so each pair of clicks makes a separate arrow. Always returns
        /// DEFAULT.
        /// </summary>
        protected override Tool.Result TransferPoint(Vector3 point)
        {
            base.TransferPoint(point);

            if (Count == 2)
            {
                CreateElement(point);
                count = 0;
            }

            return Tool.Result.DEFAULT;
        }

        public override Tool.Result OnKeyDown(object sender, KeyEventArgs e, IViewMapGeo viewMap)
        {
            Tool.Result result = base.OnKeyDown(sender, e, viewMap);

            // A repeat request is turned into a plain DEFAULT result.
            if (result == Tool.Result.EXEC_REPEAT)
            {
                return Tool.Result.DEFAULT;
            }

            // Closes the options window when a key leaves the tool idle with no point pending.
            if ((result == Tool.Result.DEFAULT) && (Count == 0) && (this.optionsControl != null))
            {
                Cad.CyCore.Application.CloseToolOptionsWindow();
            }

            return result;
        }

        public override Tool.Result OnMouseUp(object sender, MouseEventArgs e, IViewMapGeo viewMap, ContextMenuStrip contextMenu)
        {
            // Only the right button reaches the base handler. All other buttons return DEFAULT
            // without further action here.
            if (e.Button == MouseButtons.Right)
            {
                base.OnMouseUp(sender, e, viewMap, contextMenu);
            }
            return Tool.Result.DEFAULT;
        }

        public override void OnPropertiesChanged(int caseID, Cad.CyUtil.Windows.Forms.DialogEventArgs e)
        {
            // The preview is refreshed only after OK.
            if (e.DialogResult == DialogResult.OK)
            {
                PreviewLocation();
            }
        }

        public override void Menu_PropertiesClick(object sender, Cad.CyUtil.Windows.Forms.DialogEventArgs e)
        {
            BasePropertiesCollList collList = this.Properties;
            if (collList != null)
            {
                // If Properties is null the dialog is not shown and e.DialogResult stays as passed
                // in. OnPropertiesChanged is still called either way.
                e.DialogResult = collList.ShowDialog(Cad.CyCore.Application.MDIWindow);
            }

            this.OnPropertiesChanged(0, e);
        }

        private void CreateElement(Vector3 endPoint)
        {
            // View updates are suspended during insertion. The returned flag is remembered so
            // finally re-enables them only if they had been enabled.
            bool enabled = this.document.DisableAllViewMans(ViewManEnableToggleFlags.ShortCircuit);

            FEPArrow newArrow = null;

            try
            {
                // Important:
                // Try to save the ViewFoil of the startSideView.
                // The startSideView may be differ to the CurrentViewMap !
                BFoil currentFoil = this.CurrentViewMap.ActiveFoil;
                // The start view's foil wins over the current view's, because the second click may
                // land in a different view.
                if (this.StartViewMap != null)
                {
                    currentFoil = this.StartViewMap.ActiveFoil;
                }

                // Look for active story
                BStory currentStory = AECManager.GetStoryFromFoil(this.document, currentFoil);
                if (currentStory == null)
                {
                    // can't go on!
                    throw new BaseNullReferenceException("No current story available!");
                }

                // Get the arrow properties of the tool
                FEPArrowProperties arrowProps = this.Properties.GetTypedObject(typeof(FEPArrowProperties)) as FEPArrowProperties
                    ?? new FEPArrowProperties(typeof(FEPArrow), 0);

                // Prepare the arrow geometry
                arrowProps.StartPoint = new Vector2(this.startPoint);
                // The arrow is straight, so no angle point is kept.
                arrowProps.AnglePoint = null;
                arrowProps.EndPoint = new Vector2(endPoint);

                // The outline lies on the story level, and its shape depends on the arrow width.
                Poly3 poly3 = CreatePoly3(endPoint, currentStory.Level, arrowProps.Width);

                // no poly3? (too short arrows cannot be created)
                if (poly3 == null)
                {
                    // Coincident points yield no outline; finally still re-enables the views.
                    return;
                }

                // Create the arrow
                newArrow = new FEPArrow(this.document, false, poly3, arrowProps, true, true);
                this.document.Insert(newArrow, currentFoil, this.undoText);
            }
            catch (Exception ex)
            {
                Cad.CyUtil.Logging.Log(this, ex);

                // If the arrow had already been inserted, the undo entry and the object are both
                // removed so a failed insert leaves no trace.
                if (newArrow != null)
                {
                    if (this.document.FindBaseObjectByGuid(newArrow.ObjectGuid) != null)
                    {
                        this.document.DocUndoManager.RemoveOneEntry();
                        this.document.Remove(newArrow);
                    }
                }
            }
            finally
            {
                if (enabled)
                {
                    this.document.EnableAllViewMans();
                }
            }
        }

        /// <summary>
        /// The shaft is width wide from start to end. The head's barbs reach width on each side of
        /// the axis, and its tip lies width beyond the end point. Example: start (0,0), end (10,0),
        /// width 2 give shaft corners at y ±1 from x 0 to 10, barbs at (10,±2) and tip (12,0).
        /// </summary>
        private Poly3 CreatePoly3(Vector3 endPoint, double level, double width)
        {
            double halfWidth = width / 2.0;

            // Returns null for coincident points, since no direction can be normalized.
            if (startPoint.NearEqual(endPoint))
            {
                return null;
            }

            Vector2 start0 = new Vector2(startPoint);
            Vector2 end0 = new Vector2(endPoint);
            Vector2 baseDir = end0.SubtractNormalized(start0);
            Vector2 leftNormal = baseDir.Perpendiculared();
            Vector2 rightNormal = baseDir.PerpendicularedRight();
            Vector2 sl0 = start0.AddedToPoint(halfWidth, leftNormal);
            Vector2 sr0 = start0.AddedToPoint(halfWidth, rightNormal);
            Vector2 el0 = end0.AddedToPoint(halfWidth, leftNormal);
            Vector2 er0 = end0.AddedToPoint(halfWidth, rightNormal);
            Vector2 er1 = end0.AddedToPoint(halfWidth * 2.0, rightNormal);
            Vector2 e1 = end0.AddedToPoint(halfWidth * 2.0, baseDir);
            Vector2 el1 = end0.AddedToPoint(halfWidth * 2.0, leftNormal);

            // Points run along one side of the shaft, out to that barb, to the tip, to the other
            // barb and back along the other side; Closed joins the last point to the first.
            Poly3 poly3 = new Poly3();
            poly3.Points.Add(new Vector3(sr0.x, sr0.y, level));
            poly3.Points.Add(new Vector3(er0.x, er0.y, level));
            poly3.Points.Add(new Vector3(er1.x, er1.y, level));
            poly3.Points.Add(new Vector3(e1.x, e1.y, level));
            poly3.Points.Add(new Vector3(el1.x, el1.y, level));
            poly3.Points.Add(new Vector3(el0.x, el0.y, level));
            poly3.Points.Add(new Vector3(sl0.x, sl0.y, level));
            poly3.Closed = true;
            return poly3;
        }

        public override BasePropertiesCollList Properties
        {
            get { return _collList; }
        }

        /// <summary>
        /// Redraws for the changed document, reinitializes the cursor so it picks up the new
        /// properties, then redraws again for the tool change.
        /// </summary>
        private void PreviewLocation()
        {
            UpdateAllViews(ViewUpdateReason.DocumentModified);
            CursorStraightArrow cursorLine = cursor as CursorStraightArrow;
            if (cursorLine != null)
            {
                cursorLine.Initialize();
            }
            UpdateAllViews(ViewUpdateReason.ToolChanged);
        }
    }
}
