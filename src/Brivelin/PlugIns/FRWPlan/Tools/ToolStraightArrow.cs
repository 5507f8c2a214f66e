/*
 * Creates straight arrow objects from two picked points. After the base tool takes the second
 * point, CreateArrow writes both points into the arrow properties and builds a closed seven-corner
 * outline at the story level. It then inserts a new FEPArrow on the start view's active foil while
 * views are disabled, and the point count is reset for the next arrow. The properties sit in a
 * one-item list exposed as Properties, which the properties menu edits before cursor and views are
 * refreshed.
 */
using System;
using System.Windows.Forms;
using Brivelin.CyAEC;
using Brivelin.CyAEC.Model;
using Brivelin.CyCore;
using Brivelin.CyCore.Cursors;
using Brivelin.CyCore.Tools;
using Brivelin.CyGUI;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;
using Brivelin.CyUtil.Windows.Forms;
using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.Cursors;
using Brivelin.PlugIns.FRWPlan.View;

namespace Brivelin.PlugIns.FRWPlan.Tools
{
    public class ToolStraightArrow : ToolTwoPoints
    {
        #region Private members
        private FEPArrowProperties _arrowProperties;
        private readonly BasePropertiesCollList _baseListExt;
        #endregion

        #region Enums
        public enum CursorType
        {
            TwoPoints,
            TwoPointsSequenced
        }

        protected CursorType theCursorType;
        protected Result finishResult;
        #endregion

        #region Constructor
        public ToolStraightArrow(Document doc, BFoil foil, string undoText, CyCore.Cursors.Cursor cursor, ExclusiveMode exclusiveMode)
            : base(doc, foil, undoText, cursor, exclusiveMode)
        {
            theCursorType = CursorType.TwoPoints;

            // If the found default has another type, this cast throws InvalidCastException. A null
            // result falls back to fresh arrow properties.
            _arrowProperties = (FEPArrowProperties)CyCore.Application.BaseProps.FindBaseProperties(typeof(FEPArrow), 0) ??
                 new FEPArrowProperties(typeof(FEPArrow), 0);

            // Properties returns this list, and both CreateArrow and the properties dialog read
            // from it.
            _baseListExt = new BasePropertiesCollList {_arrowProperties};

            this.cursor = new CursorStraightArrow(this);
        }
        #endregion

        #region Protected members
        protected override Result TransferPoint(Vector3 point)
        {
            base.TransferPoint(point);

            // An arrow is created only once both points are in. Resetting count lets the next
            // click begin a new arrow.
            if (Count == 2)
            {
                CreateArrow(point);

                count = 0;
            }

            return Result.DoDefault;
        }
        #endregion

        #region Methods
        public override Result OnKeyDown(object sender, KeyEventArgs e, IViewMapGeo viewMap)
        {
            // A Cancel from the base is turned into DoDefault. When the base handles the key
            // normally while no point is pending, the open options window is closed too.
            var dfltResult = base.OnKeyDown(sender, e, viewMap);
            if (dfltResult == Result.Cancel)
            {
                return Result.DoDefault;
            }

            if ((dfltResult == Result.DoDefault) && (Count == 0) && (optionsControl != null))
            {
                CyCore.Application.CloseToolOptionsWindow();
            }

            return dfltResult;
        }

        public override Result OnMouseUp(object sender, MouseEventArgs e, IViewMapGeo viewMap, ContextMenu contextMenu)
        {
            // Only right-button releases reach the base handling. Its result is dropped and
            // DoDefault is always returned.
            if (e.Button == MouseButtons.Right)
            {
                base.OnMouseUp(sender, e, viewMap, contextMenu);
            }

            return Result.DoDefault;
        }

        public override void OnPropertiesChanged(int caseID, DialogEventArgs e)
        {
            if (e.DialogResult == DialogResult.OK)
            {
                ToolChanged();
            }
        }

        public override void Menu_PropertiesClick(object sender, CyUtil.Windows.Forms.DialogEventArgs e)
        {
            // The dialog result is stored in e, and OnPropertiesChanged refreshes only on OK. It
            // still runs when no dialog was shown.
            var r = Properties;
            if (r != null)
            {
                e.DialogResult = r.ShowDialog(CyCore.Application.MDIWindow);
            }

            OnPropertiesChanged(0, e);
        }
        #endregion

