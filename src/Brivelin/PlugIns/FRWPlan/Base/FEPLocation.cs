using System;
using System.Runtime.Serialization;

using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.V2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;

using Brivelin.PlugIns.FRWPlan.Resources;

namespace Brivelin.PlugIns.FRWPlan.Base
{
    /// <summary>
    /// This class contains the features of the locations of the project to be seen by naked eye in a quick manner.
    /// </summary>
    [Serializable]
    [ClassVersion(1)]
    public class FEPLocation : BaseFEPLocationPoly
    {
        #region Member variables
        #endregion

        #region Static members
        #endregion

        #region Constructors
        /// <summary>
        /// Class constructor. It creates a location V2D object from a poly in 3D.
        /// </summary>
        /// <param name="doc">Mandatory. The document this object is associated with.</param>
        /// <param name="viewSpecific">True if this object is view specific and needs to be updated every time a view
        /// is changed.</param>
        /// <param name="poly">Mandatory. The poly from where the object is created.</param>
        /// <param name="properties">Mandatory. The properties describing this object.</param>
        /// <param name="cloneGeo">If a geo3D object is provided this determines its ownership and data copying.</param>
        /// <param name="cloneProps">If the properties are provided, this determines if these are just referenced or fully
        /// cloned.</param>
        public FEPLocation(Document doc, bool viewSpecific, Poly3 poly,
            FEPLocationProperties properties, bool cloneGeo, bool cloneProps)
            : base(doc, viewSpecific, poly, properties, cloneGeo, cloneProps)
        {
        } // FEPLocation

        /// <summary>
        /// Copies the locations.
        /// </summary>
        /// <param name="source">The location to be cloned.</param>
        public FEPLocation(FEPLocation source)
            : base(source)
        {
        } // FEPLocation

        /// <summary>
        /// Called after changes were already applied to the object.
        /// </summary>
        /// <param name="eventArgs">The event arguments</param>
        protected override void OnAppliedData(AppliedDataEventArgs eventArgs)
        {
            // The base apply runs first, and the shape is then rebuilt from the properties it has
            // just applied.
            base.OnAppliedData(eventArgs);

            // Rebuild the polygon as a circle around its center with the width given by the properties.
            FEPLocationProperties props = objectProps[0] as FEPLocationProperties;
            if (props != null)
            {
                // The polygon is replaced by a discretized circle on the XY plane around the old
                // centre, with a radius of half the width. A width of 2 gives a circle of radius
                // 1, and any earlier outline is lost.
                poly = new Circle3(new Vector3(poly.GetCenter()), props.Width / 2, Vector3.unitZ).Discretize();
            }
            // When the properties are of another type, the polygon is left unchanged.
            return;
        } // OnAppliedData

        /// <summary>
        /// This object's custom de-serialization constructor.
        /// </summary>
        /// <param name="info">The info parameter that holds all this object's data.</param>
        /// <param name="context">The streaming context related to this serialization method call. It is not used.
        /// </param>
        public FEPLocation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        } // FEPLocation

        #endregion
        #region Operators
        #endregion
        #region Properties
        #endregion
        #region Methods
        /// <summary>
        /// This method provides a custom-made way to copy the object.
        /// </summary>
        /// <returns>Returns a deep copy of the current instance.</returns>
        public override object Clone()
        {
            // A normal clone gets a new GUID, so it becomes a distinct location.
            return new FEPLocation(this) { objectGuid = Guid.NewGuid() };
        } // Clone

        /// <summary>
        /// Returns a clone used by the Undo/Redo mechanisms. The clone keeps the object's ID, so that objects
        /// could be replaced/deleted by their ID.
        /// </summary>
        /// <returns>A permanent clone.</returns>
        public override object CloneUndo()
        {
            // The undo clone keeps the GUID, so undo and redo can match it by ID.
            return new FEPLocation(this);
        } // CloneUndo

