/*
 * Lets the user pick three points and inserts into the document a closed outline of a bent arrow
 * that runs through them. The constructor fills a one-entry properties list with the arrow
 * properties registered with the application, or with defaults, and binds the tool's cursor. Each
 * pick goes to the base tool first; on the third, Insert builds the outline with
 * CreateCurvedArrow, copies the three points onto the properties, and inserts the arrow on the
 * active foil, after which the point list is emptied for the next arrow. Insert runs with the view
 * managers disabled and, if it fails, takes back an arrow that already reached the document.
 */
using System;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.CyUtil.Windows.Forms;
using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.Resources;
using Cad.PlugIns.FRWPlan.View;

namespace Cad.PlugIns.FRWPlan.Tools {
    /// <summary>
    /// Tool for inserting a curved arrow
    /// </summary>
    public class ToolCurvyArrow : ToolNPoints {
        #region Private members
        /// <summary>
        /// The arrow properties
        /// </summary>
        private FEPArrowProperties arrowProperties;

        /// <summary>
        /// The bases the properties list
        /// </summary>
        private BasePropertiesCollList propertiesList;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolCurvyArrow" /> class.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="foil">The foil.</param>
        /// <param name="undoText">The undo text.</param>
        /// <param name="cursor">The cursor.</param>
        /// <param name="exclusiveMode">The exclusive mode.</param>
        /// <param name="numberOfPoints">The number of points.</param>
        public ToolCurvyArrow(Cad.CyCore.Document doc, CyCore.BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode, int numberOfPoints) :
            base(doc, foil, undoText, cursor, exclusiveMode, numberOfPoints) {
            //Arrow Properties
            arrowProperties = (FEPArrowProperties)Cad.CyCore.Application.BaseProps.FindBaseProperties(typeof(FEPArrow), 0) ?? new FEPArrowProperties(typeof(FEPArrow), 0);
            // The list holds the same properties instance found above, and Insert reads it back
            // from here, so changes made through the list that Properties exposes reach the next
            // inserted arrow.
            propertiesList = new BasePropertiesCollList();
            propertiesList.Add(arrowProperties);
            this.cursor = new Cursors.CursorCurvyArrow(this);
        }

        /// <summary>
        /// Wird an den Editor übergeben
        /// </summary>
        /// <param name="point">The 3-D point.</param>
        /// <returns></returns>
        protected override Result TransferPoint(Vector3 point) {
            base.TransferPoint(point);
            // Insert reads Points[0] to Points[2], so the list is cleared only after it returns;
            // resetting Count as well makes the next click start a new arrow instead of a fourth
            // point.
            if (Count == 3) {
                Insert();
                this.Points.Clear();
                this.Count = 0;
            }
            return 0;
        }

        /// <summary>
        /// Handles the properties changed
        /// </summary>
        /// <param name="e">The event args</param>
        public override void OnPropertiesChanged(int caseID, DialogEventArgs e) {
            if (e.DialogResult == System.Windows.Forms.DialogResult.OK)
                ToggleButtons();
        }

        private void ToggleButtons() {
        }
        /// <summary>
        /// Inserts the arrow defined by the three picked points
        /// </summary>
        private void Insert() {
            // The finally block turns the view managers back on only when this call returned true.
            bool deactivateViewMan = document.DisableAllViewMans(ViewManEnableToggleFlags.EnableArcWorld);

            FEPArrow arrow = null;
            try {
                var curFoil = CurrentViewMap.ActiveFoil;
                // When a start view map is set, its active foil is used in place of the current
                // view map's.
                if (StartViewMap != null)
                    curFoil = StartViewMap.ActiveFoil;

                // The story's level is the z value of every outline vertex; with no story the
                // exception is caught below, logged, and nothing is inserted.
                var story = Cad.CyAEC.AECManager.GetStoryFromFoil(document, curFoil);
                if (story == null)
                    throw new BaseNullReferenceException("No current story available!");

                // This local shadows the field and falls back to default arrow properties when the
                // list has none.
                FEPArrowProperties arrowProperties = propertiesList.GetTypedObject(typeof(FEPArrowProperties)) as FEPArrowProperties ??
                                                     new FEPArrowProperties(typeof(FEPArrow), 0);

                Poly3 basePoly;

                basePoly = CreateCurvedArrow(story.Level, arrowProperties.Width);
                if (basePoly == null)
                    return;

                arrowProperties.StartPoint = new Vector2(Points[0]);
                arrowProperties.AnglePoint = new Vector2(Points[1]);
                arrowProperties.EndPoint = new Vector2(Points[2]);

                arrow = new FEPArrow(document, false, basePoly, arrowProperties, true, true);

                document.Insert(arrow, curFoil, undoText);
            } catch (Exception ex) {
                Logging.Log(this, ex);
                // Cleanup runs only if the arrow was built and is found in the document by its
                // GUID: one undo entry is dropped and the arrow is removed without undo, so a
                // failed insert leaves neither the object nor an undo step.
                if (arrow != null && document.FindBaseObjectByGuid(arrow.ObjectGuid) != null) {
                    document.DocUndoManager.RemoveOneEntry();
                    document.Remove(arrow, CyCore.Document.UndoMode.Without);
                }
            } finally {
                if (deactivateViewMan)
                    document.EnableAllViewMans(true);
            }
        }