        #region Private methods
        private void CreateArrow(Vector3 point)
        {
            // The returned flag tells whether this call disabled the view managers. The finally
            // block re-enables them only in that case, on every exit path.
            var viewManEnabledDisabled = document.DisableAllViewMans(ViewManEnableToggleFlags.LocalActiveAndPassive);
            FEPArrow newArrow = null;
            try
            {
                var f = CurrentViewMap.ActiveFoil;

                // The start view's foil takes precedence over the current view's, so the arrow
                // lands where drawing began.
                if (StartViewMap != null)
                {
                    f = StartViewMap.ActiveFoil;
                }

                var story = AECManager.GetStoryFromFoil(document, f);
                if (story == null)
                {
                    // This throw is caught below and only logged, so a foil without a story
                    // produces no arrow.
                    throw new BaseNullReferenceException("No current story available!");
                }

                var p = Properties.GetTypedObject(typeof(FEPArrowProperties)) as FEPArrowProperties ??
                        new FEPArrowProperties(typeof(FEPArrow), 0);

                p.StartPoint = new Vector2(startPoint);
                p.AnglePoint = null;
                p.EndPoint = new Vector2(point);

                var contour = CreateContour(point, story.Level, p.Width);
                // Coincident points give no contour, and this early return still passes through
                // finally.
                if (contour == null)
                {
                    return;
                }

                newArrow = new FEPArrow(document, false, contour, p, true, true);
                document.Insert(newArrow, f, undoText);
            }
            catch (Exception ex)
            {
                Logging.Log(this, ex);

                // If the arrow was already inserted, its undo entry is dropped and the object is
                // removed internally. A failure then leaves neither a partial arrow nor a stray
                // undo step.
                if (newArrow != null)
                {
                    if (document.FindBaseObjectByGuid(newArrow.ObjectGuid) != null)
                    {
                        document.DocUndoManager.RemoveOneEntry();
                        document.Remove(newArrow, Document.UndoMode.Internal);
                    }
                }
            }
            finally
            {
                if (viewManEnabledDisabled)
                {
                    document.EnableAllViewMans(true);
                }
            }
        }

        /// <summary>
        /// Each shaft side is offset width/2 from the line, the head corners are offset width, and
        /// the tip lies width beyond the end point, all at z = height. With width 0.4 from (0,0) to
        /// (10,0), the shaft edges run at y ±0.2 from x 0 to 10, the head corners sit at (10, ±0.4)
        /// and the tip at (10.4, 0).
        /// </summary>
        private Poly3 CreateContour(Vector3 point, double height, double width)
        {
// REMARK:
// If width is given as such, the contour of the arrow does not touch the walls
// making arrow impossible to be hittested easily. Therefore the "width" of an
// arrow is defined as the double of the real arrow width.

            var arrWdPerLine = width/2;

            if (startPoint.NearEqual(point))
            {
                return null;
            }

            var p1 = new Vector2(startPoint);
            var p2 = new Vector2(point);
            var dirLine = p2.SubtractNormalized(p1);
            var perpLineLeft = dirLine.Perpendiculared();
            var perpLineRight = dirLine.PerpendicularedRight();
            var p1Left = p1.AddedToPoint(arrWdPerLine, perpLineLeft);
            var p1Right = p1.AddedToPoint(arrWdPerLine, perpLineRight);
            var p2Left = p2.AddedToPoint(arrWdPerLine, perpLineLeft);
            var p2Right = p2.AddedToPoint(arrWdPerLine, perpLineRight);
            var p2HeadRight = p2.AddedToPoint(arrWdPerLine*2, perpLineRight);
            var p2Tip = p2.AddedToPoint(arrWdPerLine*2, dirLine);
            var p2HeadLeft = p2.AddedToPoint(arrWdPerLine*2, perpLineLeft);
            var retVal = new Poly3();
            retVal.Points.Add(new Vector3(p1Right.x, p1Right.y, height));
            retVal.Points.Add(new Vector3(p2Right.x, p2Right.y, height));
            retVal.Points.Add(new Vector3(p2HeadRight.x, p2HeadRight.y, height));
            retVal.Points.Add(new Vector3(p2Tip.x, p2Tip.y, height));
            retVal.Points.Add(new Vector3(p2HeadLeft.x, p2HeadLeft.y, height));
            retVal.Points.Add(new Vector3(p2Left.x, p2Left.y, height));
            retVal.Points.Add(new Vector3(p1Left.x, p1Left.y, height));
            retVal.Closed = true;

            return retVal;
        }

        private void ToolChanged()
        {
            // Views are updated before and after the cursor is reinitialized, the second time with
            // FullEngage.
            UpdateAllViews();

            var cs = cursor as CursorStraightArrow;
            cs?.Initialize();

            UpdateAllViews(ViewUpdateReason.FullEngage);
        }
        #endregion

        #region Properties
        public override BasePropertiesCollList Properties
        {
            get { return _baseListExt; }
        }
        #endregion
    }
}
