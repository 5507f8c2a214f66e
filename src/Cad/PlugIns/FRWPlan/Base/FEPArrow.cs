using System;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.V2D;
using Cad.CyCore.Graphics2D;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Resources;
using Cad.CyGUI.Base;

namespace Cad.PlugIns.FRWPlan.Base
{

    /// <summary>Repräsentiert einen Pfeil im FEP-Plan, der 2D den Plänen zuzuordnen ist.</summary>
    [Serializable()][ClassVersion(1)]
    public class FEPArrow : BaseFEPArrowPoly
    {

        /// <summary>Erzeugt einen FEPArrow.</summary>
        /// <param name="doc">Dokument, dem der Pfeil zugeordnet ist.</param>
        /// <param name="viewSpecific">Gibt an, ob der Pfeil pro Zeichnung verschieden ist.</param>
        /// <param name="poly">Polygon des Pfeils.</param>
        /// <param name="properties">Eigenschaften des FEPArrow.</param>
        /// <param name="cloneGeo">Gibt an, ob die Geometriedaten des Polys geklont werden sollen.</param>
        /// <param name="cloneProps">Gibt an, ob die Eigenschaften des FEPArrows geklont werden sollen.</param>
        public FEPArrow(Document doc, bool viewSpecific, Poly3 poly, FEPArrowProperties properties, bool cloneGeo, bool cloneProps)
            : base(doc, viewSpecific, poly, properties, cloneGeo, cloneProps) { }

        /// <summary>Erzeugt einen FEPArrow aus einer Abbildvorschrift.</summary>
        /// <param name="source">Source geometric entity.</param>
        public FEPArrow(FEPArrow source) : base(source) { }

