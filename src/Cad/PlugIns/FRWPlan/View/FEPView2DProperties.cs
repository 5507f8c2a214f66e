/*
 * Holds the display settings of a fire escape plan 2D view on top of View2DProperties: a hatch
 * fill for walls, one for rooms and a list of tagged room GUIDs. Copying, cloning and
 * serialization all carry these three values. Copies get their own fill objects and list, and
 * Dispose releases the two fills.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

using Cad.CyAEC;

using Cad.CyCore.Hatchures;

using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;

using Cad.CyMath;

using Cad.CyUtil;

using Infragistics.Win;

namespace Cad.PlugIns.FRWPlan.View {
    [Serializable]
    public class FEPView2DProperties : View2DProperties
    {
        /// <summary>
        /// Default fills, used when no fire escape plan source or stream supplies them: solid dark
        /// gray for walls and solid light green for rooms.
        /// </summary>
        private HatchFillProperties pFepWallRepr = new HatchFillProperties(FillStyle.Solid, Color.DarkGray);
        private HatchFillProperties pFepRoomRepr = new HatchFillProperties(FillStyle.Solid, Color.LightGreen);
        /// <summary>
        /// Rooms identified by GUID; the list starts empty.
        /// </summary>
        private List<System.Guid> pTaggedRooms = new List<System.Guid>();

		public FEPView2DProperties(Boolean isSectionView) : base(isSectionView) { }
		/// <summary>
		/// A source of any other View2DProperties type leaves the default fills and an empty list.
		/// </summary>
		public FEPView2DProperties(View2DProperties source) : base(source) {
			// A fire escape plan source also hands over copies of its fills and tagged rooms.
			if (source is FEPView2DProperties fepSource) {
				this.pFepWallRepr = new HatchFillProperties(fepSource.pFepWallRepr);
				this.pFepRoomRepr = new HatchFillProperties(fepSource.pFepRoomRepr);
				this.pTaggedRooms = new List<System.Guid>(fepSource.pTaggedRooms);
			}
		}
		/// <summary>
		/// The field initializers run first and are then replaced by the stored values. The keys
		/// must match those written in GetObjectData.
		/// </summary>
		public FEPView2DProperties(SerializationInfo info, StreamingContext context) : base(info, context) {
			this.pFepWallRepr = (HatchFillProperties) info.GetValue("wallRepresentationFillProperties", typeof(HatchFillProperties));
			this.pFepRoomRepr = (HatchFillProperties) info.GetValue("roomRepresentationFillProperties", typeof(HatchFillProperties));
			this.pTaggedRooms = (List<System.Guid>) info.GetValue("taggedRooms", typeof(List<System.Guid>));
		}

		/// <summary>
		/// Guards the fill disposal so that repeated calls release the fills only once.
		/// </summary>
		private bool alreadyDisposed = false;
		/// <summary>
		/// base.Dispose sits in finally so the base is disposed even if a fill throws, and it runs
		/// on every call, not just the first.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				if(!this.alreadyDisposed) {
					if(disposing) {
						if (this.pFepWallRepr != null) {
							this.pFepWallRepr.Dispose();
						}
						if (this.pFepRoomRepr != null) {
							this.pFepRoomRepr.Dispose();
						}
					}
				}
				this.alreadyDisposed = true;
			}
			finally {
				base.Dispose(disposing);
			}
		}

        /// <summary>
        /// Going through the copy constructor gives the clone its own fills and list, so editing
        /// them does not change this object.
        /// </summary>
        public override Object Clone() {
            return new FEPView2DProperties(this);
        }
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("wallRepresentationFillProperties", this.pFepWallRepr);
			info.AddValue("roomRepresentationFillProperties", this.pFepRoomRepr);
			info.AddValue("taggedRooms", this.pTaggedRooms);
		}

        /// <summary>
        /// The getter returns the live object, so editing it changes these settings directly. The
        /// setter accepts null, which Dispose allows for.
        /// </summary>
        public HatchFillProperties WallRepresentationFillProperties
        {
            get { return pFepWallRepr; }
            set { pFepWallRepr = value; }
        }

        public HatchFillProperties RoomRepresentationFillProperties
        {
            get { return pFepRoomRepr; }
            set { pFepRoomRepr = value; }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so adding or removing GUIDs changes these settings.
        /// </summary>
        public List<System.Guid> TaggedRooms
        {
            get { return pTaggedRooms; }
            set { pTaggedRooms = value; }
        }
    }
}
