/*
 * A plan object whose geometry is one polygon, held in `poly`, which it draws only in 2D views
 * using the line and fill settings from its property set. Every move, rotate, transform, mirror
 * and reshape first calls the base class and then applies the same change to `poly`, which keeps
 * the base transformation and the outline in step. When applied data carries a width that differs
 * from the outline's flat width, the polygon is rescaled about its center and the transformation
 * follows the new center. Clone gives the copy a new guid, CloneUndo keeps the old one, and
 * serialization stores the outline under "Poly".
 */
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.V2D;
using Brivelin.CyGUI;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;
namespace Brivelin.PlugIns.FRWPlan.Base
{
    [Serializable]
    [ClassVersion(1)]
    public class BaseFEPArrowPoly : BaseObject, IGrapics2DElement, IToggleOffsetProvider, IReshapeable
    {
        /// <summary>
        /// The outline geometry; all geometric operations change this instance in place, and
        /// Polygon hands out this same reference.
        /// </summary>
        protected Poly3 poly;
        /// <summary>
        /// With cloneGeo false the object keeps the caller's Poly3, so later moves also change the
        /// caller's polygon; the same holds for cloneProps and the property set.
        /// </summary>
        public BaseFEPArrowPoly(Document doc, bool viewSpecific, Poly3 poly, FEPArrowFilled2DProperties properties, bool cloneGeo, bool cloneProps) : base(doc)
        {
            ObjectVersion = 1;
            this.poly = cloneGeo ? (Poly3)poly.Clone() : poly;
            // The transformation starts at the polygon's center, which OnAppliedData later keeps
            // updated with MoveTo.
            transformation.Move(poly.GetCenter());
            FEPArrowFilled2DProperties localProps = cloneProps ? (FEPArrowFilled2DProperties)properties.Clone() : properties;
            // Props2D later finds this property set in objectProps by its type.
            objectProps.Add(localProps);
            objectViewSpecific = viewSpecific;
        }
        public BaseFEPArrowPoly(BaseFEPArrowPoly source) : base(source)
        {
            // The polygon is cloned so that a copy or undo snapshot cannot change the source's
            // outline.
            poly = (Poly3)source.poly.Clone();
        }
        protected BaseFEPArrowPoly(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the key written by GetObjectData.
            poly = (Poly3)info.GetValue("Poly", typeof(Poly3));
        }
        // IBaseObject methods:
        public override void UpdateModified(BaseObjectEventArgs eventArgs)
        { /* nothing to do */ }
        // ITransformable methods
        public override void Move(Vector3 translation, bool createUndoEntry)
        {
            base.Move(translation, createUndoEntry);
            // The outline is moved after the base call, so both hold the same translation.
            poly.Translate(translation);
        }
        public override void Rotate(Vector3 center, Vector3 axis, double angle, bool createUndoEntry)
        {
            base.Rotate(center, axis, angle, createUndoEntry);
            poly.Rotate(center, axis, angle);
            // The fill turns with the outline by the angle of the rotation.
            if (Props2D != null)
                Props2D.FillProps.Rotation += angle;
        }
        public override void Transform(Matrix4 matrix, bool createUndoEntry)
        {
            base.Transform(matrix, createUndoEntry);
            poly.Transform(matrix);
        }
        /// <summary>
        /// A null reshapeData, or newGeo that is not a Poly3, leaves the outline unchanged;
        /// otherwise the values are copied into the existing poly, so references to Polygon stay
        /// valid.
        /// </summary>
        public override void Reshape(BaseObjectEventDataReshaped reshapeData, bool createUndoEntry)
        {
            base.Reshape(reshapeData, createUndoEntry);
            Poly3 modifiedPoly = reshapeData?.newGeo as Poly3;
            if (modifiedPoly != null)
                poly.CopyValuesFrom(modifiedPoly);
        }
        public override bool IsMutableBy(Modifications modification)
        {
            // Any one of Add, RemoveFromContainer or Delete is enough to refuse the modification.
            if (modification.AnyFlagsSet(Modifications.Add | Modifications.RemoveFromContainer | Modifications.Delete))
                return false; // no add, no delete
            return true;
        }
        public override void Insert2DRep(ViewMan2D viewMan)
        {
            // An object that is not view-specific appears only in top views; a view-specific one
            // is drawn in whichever 2D view asks.
            if (!IsViewSpecific && !(viewMan is ViewManTopView))
                return;
            FEPArrowProperties props = Props2D;
            if (props == null)
                return;
            if (viewMan is ViewManSection)
                ((ViewManSection)viewMan).InsertPoly3NoClip(this, poly, props.LineProps, props.FillProps, V2DObjectBehaviorFlags.Object2D | V2DObjectBehaviorFlags.SelectableObject2D | V2DObjectBehaviorFlags.SnappableObject2D);
            else
                viewMan.InsertPoly3(this, poly, props.LineProps, props.FillProps, V2DObjectBehaviorFlags.Object2D | V2DObjectBehaviorFlags.SelectableObject2D | V2DObjectBehaviorFlags.SnappableObject2D);
        }
        /// <summary>
        /// The object has no 3D representation.
        /// </summary>
        public override void Insert3DRep(ViewMan3D viewMan)
        {
            return;
        }
        public override Poly2 GetPoly2D(ViewMan2D viewMan)
        {
            // In a top view, or with no view manager, the world polygon is projected along Z
            // directly; a section view first converts it into view coordinates.
            if (viewMan == null || viewMan is ViewManTopView)
                return new Poly2(poly, Util.AxisType.Z);
            if (viewMan is ViewManSection)
                return new Poly2(viewMan.WCtoViewManC(poly), Util.AxisType.Z);
            return base.GetPoly2D(viewMan);
        }
        public override void Mirror(Vector3 center, Vector3 axis, bool createUndoEntry)
        {
            base.Mirror(center, axis, createUndoEntry);
            // A mirror matrix is built from the same center and axis that were passed to the base
            // class, so the outline matches the base transformation.
            Matrix4 matrix = new Matrix4();
            matrix.InitMirrored(center, axis);
            poly.Transform(matrix);
            FEPArrowProperties props2D = Props2D;
            if (props2D == null)
                return;
            Image image = props2D.FillProps.Image;
            // The fill image is always flipped horizontally, whatever the mirror axis.
            if (image != null)
                image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
        }
        public override object Clone()
        {
            // Clone gives the copy its own identity, unlike CloneUndo.
            BaseFEPArrowPoly obj = new BaseFEPArrowPoly(this);
            obj.objectGuid = System.Guid.NewGuid(); // copy needs to have its own unique guid
            return obj;
        }
        public override object CloneUndo()
        {
            // The undo snapshot keeps the original guid.
            return new BaseFEPArrowPoly(this);
        }
        public override string GetTypeName(TypeNameCase nameCase)
        {
            switch (nameCase)
            {
                case TypeNameCase.Singular:
                    return ResourceHelper.GetString("strPolySingular");
                case TypeNameCase.Plural:
                    return ResourceHelper.GetString("strPolyPlural");
                case TypeNameCase.Genitive:
                    return ResourceHelper.GetString("strPolyGenitive");
                default:
                    return base.GetTypeName(nameCase);
            }
        }
        /// <summary>
        /// Rescales the outline to the width in the properties. Example outside section views:
        /// Width 2 and props.Width 4 give scaleX 2 and scaleY 1. Nothing happens when props.Width
        /// is near zero or already equals the width.
        /// </summary>
        protected override void OnAppliedData(AppliedDataEventArgs eventArgs)
        {
            FEPArrowProperties props = Props2D;
            if (props != null)
            {
                double width = Width;
                if (!Util.NearZero(props.Width) && !Util.NearEqual(width, props.Width))
                {
                    Vector3 oldCenter = poly.GetCenter();
                    double scaleX = props.Width / width, scaleY = 1.0;
                    BView2D view2D = objectFoil as BView2D;
                    Vector3 newCenter;
                    if (view2D != null)
                    {
                        if (view2D.IsSectionView)
                        {
                            ViewMan2D viewMan = view2D.View.ViewMap.ViewMan as ViewMan2D;
                            if (viewMan != null)
                            {
                                BBox3 bbox = poly.GetBBox();
                                // In a section view each axis is scaled by its share of the
                                // view-plane normal, e.g. a normal of (0,1,0) gives the full width
                                // along x and leaves y as it is.
                                scaleX = Util.NearZero(viewMan.ViewPlane.Normal.y) ? 1.0 : (props.Width * Math.Abs(viewMan.ViewPlane.Normal.y) / bbox.Width);
                                scaleY = Util.NearZero(viewMan.ViewPlane.Normal.x) ? 1.0 : (props.Width * Math.Abs(viewMan.ViewPlane.Normal.x) / bbox.Depth);
                                poly.Scale(scaleX, scaleY, 1.0);
                            }
                        }
                        else
                            poly.Scale(scaleX, scaleY, 1.0);
                    }
                    else
                        poly.Scale(scaleX, scaleY, 1.0);
                    // In a section view without a 2D view manager no scaling takes place, so the
                    // centers match and the shift below is zero.
                    newCenter = poly.GetCenter();
                    // compensate the shift caused by scaling
                    poly.Translate(oldCenter - newCenter);
                    transformation.MoveTo(poly.GetCenter()); // update the objects transformation    
                }
            }
        }
        public virtual bool IsModifiableBy(ReshapeModifications modification)
        {
            // Moving or removing points is allowed; adding points is not.
            if (modification.AnyFlagsSet(ReshapeModifications.AddPoints))
                return false;		// no adding points
            return true;
        }
        public virtual bool AllowsNumericModifications { get { return true; } }
        /// <summary>
        /// A new Poly3 is built from the outline on each call.
        /// </summary>
        public virtual IGeo3D GeometricData { get { return new Poly3(Polygon); } }
        public virtual Plane ReshapePlane
        {
            get
            {
                // Fewer than three points do not define a plane, so there is no reshape plane.
                if (poly.PointCount < 3)
                    return null;
                return poly.GetPolygonPlane();
            }
        }
        public virtual bool IsReshapeableNumeric { get { return true; } }
        /// <summary>
        /// The setter ignores assignments, so reshaping stays limited to the top view.
        /// </summary>
        public virtual AllowedReshapeViews AllowedViews { get { return AllowedReshapeViews.TopView; } set { } }
        public bool AddToggleOffsets(Vector3List toggleOffsets, Modifications modification)
        {
            Vector3 center = poly.GetCenter();
            // One offset for each point, pointing from the point to the center; for example,
            // center (0,0) and point (1,2) give (-1,-2).
            foreach (Vector3 p in poly.Points)
                toggleOffsets.Add(center - p);
            return true;
        }
        public void TransformToggleOffset(Vector3 toggleOffset)
        { }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Poly", poly);
        }
        public void RotateInViewPlane(Vector3 center, double angle)
        {
        }
        [AssignableProperty(typeof(CyCore.ResourceHelper), "strProps2D", AssignablePropertyType.Category)]
        public FEPArrowProperties Props2D { get { return objectProps.GetTypedObject(typeof(FEPArrowProperties)) as FEPArrowProperties; } }
        public Poly3 Polygon { get { return poly; } }
        /// <summary>
        /// The width that OnAppliedData compares with the width in the properties.
        /// </summary>
        public double Width { get { return poly.FlatWidth; } }
        public double Height { get { return poly.FlatHeight; } }
    }
}