        /// <summary>
        /// This routine adds this object to the specified view.
        /// </summary>
        public override void Insert2DRep(ViewMan2D viewMan)
        {
            // Objects that are not view specific appear only in top views. View-specific objects
            // go into every view.
            if (!IsViewSpecific && !(viewMan is ViewManTopView))
            {
                return;
            }

            // Without location properties there are no line or fill settings to draw with, so
            // nothing is inserted.
            FEPLocationProperties props = objectProps[0] as FEPLocationProperties;
            if (props == null)
                return;
            // Section views take the polygon without clipping. Other views use the normal insert.
            if (viewMan is ViewManSection)
                ((ViewManSection)viewMan).InsertPoly3NoClip(this, poly, props.LineProps, props.FillProps, V2DObjectBehaviorFlags.DefaultFFO);
            else
                viewMan.InsertPoly3(this, poly, props.LineProps, props.FillProps, V2DObjectBehaviorFlags.DefaultFFO);
            // Exactly one insert is made per call.
            return;
        } // Insert2DRep

        /// <summary>
        /// Returns a full description of the object's type.
        /// </summary>
        /// <param name="nameCase">Specifies the possible variations of the object's type name.</param>
        /// <returns>The full description of the object's type.</returns>
        public override string GetTypeName(TypeNameCase nameCase)
        {
            // Any case not listed below falls back to the singular name.
            switch (nameCase)
            {
                case TypeNameCase.Singular: return Strings.strLocationSingular;
                case TypeNameCase.Plural: return Strings.strLocationPlural;
                case TypeNameCase.Genitive: return Strings.strLocationGenitive;
            }

            // This is the fallback for cases not handled in the switch above.
            return Strings.strLocationSingular;
        } // GetTypeName

        /// <summary>
        /// A method to check whether the object could be modified using the provided modification.
        /// </summary>
        /// <param name="modification">The modification to check modifiability against.</param>
        /// <returns>True if modification is allowed, false otherwise.</returns>
        public override bool IsModifiableBy(ReshapeModifications modification)
        {
            // Reshape modifications
            if (FlagSet.AnyFlagsSet(modification,
                CyCore.ReshapeModifications.RotateAllRef |
                CyCore.ReshapeModifications.RotateSelectedRef |
                CyCore.ReshapeModifications.ModifyLength |
                CyCore.ReshapeModifications.NewStartCoordinate |
                CyCore.ReshapeModifications.NewEndCoordinate |
                CyCore.ReshapeModifications.DisplaceAll |
                CyCore.ReshapeModifications.DisplaceSelected)
            )
            {
                // Rotating, changing the length, moving endpoints or displacing are all refused,
                // because the shape is regenerated as a circle from the width.
                return false;
            }

            // Any modification outside the refused set is allowed.
            return true;
        } // IsModifiableBy
        #endregion

        #region BaseObject Members
        /// <summary>
        /// Returns true if the object supports dimension reshaping of any kind.
        /// </summary>
        public override bool AllowsNumericModifications
        {
            // Numeric dimension edits are switched off. The size comes only from the width
            // property.
            get { return false; }
        } // AllowsNumericModifications

        /// <summary>
        /// Returns the V2D object representing the object's geometry.
        /// </summary>
        public override IGeo3D GeometricData
        {
            // A new Poly3 is returned on each call, so callers never hold the object's own
            // geometry.
            get { return new Poly3(Polygon); }
        } // GeometricData
        #endregion

        #region BaseReshape Members
        /// <summary>
        /// Returns the default plane for reshape operations.
        /// </summary>
        public override Plane ReshapePlane
        {
            // Returns null for degenerate polygons, so callers must handle a missing plane.
            get
            {
                if (poly.PointCount < 3)
                    // No plane can be derived from less than three points.
                    return null;

                // The plane is derived from the polygon's own points.
                return poly.GetPolygonPlane();
            }
        } // ReshapePlane

        /// <summary>
        /// Returns true if the object supports reshaping of coordinates and dimensions.
        /// </summary>
        public override bool IsReshapeableNumeric
        {
            // Numeric reshaping is always disabled for locations.
            get { return false; }
        } // IsReshapeableNumeric

        /// <summary>
        /// Returns the view types within which reshaping is enabled.
        /// </summary>
        public override AllowedReshapeViews AllowedViews
        {
            // Reshaping is limited to cross-section views.
            get { return AllowedReshapeViews.CrossSectionView; }
            // The setter ignores its value, so the allowed views can never be changed from
            // outside.
            set
            { }
        } // AllowedViews
        #endregion
    } // FEPLocation
} // Brivelin.PlugIns.FRWPlan.Base