        /// <summary>Erzeugt einen FEPArrow aus einer Serialisierungsvorschrift.</summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        public FEPArrow(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>Überschreibt OnAppliedData.</summary>
        protected override void OnAppliedData(AppliedDataEventArgs eventArgs) {
            //Punkte aktualisieren, wenn die Eigenschaften der Flächen aktualisiert wurden!
            FEPArrowProperties properties = objectProps[0] as FEPArrowProperties;
            // Without arrow properties there is no width to rebuild from, so the outline is left
            // as it is.
            if (properties == null) return;
            const double c_z = 0.0;
            double halfWidth = properties.Width / 2.0;
            // Seven points mark a straight arrow: two shaft ends and five head points. Any other
            // count is read as the nine-point bent arrow, so a polygon with fewer than nine points
            // would index past its end in the else branch.
            if (polygon.PointCount == 7) {
                // A straight arrow has no knee, so any stored angle point is dropped to keep the
                // properties in step with the outline.
                properties.AnglePoint = null;
                // The shaft centre line is taken from the midpoints of opposite outline points, so
                // the width can change while start and end stay fixed.
                Vector3 v3Start = new Vector3(polygon.Points[0].MidPoint(polygon.Points[6]));
                Vector3 v3End = new Vector3(polygon.Points[1].MidPoint(polygon.Points[5]));
                Vector2 start = new Vector2(v3Start);
                Vector2 end = new Vector2(v3End);
                // The direction is normalised, so each offset below is in drawing units. If start
                // and end coincide there is no direction and the result depends on
                // SubtractNormalized.
                Vector2 disp = end.SubtractNormalized(start);
                Vector2 perpDispLeft = disp.Perpendiculared();
                Vector2 perpDispRight = disp.PerpendicularedRight();
                Vector2 start1 = start.AddedToPoint(halfWidth, perpDispLeft);
                Vector2 start2 = start.AddedToPoint(halfWidth, perpDispRight);
                Vector2 end1 = end.AddedToPoint(halfWidth, perpDispLeft);
                Vector2 end2 = end.AddedToPoint(halfWidth, perpDispRight);
                // The head reaches one full width to each side of the centre line and one full
                // width ahead of the end. With width 2, halfWidth is 1, the shaft is 2 wide, the
                // head base is 4 wide and the tip lies 2 past the end point.
                Vector2 end3 = end.AddedToPoint(halfWidth * 2, perpDispRight);
                Vector2 end4 = end.AddedToPoint(halfWidth * 2, disp);
                Vector2 end5 = end.AddedToPoint(halfWidth * 2, perpDispLeft);
                // (start2) -- (end2) -- (end3) -- (end4) -- (end5) -- (end1) -- (start1) -- (start2)
                polygon.Points.Clear();
                polygon.Points.Add(new Vector3(start2.x, start2.y, c_z));
                polygon.Points.Add(new Vector3(end2.x, end2.y, c_z));
                polygon.Points.Add(new Vector3(end3.x, end3.y, c_z));
                polygon.Points.Add(new Vector3(end4.x, end4.y, c_z));
                polygon.Points.Add(new Vector3(end5.x, end5.y, c_z));
                polygon.Points.Add(new Vector3(end1.x, end1.y, c_z));
                polygon.Points.Add(new Vector3(start1.x, start1.y, c_z));
                polygon.Closed = true;
            } else {
                // Nine points: start, knee and end midpoints come from the pairs 0/8, 1/7 and 2/6,
                // matching the order written below.
                Vector3 v3Start = new Vector3(polygon.Points[0].MidPoint(polygon.Points[8]));
                Vector3 v3Knee = new Vector3(polygon.Points[1].MidPoint(polygon.Points[7]));
                Vector3 v3End = new Vector3(polygon.Points[2].MidPoint(polygon.Points[6]));
                Vector2 start = new Vector2(v3Start);
                Vector2 knee = new Vector2(v3Knee);
                Vector2 end = new Vector2(v3End);
                // Points for width - side 1
                Vector2 disp1 = knee.SubtractNormalized(start);
                Vector2 perpDispLeft1 = disp1.Perpendiculared();
                Vector2 perpDispRight1 = disp1.PerpendicularedRight();
                Vector2 start1 = start.AddedToPoint(halfWidth, perpDispLeft1);
                Vector2 start2 = start.AddedToPoint(halfWidth, perpDispRight1);
                Vector2 disp2 = end.SubtractNormalized(knee);
                Vector2 perpDispLeft2 = disp2.Perpendiculared();
                Vector2 perpDispRight2 = disp2.PerpendicularedRight();
                Vector2 end1 = end.AddedToPoint(halfWidth, perpDispLeft2);
                Vector2 end2 = end.AddedToPoint(halfWidth, perpDispRight2);
                // The inner and outer corners at the knee are found by intersecting offset lines
                // of the two shaft segments, so the shaft keeps the same width around the bend.
                Line2 midLine1 = new Line2(start, knee);
                Line2 midLine2 = new Line2(knee, end);
                Line2 sideLine11 = midLine1.CreateParallel(halfWidth);
                // Both ends are lengthened by 10 so the offset lines still cross even when the
                // corner lies beyond the segment ends. On a very sharp bend, or with a large
                // width, the corner may fall outside this reach.
                sideLine11.Extend(10, 10);
                Line2 sideLine12 = midLine1.CreateParallel(-halfWidth);
                sideLine12.Extend(10, 10);
                Line2 sideLine21 = midLine2.CreateParallel(halfWidth);
                sideLine21.Extend(10, 10);
                Line2 sideLine22 = midLine2.CreateParallel(-halfWidth);
                sideLine22.Extend(10, 10);
                // Intersection2 is taken as the crossing point. If the two segments are collinear,
                // the offset lines do not cross.
                Vector2 turn1 = sideLine11.Intersection(sideLine21).Intersection2;
                Vector2 turn2 = sideLine12.Intersection(sideLine22).Intersection2;
                // clockwise: (start2) -- (turn1) -- (end2) -- (end3) -- (end4) -- (end5) -- (end1) -- (turn2) -- (start1) -- (start2)
                polygon.Points.Clear();
                polygon.Points.Add(new Vector3(start2.x, start2.y, c_z));
                polygon.Points.Add(new Vector3(turn1.x, turn1.y, c_z));
                polygon.Points.Add(new Vector3(end2.x, end2.y, c_z));
                // The head is aligned with the second segment only, because it sits at the end of
                // the bent arrow.
                Vector2 end3 = end.AddedToPoint(halfWidth * 2, perpDispRight2);
                Vector2 end4 = end.AddedToPoint(halfWidth * 2, disp2);
                Vector2 end5 = end.AddedToPoint(halfWidth * 2, perpDispLeft2);
                polygon.Points.Add(new Vector3(end3.x, end3.y, c_z));
                polygon.Points.Add(new Vector3(end4.x, end4.y, c_z));
                polygon.Points.Add(new Vector3(end5.x, end5.y, c_z));
                polygon.Points.Add(new Vector3(end1.x, end1.y, c_z));
                polygon.Points.Add(new Vector3(turn2.x, turn2.y, c_z));
                polygon.Points.Add(new Vector3(start1.x, start1.y, c_z));
                polygon.Closed = true;
            }
        }

