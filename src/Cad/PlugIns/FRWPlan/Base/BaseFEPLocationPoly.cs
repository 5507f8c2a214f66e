using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;

namespace Cad.PlugIns.FRWPlan.Base
{
  /// <summary>
  /// Description of the class 'BaseFEPLocationPoly'.
  /// </summary>
  [Serializable, ClassVersion(1)]
  public class BaseFEPLocationPoly : BaseObject, IGrapics2DElement, IToggleOffsetProvider, IReshapeable
  {
    #region Members

    /// <summary>The point list.</summary>
    protected Poly3 polygon;


    #endregion // Members
    #region Construction

    /// <summary>
    /// Constructor which takes a document and some properties.
    /// </summary>
    /// <param name="doc">Document this object belongs to.</param>
    /// <param name="viewSpecific">Determine if the object is view specific.</param>
    /// <param name="poly">Geometry of the object (gets cloned).</param>
    /// <param name="properties">The properties used by this object (gets cloned).</param>
    /// <param name="cloneGeo">Determine wether geometry data is cloned or copied.</param>
    /// <param name="cloneProps">Determine wether properties are cloned or copied.</param>
    /// <seealso cref="BaseObject.Document"/><seealso cref="BaseObject(Document)"/>
    public BaseFEPLocationPoly(Document doc, bool viewSpecific, Poly3 poly, FEPLocationFilled2DProperties properties, bool cloneGeo, bool cloneProps)
      : base(doc)
    {
      // Marks the data layout written by GetObjectData, which stores only the polygon beyond what
      // the base class writes.
      ObjectVersion = 1;
      // With cloneGeo false the caller's Poly3 becomes this object's geometry and is changed by
      // later edits.
      polygon = cloneGeo ? (Poly3)poly.Clone() : poly;
      // The transformation starts at the polygon's center, so the reference point sits in the
      // middle of the marker.
      transformation.Move(poly.GetCenter());
      // With cloneProps false the properties instance is shared with the caller.
      FEPLocationFilled2DProperties props = cloneProps ? (FEPLocationFilled2DProperties)properties.Clone() : properties;
      objectProps.Add(props);
      objectViewSpecific = viewSpecific;
    }

    #endregion // Construction

    #region Copying

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="source">Instance this object is copied from.</param>
    public BaseFEPLocationPoly(BaseFEPLocationPoly source)
      : base(source)
    {
      // The polygon is always deep-copied, so clones and undo snapshots never share geometry with
      // their source.
      polygon = (Poly3)source.polygon.Clone();
    }

    #endregion // Copying

    #region Serialization

    /// <summary>
    /// Used for deserialization.
    /// </summary>
    /// <param name="info">SerializationInfo.</param>
    /// <param name="context">StreamingContext.</param>
    protected BaseFEPLocationPoly(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // The key "Poly" must match the one written in GetObjectData.
      polygon = (Poly3)info.GetValue("Poly", typeof(Poly3));
    }

    #endregion // Serialization

    #region BaseObject

    /// <summary>
    /// Updates all properties after a modification is done by providing 
    /// auto dimensioning and so on.
    /// </summary>
    /// <param name="eventArgs">Provides additional information.</param>
    public override void UpdateModified(BaseObjectEventArgs eventArgs)
    {
    }

    /// <summary>
    /// Translates the object by the specified amount.
    /// </summary>
    /// <param name="translation">Amount to translate by.</param>
    /// <param name="createUndoEntry">Determine if undo redo information should be created</param>
    public override void Move(Vector3 translation, bool createUndoEntry)
    {
      base.Move(translation, createUndoEntry);


      // The polygon is kept in world coordinates apart from the transformation, so it has to be
      // moved as well.
      polygon.Translate(translation);
    }

