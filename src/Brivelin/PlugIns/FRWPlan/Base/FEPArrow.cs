/*
 * Draws a plan arrow as a closed polygon whose outline encodes its axis: a straight arrow has 7
 * points and a bent one 9, and the midpoints of opposite point pairs give the start, optional bend
 * and end points. OnAppliedData rebuilds that outline from the axis and the width in the arrow
 * properties, and FixPointData reads the axis back from the outline after every move, rotation,
 * transform, mirror or reshape, so the properties follow the geometry. Both read the first entry
 * of objectProps as FEPArrowProperties and do nothing when it is of another type. Insert2DRep
 * shows the polygon only in top views or when the arrow is view specific, and the reshape
 * overrides limit editing to the top view.
 */
using System;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyGUI.Drawing;
using Brivelin.CyGUI.Base;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;
using System.Runtime.Serialization;

using Brivelin.PlugIns.FRWPlan.Resources;

namespace Brivelin.PlugIns.FRWPlan.Base
{
	[Serializable]
	[ClassVersion(1)]
	public class FEPArrow : BaseFEPArrowPoly
	{
		public FEPArrow(Document doc, bool viewSpecific, Poly3 poly, FEPArrowProperties properties, bool cloneGeo, bool cloneProps)
			: base(doc, viewSpecific, poly, properties, cloneGeo, cloneProps)
		{
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="source">Reference to the source object, whose geo-data will be cloned.</param>
		public FEPArrow(FEPArrow source)
			: base(source)
		{
		}

		#region Serialization

		public FEPArrow(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion Serialization

		#region Overridden EditableObject methods

		protected override void OnAppliedData(AppliedDataEventArgs eventArgs)
		{
			FEPArrowProperties properties = objectProps[0] as FEPArrowProperties;

			if(properties !=null)
			{
				const double Z = 0.0;
				double halfWidth = properties.Width / 2.0;

				// A count of exactly 7 is the straight form; any other count is read as the
				// 9-point bent form, so the outline must hold one of these layouts.
				if(poly.PointCount == 7)
				{
					properties.AnglePoint = null;

					// The axis is recovered from point pairs 0/6 and 1/5, which sit on opposite
					// sides of the shaft at its start and end.
					Vector3 start = new Vector3(poly.Points[0].MidPoint(poly.Points[6]));
					Vector3 end = new Vector3(poly.Points[1].MidPoint(poly.Points[5]));

					Vector2 start2 = new Vector2(start);
					Vector2 end2 = new Vector2(end);

					Vector2 direction = end2.SubtractNormalized(start2);
					Vector2 crossLeft = direction.Perpendiculared();
					Vector2 crossRight = direction.PerpendicularedRight();

					// Shaft corners lie halfWidth to each side of start and end, so the shaft is
					// exactly Width wide.
					Vector2 p0 = start2.AddedToPoint(halfWidth, crossLeft);
					Vector2 p1 = start2.AddedToPoint(halfWidth, crossRight);

					Vector2 p2 = end2.AddedToPoint(halfWidth, crossLeft);
					Vector2 p3 = end2.AddedToPoint(halfWidth, crossRight);

					// The head extends a full Width past the end: with Width 2 and end (10,0)
					// running along +x, the tip p5 is (12,0) and the two barbs are 2 away from the
					// axis on either side of the end.
					Vector2 p4 = end2.AddedToPoint(halfWidth * 2.0, crossRight);
					Vector2 p5 = end2.AddedToPoint(halfWidth * 2.0, direction);
					Vector2 p6 = end2.AddedToPoint(halfWidth * 2.0, crossLeft);

					// The points are written in this order so that pairs 0/6 and 1/5 are again the
					// start and end corners, and a later OnAppliedData or FixPointData call finds
					// the same axis.
					poly.Points.Clear();
					poly.Points.Add(new Vector3(p1.x, p1.y, Z));
					poly.Points.Add(new Vector3(p3.x, p3.y, Z));
					poly.Points.Add(new Vector3(p4.x, p4.y, Z));
					poly.Points.Add(new Vector3(p5.x, p5.y, Z));
					poly.Points.Add(new Vector3(p6.x, p6.y, Z));
					poly.Points.Add(new Vector3(p2.x, p2.y, Z));
					poly.Points.Add(new Vector3(p0.x, p0.y, Z));
					poly.Closed = true;
				}
				else
				{
					// Bent form: pairs 0/8, 1/7 and 2/6 give start, bend and end.
					Vector3 start = new Vector3(poly.Points[0].MidPoint(poly.Points[8]));
					Vector3 anglePoint = new Vector3(poly.Points[1].MidPoint(poly.Points[7]));
					Vector3 end = new Vector3(poly.Points[2].MidPoint(poly.Points[6]));

					Vector2 start2 = new Vector2(start);
					Vector2 anglePoint2 = new Vector2(anglePoint);
					Vector2 end2 = new Vector2(end);

					Vector2 direction1 = anglePoint2.SubtractNormalized(start2);
					Vector2 crossLeft1 = direction1.Perpendiculared();
					Vector2 crossRight1 = direction1.PerpendicularedRight();

					Vector2 p1 = start2.AddedToPoint(halfWidth, crossLeft1);
					Vector2 p2 = start2.AddedToPoint(halfWidth, crossRight1);

					Vector2 direction2 = end2.SubtractNormalized(anglePoint2);
					Vector2 crossLeft2 = direction2.Perpendiculared();
					Vector2 crossRight2 = direction2.PerpendicularedRight();

					Vector2 p3 = end2.AddedToPoint(halfWidth, crossLeft2);
					Vector2 p4 = end2.AddedToPoint(halfWidth, crossRight2);

					Line2 line1 = new Line2(start2, anglePoint2);
					Line2 line2 = new Line2(anglePoint2, end2);

					// Parallels at plus and minus halfWidth to each segment yield the outer and
					// inner edges; their intersections become the mitered corners at the bend.
					Line2 lineA = line1.CreateParallel(halfWidth);
					// The edges are lengthened by 10 units at both ends so they still cross when a
					// sharp bend places the corner beyond the segment ends.
					lineA.Extend(10.0, 10.0);

					Line2 lineB = line1.CreateParallel(-halfWidth);
					lineB.Extend(10.0, 10.0);

					Line2 lineA1 = line2.CreateParallel(halfWidth);
					lineA1.Extend(10.0, 10.0);

					Line2 lineB1 = line2.CreateParallel(-halfWidth);
					lineB1.Extend(10.0, 10.0);

					// The two corners are point reflections of each other through the bend point,
					// so their midpoint gives back the bend.
					Vector2 aAngle = lineA.Intersection(lineA1).Intersection2;
					Vector2 bAngle = lineB.Intersection(lineB1).Intersection2;

					// Nine points: start corner, bend corner, end corner, three head points, then
					// the opposite end, bend and start corners. This keeps pairs 0/8, 1/7 and 2/6
					// symmetric about the axis.
					poly.Points.Clear();
					poly.Points.Add(new Vector3(p2.x, p2.y, Z));
					poly.Points.Add(new Vector3(aAngle.x, aAngle.y, Z));
					poly.Points.Add(new Vector3(p4.x, p4.y, Z));

					Vector2 p5 = end2.AddedToPoint(halfWidth * 2.0, crossRight2);
					Vector2 p6 = end2.AddedToPoint(halfWidth * 2.0, direction2);
					Vector2 p7 = end2.AddedToPoint(halfWidth * 2.0, crossLeft2);
					poly.Points.Add(new Vector3(p5.x, p5.y, Z));
					poly.Points.Add(new Vector3(p6.x, p6.y, Z));
					poly.Points.Add(new Vector3(p7.x, p7.y, Z));

					poly.Points.Add(new Vector3(p3.x, p3.y, Z));
					poly.Points.Add(new Vector3(bAngle.x, bAngle.y, Z));
					poly.Points.Add(new Vector3(p1.x, p1.y, Z));
					poly.Closed = true;
				}
			}
		}

		public override object Clone()
		{
			// A fresh guid makes the copy a separate object in the document.
			return new FEPArrow(this) { objectGuid = Guid.NewGuid() };
		}

		public override object CloneUndo()
		{
			// The guid is kept so that an undo restores the same object identity.
			return new FEPArrow(this);
		}

		public override void Insert2DRep(ViewMan2D viewMan)
		{
			// Arrows that are not view specific appear only in top views and are skipped in all
			// other views.
			if(!IsViewSpecific && !(viewMan is ViewManTopView))
			{
				return;
			}

			FEPArrowProperties properties = objectProps[0] as FEPArrowProperties;

			if(properties == null)
				return;

			ViewManSection vmSection = viewMan as ViewManSection;

			// Section views take the no-clip insert, so the arrow is drawn whole rather than cut
			// by the section.
			if(vmSection != null)
			{
				vmSection.InsertPoly3NoClip(this, poly, properties.LineProps, properties.FillProps,
					CyCore.V2D.V2DObjectBehaviorFlags.AllowDelete |
					CyCore.V2D.V2DObjectBehaviorFlags.AllowRename |
					CyCore.V2D.V2DObjectBehaviorFlags.AllowMove);
			}
			else
			{
				viewMan.InsertPoly3(this, poly, properties.LineProps, properties.FillProps, 
					CyCore.V2D.V2DObjectBehaviorFlags.AllowDelete |
					CyCore.V2D.V2DObjectBehaviorFlags.AllowRename |
					CyCore.V2D.V2DObjectBehaviorFlags.AllowMove);
			}
		}

		/// <summary>
		/// Moves the object from its current position to another.
		/// </summary>
		/// <param name="translation">Vector by which to move object's position.</param>
		/// <param name="createUndoEntry">Whether to create a recyclable undo entry or not.</param>
		public override void Move(Vector3 translation, bool createUndoEntry)
		{
			base.Move(translation, createUndoEntry);
			// The base call only moves the polygon; refreshing the axis afterwards keeps the
			// properties' start, bend and end in step, and the rotate, transform, mirror and
			// reshape overrides below do the same.
			FixPointData();
		}

		/// <summary>
		/// Performs a rotation about a center point.
		/// </summary>
		/// <param name="center"></param>
		/// <param name="axis"></param>
		/// <param name="angle"></param>
		/// <param name="createUndoEntry"></param>
		public override void Rotate(Vector3 center, Vector3 axis, double angle, bool createUndoEntry)
		{
			base.Rotate(center, axis, angle, createUndoEntry);
			FixPointData();
		}

		public override void Transform(Matrix4 matrix, bool createUndoEntry)
		{
			base.Transform(matrix, createUndoEntry);
			FixPointData();
		}

		public override void Mirror(Vector3 center, Vector3 axis, bool createUndoEntry)
		{
			base.Mirror(center, axis, createUndoEntry);
			FixPointData();
		}

		/// <summary>
		/// Interactively reshapes a reshape mark to a specified position.
		/// </summary>
		/// <param name="reshapeData">Caller info describing the current view and mouse position in 3D and 2D coordinates in that view.</param>
		/// <param name="createUndoEntry">Whether to create a recyclable undo entry or not.</param>
		public override void Reshape(BaseObjectEventDataReshaped reshapeData, bool createUndoEntry)
		{
			base.Reshape(reshapeData, createUndoEntry);
			FixPointData();
		}

		#endregion Overridden EditableObject methods

		#region Overridden V2DObject methods

		public override string GetTypeName(TypeNameCase nameCase)
		{
			switch(nameCase)
			{
				case TypeNameCase.Singular:
					return Strings.strArrowSingular;

				case TypeNameCase.Plural:
					return Strings.strArrowPlural;

				case TypeNameCase.Genitive:
					return Strings.strArrowGenitive;
			}

			// Any other case falls back to the singular name.
			return Strings.strArrowSingular;
		}

		#endregion Overridden V2DObject methods

		#region Overridden EditableObject Properties

		/// <summary>
		/// Gets wether this object can be modified by a certain modification or not.
		/// </summary>
		/// <param name="modification">The modification to test.</param>
		/// <returns>True for allowed, false otherwise.</returns>
		public override bool IsModifiableBy(ReshapeModifications modification)
		{
			// Angular/Numeric/Vertex/Split/Transform
			if(FlagSet.AnyFlagsSet(modification,
				ReshapeModifications.Angular |
				ReshapeModifications.Numeric |
				ReshapeModifications.Vertex |
				ReshapeModifications.Split |
				ReshapeModifications.Transform))
			{
				// Vertex and split edits would change the 7 or 9 point layout that the axis
				// midpoints depend on.
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Gets true if this classes type allows numeric modifications, false otherwise.
		/// </summary>
		public override bool AllowsNumericModifications
		{
			get { return false; }
		}

		#endregion Overridden EditableObject Properties

		#region Overridden GeomObject Properties

		public override IGeo3D GeometricData
		{
			// Returns a new Poly3 built from Polygon rather than the stored poly.
			get { return new Poly3(Polygon); }
		}

		/// <summary>
		/// Gets the reshape plane.
		/// </summary>
		public override Plane ReshapePlane
		{
			get
			{
				// Fewer than three points cannot define a plane, so null is returned.
				if(poly.PointCount < 3)
					return null;

				return poly.GetPolygonPlane();
			}
		}

		#endregion Overridden GeomObject Properties

		#region Overridden ReshapeableObject Properties

		/// <summary>
		/// Gets false.
		/// </summary>
		public override bool IsReshapeableNumeric
		{
			get
			{
				return false;
			}
		}

		public override AllowedReshapeViews AllowedViews
		{
			get { return AllowedReshapeViews.TopView; }
			// The setter ignores its value, so reshaping stays limited to the top view.
			set { }
		}

		#endregion Overridden ReshapeableObject Properties


		#region Private Methods

		/// <summary>
		/// Writes the axis midpoints into the properties, the reverse of the rebuild in
		/// OnAppliedData; a straight outline clears the bend point.
		/// </summary>
		private void FixPointData()
		{
			FEPArrowProperties properties = objectProps[0] as FEPArrowProperties;

			if(properties != null)
			{
				if(poly.PointCount == 7)
				{
					properties.StartPoint = new Vector2(poly.Points[0].MidPoint(poly.Points[6]));
					properties.AnglePoint = null;
					properties.EndPoint = new Vector2(poly.Points[1].MidPoint(poly.Points[5]));
				}
				else
				{
					properties.StartPoint = new Vector2(poly.Points[0].MidPoint(poly.Points[8]));
					properties.AnglePoint = new Vector2(poly.Points[1].MidPoint(poly.Points[7]));
					properties.EndPoint = new Vector2(poly.Points[2].MidPoint(poly.Points[6]));
				}
			}
		}

		#endregion Private Methods
	}
}