        /// <summary>Überschreibt Clone.</summary>
        public override Object Clone() {
            // A clone for the user gets a fresh identity so it does not clash with the source
            // object.
            Base.FEPArrow clone = new Base.FEPArrow(this);
            clone.objectGuid = Guid.NewGuid();
            return clone;
        }

        /// <summary>Überschreibt CloneUndo.</summary>
        public override Object CloneUndo() {
            // An undo copy keeps the original GUID so that restoring it replaces the same object.
            Base.FEPArrow clone = new Base.FEPArrow(this);
            return clone;
        }

        /// <summary>Inserts 2D representation of this FEPArrow to the view manager of the math document.</summary>
        /// <param name="viewMan">Affected 2D view manager.</param>
        public override void Insert2DRep(ViewMan2D viewMan) {
            // An arrow that is not specific to one view is drawn only in the top view. A
            // view-specific arrow is drawn in every view manager that is handed to it.
            if (!IsViewSpecific) {
                if (!(viewMan is ViewManTopView)) return;
            }
            FEPArrowProperties properties = objectProps[0] as FEPArrowProperties;
            if (properties == null) return;
            ViewManSection viewManSection = viewMan as ViewManSection;
            // Section views get the polygon through InsertPoly3NoClip. Other views use InsertPoly3
            // with the same properties and flags.
            if (viewManSection != null) viewManSection.InsertPoly3NoClip(this, this.polygon, properties.LineProps, properties.FillProps, V2DObjectBehaviorFlags.WorkPlaneClipping | V2DObjectBehaviorFlags.AutoCreated | V2DObjectBehaviorFlags.FullSizeMarker);
            else viewMan.InsertPoly3(this, this.polygon, properties.LineProps, properties.FillProps, V2DObjectBehaviorFlags.WorkPlaneClipping | V2DObjectBehaviorFlags.AutoCreated | V2DObjectBehaviorFlags.FullSizeMarker);
        }

        /// <summary>Überschreibt Move.</summary>
        public override void Move(Vector3 translation, bool createUndoEntry) {
            // The base moves the outline, and only then are the centre points read back from it,
            // so the properties follow the new geometry.
            base.Move(translation, createUndoEntry);
            UpdateProps();
        }

        /// <summary>Überschreibt Rotate.</summary>
        public override void Rotate(Vector3 center, Vector3 axis, double angle, bool createUndoEntry) {
            base.Rotate(center, axis, angle, createUndoEntry);
            UpdateProps();
        }

        /// <summary>Überschreibt Mirror.</summary>
        public override void Mirror(Vector3 center, Vector3 axis, bool createUndoEntry) {
            base.Mirror(center, axis, createUndoEntry);
            UpdateProps();
        }

        /// <summary>Überschreibt Transform.</summary>
        public override void Transform(Matrix4 matrix, bool createUndoEntry) {
            base.Transform(matrix, createUndoEntry);
            UpdateProps();
        }