    /// <summary>
    /// Rotates the object around a base point and rotation axis.
    /// </summary>
    /// <param name="center">Rotation base point.</param>
    /// <param name="axis">Rotation axis.</param>
    /// <param name="angle">Angle to rotate by.</param>
    /// <param name="createUndoEntry">Determine if undo redo information should be created</param>
    public override void Rotate(Vector3 center, Vector3 axis, double angle, bool createUndoEntry)
    {
      base.Rotate(center, axis, angle, createUndoEntry);

      polygon.Rotate(center, axis, angle);
      // The fill turns with the polygon by the angle passed in.
      if (Props2D != null)
        Props2D.FillProps.Rotation += angle;
    }

    /// <summary>
    /// Transforms the object using a pre-defined transformation matrix.
    /// </summary>
    /// <param name="matrix">Transformation matrix.</param>
    /// <param name="createUndoEntry">Determine if undo redo information should be created</param>
    /// <seealso cref="Matrix4"/>
    public override void Transform(Matrix4 matrix, bool createUndoEntry)
    {
      base.Transform(matrix, createUndoEntry);


      polygon.Transform(matrix);
    }

    /// <summary>
    /// Reshapes the object to the specified geometry.
    /// </summary>
    /// <param name="reshapeData">New geometry, e.g.</param>
    /// <param name="createUndoEntry">Determine if undo redo information should be created</param>
    public override void Reshape(BaseObjectEventDataReshaped reshapeData, bool createUndoEntry)
    {
      base.Reshape(reshapeData, createUndoEntry);

      Poly3 geo = reshapeData?.newGeo as Poly3;
      // A reshape without Poly3 geometry leaves the polygon unchanged; copying the values in place
      // keeps the references held through Polygon valid.
      if (geo != null) polygon.CopyValuesFrom(geo);
    }

    /// <summary>
    /// Determine whether this object can be modified by event.
    /// </summary>
    /// <param name="modification">Type of modification.</param>
    /// <returns>True if it is mutable.</returns>
    public override bool IsMutableBy(Modifications modification)
    {
      // General transforms and edits are refused; move, rotate, mirror and reshape are still
      // permitted.
      if (modification.AnyFlagsSet(Modifications.Transform | Modifications.Edit | Modifications.EditExtern))
        return false;

      return true;
    }

    #endregion // BaseObject

    #region BaseObject implementation

    /// <summary>
    /// Inserts a 2D representation into the result edit of an 2D viewman.
    /// </summary>
    /// <param name="viewMan">ViewMan2D.</param>
    /// <seealso cref="ViewMan2D"/>
    public override void Insert2DRep(ViewMan2D viewMan)
    {
      // An object that is not view specific is drawn only in the top view.
      if (!IsViewSpecific && !(viewMan is ViewManTopView))
        return;

      FEPLocationProperties props = Props2D;
      if (props == null)
        return;

      // insert without clipping if in section
      ViewManSection viewManSection = viewMan as ViewManSection;
      // Section views take the polygon without clipping, so the whole marker stays visible.
      if (viewManSection != null)
        viewManSection.InsertPoly3NoClip(this, polygon, props.LineProps, props.FillProps, V2DObjectBehaviorFlags.CanDrag | V2DObjectBehaviorFlags.CanMove |
          V2DObjectBehaviorFlags.CanToggle);
      else
        viewMan.InsertPoly3(this, polygon, props.LineProps, props.FillProps, V2DObjectBehaviorFlags.CanDrag | V2DObjectBehaviorFlags.CanMove |
          V2DObjectBehaviorFlags.CanToggle);
    }

    /// <summary>
    /// Inserts a 3D representation into the result node of a 3D viewman.
    /// </summary>
    /// <param name="viewMan">ViewMan3D.</param>
    /// <seealso cref="ViewMan3D"/>
    public override void Insert3DRep(ViewMan3D viewMan)
    {
      // This object is never inserted into 3D
    }

