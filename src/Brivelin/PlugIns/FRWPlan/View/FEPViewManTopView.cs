using System;
using System.Runtime.Serialization;
using System.Linq;
using Brivelin.CyCore;
using Brivelin.CyCore.Hatchures;
using Brivelin.CyMath;
using Brivelin.CyUtil;


namespace Brivelin.PlugIns.FRWPlan.View
{
	/// <summary>
	/// Represents a 3D <see cref="ViewMan3DTopView">plan view</see>.
	/// </summary>
	[Serializable]
	public class FEPViewManTopView : ViewManTopView
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewManTopView"/> type.
		/// </summary>
		/// <param name="doc">The <see cref="Document"/> of this instance.</param>
		/// <param name="viewTrans">The <see cref="Matrix4">transformation matrix</see> used for
		/// the projection.</param>
		public FEPViewManTopView(Document doc, Matrix4 viewTrans) : base(doc, viewTrans) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="FEPViewManTopView"/> type as a copy of another
		/// <see cref="ViewManTopView"/>.
		/// </summary>
		/// <param name="source">The <see cref="ViewManTopView"/> to copy.</param>
		public FEPViewManTopView(ViewManTopView source) : base(source) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="FEPViewManTopView"/> type using serialized data.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that specifies the data to deserialize
		/// the object.</param>
		/// <param name="context">The <see cref="StreamingContext"/> structure that contains the source and
		/// destination of the formatted stream containing the serialized data.</param>
		public FEPViewManTopView(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		#endregion

		#region Methods

		/// <summary>
		/// Creates a copy of this <see cref="ViewManTopView"/> instance with a new unique ID.
		/// </summary>
		/// <returns>Copy of this instance.</returns>
		public override object Clone()
		{
			FEPViewManTopView clone = new FEPViewManTopView(this);
			// A new GUID keeps the copy from sharing an identity with the source view.
			clone.viewManGuid = Guid.NewGuid();
			return clone;
		}

		/// <summary>
		/// Creates a new <see cref="IViewMap"/> instance associated with this instance.
		/// </summary>
		/// <param name="view">The <see cref="IView"/> of the new instance.</param>
		/// <returns>Reference to the new <see cref="IViewMap"/>.</returns>
		/// <exception cref="BaseArgumentNullException"><paramref name="view"/> is <see langword="null"/>.</exception>
		public override IViewMap CreateViewMap(IView view)
		{
			if (view == null)
				throw new BaseArgumentNullException("view");

			// Every view of this top view is drawn by the fire brigade view map, which adds arrow
			// hooks and the close warning.
			return new FEPViewMap2D(view, this);
		}

		public override HatchFillProperties GetFillProperties(BaseObject baseObject)
		{
			// Without fire brigade properties on the view foil, no object gets a fill here and
			// null is returned.
			FEPView2DProperties fepProp = ViewMap.ViewFoil.Properties.OfType<FEPView2DProperties>().FirstOrDefault();
			if (fepProp != null)
			{
				// Walls always take the wall fill; floors take the room fill only if their GUID is
				// tagged, and every other object returns null.
				if (baseObject is BaseWall)
					return fepProp.WallRepresentationFillProperties;
				else if (baseObject is BaseFloor && fepProp.TaggedRooms.Contains((baseObject as BaseFloor).ObjectGuid))
					return fepProp.RoomRepresentationFillProperties;
			}
			return null;
		}
		#endregion

	}
}
