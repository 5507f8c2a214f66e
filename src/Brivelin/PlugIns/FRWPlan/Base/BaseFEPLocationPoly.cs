/*
 * A document object whose geometry is a single Poly3, drawn in 2D with the line and fill settings
 * of its location properties. Move, Rotate, Transform, Mirror and Reshape each call the base
 * implementation first and then apply the same change to the stored polygon, so the base state and
 * the polygon stay in step. Copies clone the polygon, and serialization writes and reads it under
 * the "Poly" key. Through IReshapeable it offers the polygon for top-view reshaping, and through
 * IToggleOffsetProvider it supplies offsets from the polygon centre to each vertex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.V2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Drawing;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;

namespace Brivelin.PlugIns.FRWPlan.Base
{
	[Serializable]
	[ClassVersion(1)]
	public class BaseFEPLocationPoly : BaseObject, IGrapics2DElement, IToggleOffsetProvider, IReshapeable
	{
		/// <summary>
		/// The polygon this object owns. It is treated as world coordinates, since section views
		/// convert it with WCtoViewManC. Copy and deserialization constructors each give it its own
		/// instance.
		/// </summary>
		protected Poly3 poly;

		[AssignableProperty(typeof(global::Brivelin.CyCore.ResourceHelper), "strProps2D", AssignablePropertyType.Standard)]
		public FEPLocationProperties Props2D
		{
			get
			{
				return this.objectProps.GetTypedObject(typeof(FEPLocationProperties)) as FEPLocationProperties;
			}
		}

		public Poly3 Polygon
		{
			get
			{
				return this.poly;
			}
		}

		public double Width
		{
			get
			{
				return this.poly.FlatWidth;
			}
		}

		public double Height
		{
			get
			{
				return this.poly.FlatHeight;
			}
		}

		/// <summary>
		/// With cloneGeo or cloneProps false, the caller's polygon or properties instance is stored
		/// as is, so later changes by the caller show in this object. The transformation is moved
		/// to the polygon's centre: a square from (0,0) to (2,2) places it at (1,1).
		/// </summary>
		public BaseFEPLocationPoly(Document doc, bool viewSpecific, Poly3 poly, global::Brivelin.PlugIns.FRWPlan.Base.FEPLocationFilled2DProperties properties, bool cloneGeo, bool cloneProps) : base(doc)
		{
			base.ObjectVersion = 1;
			this.poly = (cloneGeo ? ((Poly3)poly.Clone()) : poly);
			this.transformation.Move(poly.GetCenter());
			FEPLocationFilled2DProperties props = cloneProps ? ((FEPLocationFilled2DProperties)properties.Clone()) : properties;
			this.objectProps.Add(props);
			this.objectViewSpecific = viewSpecific;
		}

		public BaseFEPLocationPoly(BaseFEPLocationPoly source) : base(source)
		{
			this.poly = (Poly3)source.poly.Clone();
		}

		protected BaseFEPLocationPoly(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Reads the polygon under the same "Poly" key that GetObjectData writes.
			this.poly = (Poly3)info.GetValue("Poly", typeof(Poly3));
		}

		public override void UpdateModified(BaseObjectEventArgs eventArgs)
		{
		}

		/// <summary>
		/// The base is moved first and the polygon by the same translation second; dropping either
		/// step would leave the polygon out of step with the base state.
		/// </summary>
		public override void Move(Vector3 translation, bool createUndoEntry)
		{
			base.Move(translation, createUndoEntry);
			this.poly.Translate(translation);
		}

		public override void Rotate(Vector3 center, Vector3 axis, double angle, bool createUndoEntry)
		{
			base.Rotate(center, axis, angle, createUndoEntry);
			this.poly.Rotate(center, axis, angle);
			// The fill turns with the polygon by the rotation angle.
			if (this.Props2D != null)
				this.Props2D.FillProps.Rotation += angle;
		}

		public override void Transform(Matrix4 matrix, bool createUndoEntry)
		{
			base.Transform(matrix, createUndoEntry);
			this.poly.Transform(matrix);
		}

		public override void Reshape(BaseObjectEventDataReshaped reshapeData, bool createUndoEntry)
		{
			base.Reshape(reshapeData, createUndoEntry);
			// Only a Poly3 in newGeo is taken. A null argument or any other geometry type leaves
			// the polygon unchanged. Values are copied into the existing instance, so anything
			// holding Polygon sees the new shape.
			Poly3 modifiedPoly = (reshapeData != null) ? (reshapeData.newGeo as Poly3) : null;
			if (modifiedPoly != null)
			{
				this.poly.CopyValuesFrom(modifiedPoly);
			}
		}

		/// <summary>
		/// Any modification carrying a data-mutating or parent-mutating category flag is refused;
		/// all others are allowed.
		/// </summary>
		public override bool IsMutableBy(Modifications modification)
		{
			return !FlagSet.AnyFlagsSet<global::Brivelin.CyCore.Modifications>(modification, global::Brivelin.CyCore.Modifications.CategoryMutatingData | global::Brivelin.CyCore.Modifications.CategoryMutatingParents);
		}

		public override void Insert2DRep(ViewMan2D viewMan)
		{
			// Drawn only in the top view unless the object is view specific, and nothing is
			// inserted without properties. Section views use the no-clip insert and other views
			// the normal one, both with the same activated, highlightable and selectable flags.
			if (this.IsViewSpecific || viewMan is ViewManTopView)
			{
				FEPLocationProperties props2D = this.Props2D;
				if (props2D != null)
				{
					ViewManSection viewManSection = viewMan as ViewManSection;
					if (viewManSection != null)
					{
						viewManSection.InsertPoly3NoClip(this, this.poly, props2D.LineProps, props2D.FillProps, V2DObjectBehaviorFlags.VBFActivated | V2DObjectBehaviorFlags.VBFHighlightable | V2DObjectBehaviorFlags.VBFSelectable);
					}
					else
					{
						viewMan.InsertPoly3(this, this.poly, props2D.LineProps, props2D.FillProps, V2DObjectBehaviorFlags.VBFActivated | V2DObjectBehaviorFlags.VBFHighlightable | V2DObjectBehaviorFlags.VBFSelectable);
					}
				}
			}
		}

		public override void Insert3DRep(ViewMan3D viewMan)
		{
		}

		public override Poly2 GetPoly2D(ViewMan2D viewMan)
		{
			Poly2 result;
			// A null view or the top view gets the polygon flattened along Z as stored. A section
			// view first converts it into that view's coordinates. Any other view falls back to
			// the base outline.
			if (viewMan == null || viewMan is ViewManTopView)
			{
				result = new Poly2(this.poly, AxisType.Z);
			}
			else
			{
				if (viewMan is ViewManSection)
				{
					result = new Poly2(viewMan.WCtoViewManC(this.poly), AxisType.Z);
				}
				else
				{
					result = base.GetPoly2D(viewMan);
				}
			}
			return result;
		}

		public override void Mirror(Vector3 center, Vector3 axis, bool createUndoEntry)
		{
			base.Mirror(center, axis, createUndoEntry);
			// The mirror matrix is built from the same centre and axis given to the base.
			Matrix4 matrix = new Matrix4();
			matrix.InitMirrored(center, axis);
			this.poly.Transform(matrix);
			FEPLocationProperties props2D = this.Props2D;
			if (props2D != null)
			{
				Image image = props2D.FillProps.Image;
				if (image != null)
				{
					// The fill image is flipped horizontally in place whatever the mirror axis, so
					// the image object held by the fill properties itself changes.
					image.RotateFlip(RotateFlipType.RotateNoneFlipX);
				}
			}
		}

		public override object Clone()
		{
			// Clone gives the copy a fresh objectGuid, and CloneUndo assigns none.
			return new BaseFEPLocationPoly(this)
			{
				objectGuid = Guid.NewGuid()
			};
		}

		public override object CloneUndo()
		{
			return new BaseFEPLocationPoly(this);
		}

		public override string GetTypeName(TypeNameCase nameCase)
		{
			string result;
			switch (nameCase)
			{
			case TypeNameCase.Singular:
				result = ResourceHelper.GetString("strPolySingular");
				break;
			case TypeNameCase.Plural:
				result = ResourceHelper.GetString("strPolyPlural");
				break;
			case TypeNameCase.Genitive:
				result = ResourceHelper.GetString("strPolyGenitive");
				break;
			default:
				result = base.GetTypeName(nameCase);
				break;
			}
			return result;
		}

		public override IList GetDataFromObject(bool deepCopyDataObjects)
		{
			IList dataFromObject = base.GetDataFromObject(deepCopyDataObjects);
			// Only when the base list is a BasePropertiesCollList holding arrow properties is
			// their Width set from the polygon's flat width; otherwise the list passes through
			// unchanged.
			FEPArrowFilled2DProperties feparrowFilled2DProperties = (dataFromObject as BasePropertiesCollList)?.GetTypedObject(typeof(FEPArrowFilled2DProperties)) as FEPArrowFilled2DProperties;
			if (feparrowFilled2DProperties != null)
			{
				feparrowFilled2DProperties.Width = this.Width;
			}
			return dataFromObject;
		}

		protected override void OnAppliedData(AppliedDataEventArgs eventArgs)
		{
		}

		public virtual bool IsModifiableBy(ReshapeModifications modification)
		{
			// Reshape modes carrying a data-mutating category flag are refused.
			return !FlagSet.AnyFlagsSet<ReshapeModifications>(modification, ReshapeModifications.CategoryMutatingData);
		}

		public virtual bool AllowsNumericModifications
		{
			get
			{
				return true;
			}
		}

		public virtual IGeo3D GeometricData
		{
			get
			{
				// Returns a new Poly3 built from the stored polygon rather than the stored
				// instance.
				return new Poly3(this.Polygon);
			}
		}

		public virtual Plane ReshapePlane
		{
			get
			{
				Plane result;
				// A plane needs at least three points, so with fewer the reshape plane is null.
				if (this.poly.PointCount < 3)
				{
					result = null;
				}
				else
				{
					result = this.poly.GetPolygonPlane();
				}
				return result;
			}
		}

		public virtual bool IsReshapeableNumeric
		{
			get
			{
				return true;
			}
		}

		public virtual AllowedReshapeViews AllowedViews
		{
			// Always the top view; the setter ignores assigned values.
			get
			{
				return AllowedReshapeViews.TopView;
			}
			set
			{
			}
		}

		public bool AddToggleOffsets(Vector3List toggleOffsets, Modifications modification)
		{
			// Adds one offset per vertex as centre minus vertex, pointing from the vertex to the
			// centre: centre (1,1) and vertex (2,2) give (-1,-1). The method always reports
			// success.
			Vector3 center = this.poly.GetCenter();
			foreach (Vector3 v in this.poly.Points)
			{
				toggleOffsets.Add(center - v);
			}
			return true;
		}

		public void TransformToggleOffset(Vector3 toggleOffset)
		{
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// This key must match the one the serialization constructor reads.
			info.AddValue("Poly", this.poly);
		}

		public void RotateInViewPlane(Vector3 center, double angle)
		{
		}
	}
}