    /// <summary>
    /// Gets an 2D projection for the specified view manager.
    /// </summary>
    /// <param name="viewMan">ViewMan2D to create the projection polygon for.</param>
    /// <returns>Projected polygon.</returns>
    public override Poly2 GetPoly2D(ViewMan2D viewMan)
    {
      // A null view manager is handled like the top view.
      if (viewMan == null || viewMan is ViewManTopView)
        return new Poly2(polygon, AxisType.XA);
      else if (viewMan is ViewManSection)
        return new Poly2(viewMan.WCtoViewManC(polygon), AxisType.XA);
      else
        return base.GetPoly2D(viewMan);
    }

    /// <summary>
    /// Mirrors an object by a specified mirror plane.
    /// </summary>
    /// <param name="center">Mirror base point.</param>
    /// <param name="axis">Mirror axis.</param>
    /// <param name="createUndoEntry">Determine if undo redo information should be created.</param>
    public override void Mirror(Vector3 center, Vector3 axis, bool createUndoEntry)
    {
      base.Mirror(center, axis, createUndoEntry);

      Matrix4 matrix = new Matrix4();
      matrix.InitMirrored(center, axis);
      polygon.Transform(matrix);

      FEPLocationProperties props = Props2D;
      if (props == null)
        return;

      System.Drawing.Image image = props.FillProps.Image;
      if (image == null)
        return;

      // The flip is done in place on the Image object, so it affects every user of that image.
      image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
    }
    #endregion // BaseObject implementation

    #region CyCore.BaseObject

    /// <summary>
    /// Clones this object including all properties and underlying data.
    /// </summary>
    /// <returns>Cloned instance.</returns>
    public override object Clone()
    {
      BaseFEPLocationPoly obj = new BaseFEPLocationPoly(this);
      // Clones get a new GUID; CloneUndo keeps the old one so undo can match the object again.
      obj.objectGuid = Guid.NewGuid();
      return obj;
    }

    /// <summary>
    /// Clones this object to be used as undo data.
    /// </summary>
    /// <returns>Cloned instance.</returns>
    public override object CloneUndo()
    {
      return new BaseFEPLocationPoly(this);
    }

    /// <summary>
    /// Gets the name of this type of object.
    /// </summary>
    /// <remarks>Used for undo or redo descriptions.</remarks>
    /// <param name="nameCase">Determines wether the type name is needed for singular or plural in enumerations.</param>
    /// <returns>Type name.</returns>
    public override string GetTypeName(TypeNameCase nameCase)
    {
      switch (nameCase)
      {
        case TypeNameCase.Singular:
          return ResourceHelper.GetString("strPolySingular");

        case TypeNameCase.Plural:
          return ResourceHelper.GetString("strPolyPlural");

        case TypeNameCase.Genetive:
          return ResourceHelper.GetString("strPolyGenitive");

        default:
          return base.GetTypeName(nameCase);
      }
    }

    /// <summary>
    /// Gets data from the object owned by the user.
    /// </summary>
    /// <param name="deepCopyDataObjects">Wether property data objects should be deep copied.</param>
    /// <returns>Data.</returns>
    public override IList GetDataFromObject(bool deepCopyDataObjects)
    {
      IList baseData = base.GetDataFromObject(deepCopyDataObjects);

      // This looks up arrow properties, not location properties, so for a marker nothing is found
      // and the list is returned unchanged.
      FEPArrowFilled2DProperties props = (baseData as BasePropertiesCollList)
        ?.GetTypedObject(typeof(FEPArrowFilled2DProperties)) as FEPArrowFilled2DProperties;

      if (props != null) props.Width = Width;
      return baseData;
    }

    /// <summary>
    /// Called after the object has been modified.
    /// </summary>
    /// <param name="eventArgs">AppliedDataEventArgs.</param>
    protected override void OnAppliedData(AppliedDataEventArgs eventArgs)
    {
    }

    #endregion // CyCore.BaseObject

