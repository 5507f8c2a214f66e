using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Resources;

namespace Cad.PlugIns.FRWPlan.Base
{
    /// <summary>
    /// Holds all details of a location that is inserted into the building.
    /// </summary>
    [Serializable]
    [ClassVersion (1)]
    public class FEPLocation : BaseFEPLocationPoly
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FEPLocation" /> class.
        /// </summary>
        /// <param name="doc">The document the object should be initialized with.</param>
        /// <param name="viewSpecific">true if the object should be shown only in the view specified else false.</param>
        /// <param name="poly">The poly the object should be initialized with.</param>
        /// <param name="properties">The properties the object should be initialized with.</param>
        /// <param name="cloneGeo">true if the specified geometry should be cloned else the specified geometry will be used directly.</param>
        /// <param name="cloneProps">true if the specified properties should be cloned else the specified geometry will be used directly.</param>
        /// <exception cref="ArgumentNullException"><paramref name="doc" /> or <paramref name="properties" /> or <paramref name="poly" /> is a null reference.</exception>
        public FEPLocation(Document doc, bool viewSpecific, Poly3 poly, FEPLocationProperties properties, bool cloneGeo, bool cloneProps)
         : base (doc, viewSpecific, poly, properties, cloneGeo, cloneProps)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FEPLocation" /> class using another FEP location.
        /// </summary>
        /// <param name="source">The source object specifying the object to copy.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source" /> is a null reference.</exception>
        public FEPLocation(FEPLocation source)
         : base(source)
        {
        }

        /// <summary>
        /// This method runs all procedures required after some object data has been modified.
        /// </summary>
        /// <param name="eventArgs">A <see cref="AppliedDataEventArgs" /> defining the event data.</param>
        protected override void OnAppliedData(AppliedDataEventArgs eventArgs)
        {
            // The base applies the new data first, so the width read below already holds the
            // edited value.
            base.OnAppliedData (eventArgs);

            //Recalculate the location circle
            FEPLocationProperties locationProps = this.objectProps[0] as FEPLocationProperties;
            if (locationProps != null)
            {
                // The outline is always rebuilt as a discretized circle of diameter Width around
                // the current center, and any other shape is discarded. For example, a width of 2
                // gives a radius of 1.
                this.polygon = new Circle3 (new Vector3(polygon.GetCenter()), locationProps.Width / 2, Vector3.unitZ).Discretize ();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FEPLocation" /> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public FEPLocation(SerializationInfo info, StreamingContext context)
         : base(info, context)
        {
        }

        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            FEPLocation obj = new FEPLocation(this);
            obj.objectGuid = Guid.NewGuid();

            return obj;
        }

        /// <summary>
        /// Creates a copy of the current instance for use in Undo/Redo.
        /// </summary>
        public override object CloneUndo()
        {
            return new FEPLocation(this);
        }

        /// <summary>
        /// Inserts the 2D representation into the given view manager.
        /// </summary>
        /// <param name="viewMan">The 2D view manager to insert the 2D representation into.</param>
        public override void Insert2DRep(ViewMan2D viewMan)
        {
            // Objects that are not view specific are drawn only in top views.
            if (!this.IsViewSpecific && !(viewMan is ViewManTopView))
                return;

            FEPLocationProperties locationProps = this.objectProps[0] as FEPLocationProperties;
            if (locationProps == null)
                return;

            ViewManSection viewManSection = viewMan as ViewManSection;
            // Section views use the no-clip insertion, so the marker is drawn in full and not
            // clipped by the section.
            if (viewManSection != null)
            {
                viewManSection.InsertPoly3NoClip (this, this.polygon, locationProps.LineProps,
                                                  locationProps.FillProps, V2DObjectBehaviorFlags.ScaleWithViewScale |
                                                             V2DObjectBehaviorFlags.ExcludeFromPicking);
            }
            else
                viewMan.InsertPoly3 (this, this.polygon, locationProps.LineProps,
                                     locationProps.FillProps, V2DObjectBehaviorFlags.ScaleWithViewScale |
                                                        V2DObjectBehaviorFlags.ExcludeFromPicking);
        }

        /// <summary>
        /// Gets the type name of the object using the given name case.
        /// </summary>
        /// <param name="nameCase">The name case to use.</param>
        public override string GetTypeName(TypeNameCase nameCase)
        {
            switch (nameCase)
            {
                case TypeNameCase.Any:
                    return Resources.Strings.strLocationSingular;

                case TypeNameCase.Plural:
                    return Resources.Strings.strLocationPlural;
                    
                case TypeNameCase.Genitive:
                    return Resources.Strings.strLocationGenitive;
            }

            // Name cases not handled in the switch fall back to the singular form.
            return Resources.Strings.strLocationSingular;
        }

        /// <summary>
        /// Gets a value indicating whether the given reshape modifications leave the reshapeable unchanged.
        /// </summary>
        /// <param name="modification">The modification that should be checked whether it changes the reshapeable.</param>
        public override bool IsModifiableBy(ReshapeModifications modification)
        {
            // Scaling, moving, mirroring and rotation all report false, so the reshape code never
            // offers them for a location marker.
            if (FlagSet.AnyFlagsSet(modification, ReshapeModifications.Scale | ReshapeModifications.Move |
                                         ReshapeModifications.MirrorXComp | ReshapeModifications.MirrorYComp |
                                         ReshapeModifications.RotateXComp | ReshapeModifications.RotateYComp))
                return false;
            
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the reshaping of this object is only possible if the view it belongs to is in edit mode.
        /// </summary>
        public override bool AllowsNumericModifications
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the geometric data of the object that can be modified.
        /// </summary>
        public override IGeo3D GeometricData
        {
            // A copy of the polygon is handed out, so reshape code cannot change the stored
            // outline directly.
            get { return new Poly3 (this.Polygon); }
        }

        /// <summary>
        /// Gets the plane to reshape the object in.
        /// </summary>
        public override Plane ReshapePlane
        {
            get
            {
                // Fewer than three points cannot define a plane, so null means the object has no
                // reshape plane.
                if (polygon.PointCount < 3)
                    return null;

                return polygon.GetPolygonPlane ();
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the reshaping of this object is only possible if the view it belongs to is in edit mode.
        /// </summary>
        public override bool IsReshapeableNumeric
        {
            get { return false; }
        }

        /// <summary>
        /// Specifies the views this object should only be shown in.
        /// <br />
        /// This value is only used if <see cref="CyCore.BaseObject.IsViewSpecific" /> is true.
        /// </summary>
        public override AllowedReshapeViews AllowedViews
        {
            get
            {
                // The value is fixed to the edit view, and the empty setter discards any
                // assignment.
                return AllowedReshapeViews.EditView;
            }
            set {}
        }
    } // End of class FEPLocation
} // End of namespace Cad.PlugIns.FRWPlan.Base