        /// <summary>Überschreibt Reshape.</summary>
        public override void Reshape(BaseObjectEventDataReshaped reshapeData, bool createUndoEntry) {
            base.Reshape(reshapeData, createUndoEntry);
            UpdateProps();
        }

        /// <summary>Überschreibt GetTypeName.</summary>
        public override string GetTypeName(TypeNameCase nameCase) {
            switch (nameCase) {
                case TypeNameCase.Plural: return Strings.strArrowPlural;
                case TypeNameCase.Genitive: return Strings.strArrowGenitive;
                default: return Strings.strArrowSingular;
            }
        }

        /// <summary>Überschreibt IsModifiableBy.</summary>
        public override bool IsModifiableBy(ReshapeModifications modification) {
            // Only alterable reshapes are allowed. Any other reshape flag rejects the whole
            // modification.
            if (FlagSet.AnyFlagsSet(modification, ReshapeModifications.All & ~ReshapeModifications.Alterable)) return false;
            return true;
        }

        /// <summary>Gibt an, ob numerische Modifikationen des des Grundrisses erlaubt sind.
        /// Überschreibt AllowsNumericModifications.</summary>
        public override bool AllowsNumericModifications { get { return false; } }

        /// <summary>Gibt die geometrischen Daten des Objekts als IGeo3D-Objekt bereit, um sie abzufragen.
        /// Der durch die abrufende Methode erzeugte Rückgabewert wird neu erzeugt und kann daher frei bearbeitet werden.
        /// Es handelt sich also nicht um eine direkte Referenz auf die Geometriedaten.
        /// Überschreibt GeometricData.</summary>
        public override IGeo3D GeometricData { get { return new Poly3(this.Polygon); } }

        /// <summary>Gibt die Ebene, in der das Grundrissdokument liegt bzw. in der der Grundriss liegen muss.
        /// Überschreibt ReshapePlane.</summary>
        public override Plane ReshapePlane { get {
                // A plane needs at least three points. With fewer points, null is returned instead
                // of a plane.
                if (polygon.PointCount < 3) return null;
                return polygon.GetPolygonPlane();
            } }

        /// <summary>Gibt an, ob das Grundrissdokument reshaped werden kann,
        /// d.h. ob numerische Modifikationen an ihm erlaubt sind.
        /// Überschreibt IsReshapeableNumeric.</summary>
        public override bool IsReshapeableNumeric { get { return false; } }

        /// <summary>Gibt Eigenschaften der Ansichten an, in denen dieses Objekt reshapet werden kann.
        /// Überschreibt AllowedViews.</summary>
        public override AllowedReshapeViews AllowedViews {
            get {
                return AllowedReshapeViews.TopView;
            }
            // The setter is deliberately empty so that top view stays the only reshape view.
            set {
            }
        }

        /// <summary>
        /// Updates the properties that are inside of the FEPArrowProperties.
        /// Needed mainly for legend symbol montage where the Arrows are
        /// updated before the lookup.
        /// </summary>
        private void UpdateProps() {
            // The centre points are rebuilt from the outline after every transform. Without this,
            // start, knee and end would lag behind moves until the next apply.
            FEPArrowProperties props = objectProps[0] as FEPArrowProperties;
            if (props != null) {
                // The point count decides the type here just as in OnAppliedData. Seven means
                // straight, so the angle point is cleared.
                if (polygon.PointCount == 7) {
                    props.StartPoint = new Vector2(polygon.Points[0].MidPoint(polygon.Points[6]));
                    props.AnglePoint = null;
                    props.EndPoint = new Vector2(polygon.Points[1].MidPoint(polygon.Points[5]));
                } else {
                    props.StartPoint = new Vector2(polygon.Points[0].MidPoint(polygon.Points[8]));
                    props.AnglePoint = new Vector2(polygon.Points[1].MidPoint(polygon.Points[7]));
                    props.EndPoint = new Vector2(polygon.Points[2].MidPoint(polygon.Points[6]));
                }
            }
        }

    }

}