    #region CyCore.IReshapeable
    /// <summary>
    /// Determines wether the object is modifiable by the specified reshape event.
    /// </summary>
    /// <param name="modification">Event.</param>
    /// <returns>True if yes.</returns>
    public virtual bool IsModifiableBy(ReshapeModifications modification)
    {
      // A locked object refuses every reshape.
      if (modification.AnyFlagsSet(ReshapeModifications.Locked))
        return false;

      return true;
    }

    /// <summary>Gets a value indicating whether reshapeable in 3d.</summary>
    public bool AlwaysReshape3D => false;

    /// <summary>Gets a value indicating whether allows numeric modifications.</summary>
    public virtual bool AllowsNumericModifications => true;

    /// <summary>Gets the geometric data.</summary>
    public virtual IGeo3D GeometricData => new Poly3(Polygon);

    /// <summary>Gets the reshape plane.</summary>
    public virtual Plane ReshapePlane
    {
      get
      {
        // A plane needs at least three points; with fewer, no reshape plane is reported.
        if (polygon.PointCount < 3) return null;
        return polygon.GetPolygonPlane();
      }
    }

    /// <summary>Gets a value indicating whether reshapeable numeric.</summary>
    public virtual bool IsReshapeableNumeric => true;

    ///<summary>Specifies the views in which the reshape operation can be used. Always
    ///AllowedReshapeViews.Editor2D; assigned values are ignored.</summary>
    public virtual AllowedReshapeViews AllowedViews { get => AllowedReshapeViews.Editor2D; set { } }

    ///<summary>Specifies whether the reshape operation shall be performed as soon as the
    ///mouse is moved.</summary>
    public bool ResizeAtOnce => true;

    #endregion // CyCore.IReshapeable

    #region CyCore.IToggleOffsetProvider

    /// <summary>
    /// Adds offsets to the specified list for toggling with modifier keys or buttons.
    /// </summary>
    /// <param name="toggleOffsets">List to store offsets in.</param>
    /// <param name="modification">ReshapeModification.</param>
    /// <returns>True if added.</returns>
    public bool AddToggleOffsets(Vector3List toggleOffsets, Modifications modification)
    {
      Vector3 center = polygon.GetCenter();
      // Each offset runs from a vertex to the center, which lets the toggle cycle through the
      // vertices.
      foreach (Vector3 p in polygon.Points)
        toggleOffsets.Add(center - p);
      return true;
    }

    /// <summary>
    /// Transforms a toggle offset after it was selected.
    /// </summary>
    /// <param name="toggleOffset">Offset.</param>
    public void TransformToggleOffset(Vector3 toggleOffset)
    {
    }

    #endregion // CyCore.IToggleOffsetProvider

    #region ISerializable

    /// <inheritdoc/>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);

      // This key has to match the one read by the deserialization constructor.
      info.AddValue("Poly", polygon);
    }

    #endregion // ISerializable

    #region IGrapics2DElement
    /// <summary>
    /// Rotates the 2d graphical object on its XA axis.
    /// </summary>
    /// <param name="center">Rotation base point (Not used).</param>
    /// <param name="angle">Angle to rotate by (in degrees).</param>
    public void RotateInViewPlane(Vector3 center, double angle)
    {
    }
    #endregion // IGrapics2DElement

    #region Properties

    /// <summary>Gets the 2D properties.</summary>
    [AssignableProperty(typeof(CyCore.ResourceHelper), "strProps2D", AssignablePropertyType.Layout)]
    public FEPLocationProperties Props2D => objectProps.GetTypedObject(typeof(FEPLocationProperties)) as FEPLocationProperties;

    /// <summary>
    /// Specifies the point list (must define a rectangle).
    /// </summary>
    public Poly3 Polygon => polygon;

    /// <summary>Gets the width.</summary>
    public double Width => polygon.FlatWidth;

    /// <summary>Gets the height.</summary>
    public double Height => polygon.FlatHeight;

    #endregion // Properties
  }
}