        /// <summary>
        /// Builds a closed nine-vertex outline. It runs up one side of the shaft from the start,
        /// through the corner where that side's offset edges meet, to the end, then out to the
        /// head's three points, and back down the other side. Example: start (0,0), bend (10,0),
        /// end (10,10), width 2 gives corners at (9,1) and (11,-1), head points (8,10) and (12,10),
        /// and tip (10,12).
        /// </summary>
        Poly3 CreateCurvedArrow(double level, double width) {
            var halfWidth = width / 2.0;

            var startPoint = new Vector2(Points[0]);
            var anglePoint = new Vector2(Points[1]);
            var endPoint = new Vector2(Points[2]);

            // Unit direction of the first segment; its two perpendiculars set the shaft ends half
            // a width either side of the start point.
            var lengthVector = anglePoint.SubtractNormalized(startPoint);
            var startArrowLeftPerp = lengthVector.Perpendiculared();
            var startArrowRightPerp = lengthVector.PerpendicularedRight();

            var startArrowOne = startPoint.AddedToPoint(halfWidth, startArrowLeftPerp);
            var startArrowTwo = startPoint.AddedToPoint(halfWidth, startArrowRightPerp);

            var lengthVector2 = endPoint.SubtractNormalized(anglePoint);
            var endArrowLeftPerp = lengthVector2.Perpendiculared();
            var endArrowRightPerp = lengthVector2.PerpendicularedRight();

            var endArrowOne = endPoint.AddedToPoint(halfWidth, endArrowLeftPerp);
            var endArrowTwo = endPoint.AddedToPoint(halfWidth, endArrowRightPerp);

            Line2 line1 = new Line2(startPoint, anglePoint);
            Line2 line2 = new Line2(anglePoint, endPoint);

            // Each segment is offset by half the width to both sides, and the offset copies are
            // lengthened at both ends before the intersections below are taken.
            Line2 rightLine1 = line1.CreateParallel(halfWidth);
            rightLine1.Extend(10, 10);
            Line2 leftLine1 = line1.CreateParallel(-halfWidth);
            leftLine1.Extend(10, 10);

            Line2 rightLine2 = line2.CreateParallel(halfWidth);
            rightLine2.Extend(10, 10);
            Line2 leftLine2 = line2.CreateParallel(-halfWidth);
            leftLine2.Extend(10, 10);

            // Intersecting same-side offsets of the two segments gives the mitred corner of the
            // shaft at the bend.
            var intersecctionPoint2Right = rightLine1.Intersection(rightLine2).Intersection2;
            var intersecctionPoint2Left = leftLine1.Intersection(leftLine2).Intersection2;


            Poly3 curvedArrow = new Poly3();
            curvedArrow.Points.Add(new Vector3(startArrowTwo.x, startArrowTwo.y, level));
            curvedArrow.Points.Add(new Vector3(intersecctionPoint2Right.x, intersecctionPoint2Right.y, level));
            curvedArrow.Points.Add(new Vector3(endArrowTwo.x, endArrowTwo.y, level));

            // The head reaches twice the half-width from the end point: sideways along each
            // perpendicular, and forward along the second segment's direction for the tip.
            var arrowOne = endPoint.AddedToPoint(halfWidth * 2.0, endArrowRightPerp);
            var arrowTwo = endPoint.AddedToPoint(halfWidth * 2.0, lengthVector2);
            var arrowThree = endPoint.AddedToPoint(halfWidth * 2.0, endArrowLeftPerp);

            curvedArrow.Points.Add(new Vector3(arrowOne.x, arrowOne.y, level));
            curvedArrow.Points.Add(new Vector3(arrowTwo.x, arrowTwo.y, level));
            curvedArrow.Points.Add(new Vector3(arrowThree.x, arrowThree.y, level));

            curvedArrow.Points.Add(new Vector3(endArrowOne.x, endArrowOne.y, level));
            curvedArrow.Points.Add(new Vector3(intersecctionPoint2Left.x, intersecctionPoint2Left.y, level));
            curvedArrow.Points.Add(new Vector3(startArrowOne.x, startArrowOne.y, level));

            // Closing joins the last vertex, the start-side corner, back to the first.
            curvedArrow.Closed = true;
            return curvedArrow;
        }
        #region Properties
        /// <summary>
        /// Gets the properties list
        /// </summary>
        public override BasePropertiesCollList Properties => propertiesList;
        #endregion
    }
    }
