using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Resources;

namespace Cad.PlugIns.FRWPlan.Base
{
    /// <summary>
    /// This class of 2D properties defines a single location.
    /// </summary>
    [Serializable]
    public class FEPLocationProperties : FEPLocationFilled2DProperties
    {
        private Vector2 startPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="FEPLocationProperties" /> class.
        /// </summary>
        /// <param name="baseObjectType">Type of the object the properties belong to.</param>
        /// <param name="subType">Sub type of the object the properties belong to (-1 if no sub type is used).</param>
        /// <exception cref="ArgumentNullException" />
        public FEPLocationProperties(Type baseObjectType, int subType)
         : base(baseObjectType, subType)
        {
            // New location markers start filled and bordered with a solid blue fill. Copy and
            // deserialization constructors do not apply these defaults.
            this.InitDefaults ();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FEPLocationProperties" /> class using another a FEP location property object.
        /// </summary>
        /// <param name="source">Source object specifying the object to copy.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source" /> is a null reference.</exception>
        public FEPLocationProperties(FEPLocationProperties source)
         : base(source)
        {
            // The base constructor already receives the source before this check runs, so a null
            // source may fail there first.
            if (source == null)
            {
                throw new BaseArgumentNullException("source", "Trying to initialize a 'FEPArrowProperties' object using a null reference.");
            }

            // The source copies both its base values and its start point into this new instance.
            source.Assign (this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FEPLocationProperties" /> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public FEPLocationProperties(SerializationInfo info, StreamingContext context)
         : base(info, context)
        {
            // This key must match the name GetObjectData writes, or a saved marker loses its start
            // point.
            startPoint = (Vector2) info.GetValue ("startPoint", typeof (Vector2));
        }

        /// <summary>
        /// Copies all values from the current instance to another one.
        /// </summary>
        /// <param name="destination">The destination object the values should be copied to.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is a null reference.</exception>
        /// <exception cref="ArgumentException">The parameter <paramref name="destination" /> is not of the correct type.</exception>
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            // Copying onto itself is skipped, since it would change nothing.
            if (destination == this)
            {
                return;
            }
			
			FEPLocationProperties destinationObject = destination as FEPLocationProperties;
            if (destinationObject == null)
            {
                throw new BaseArgumentException("Parameter 'destination' is not of type 'FEPLocationProperties'.");
            }

            // Assign runs the base copy before setting the start point, so the whole state is
            // transferred.
            this.Assign (destinationObject);
        }

        /// <summary>
        /// Populates a <see cref="SerializationInfo" /> with the data needed to serialize the 2D properties.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData (info, context);

            info.AddValue ("startPoint", this.startPoint);
        }

        /// <summary>
        /// Gets or sets the start location of the location marker to be used by FRWPLAN.
        /// </summary>
        /// <value>The start location of the location marker to be used by FRWPLAN.</value>
        public Vector2 StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        /// <summary>
        /// Creates and returns a copy of the current object.
        /// </summary>
        /// <returns>Copy of the current object.</returns>
        public override object Clone()
        {
            return new FEPLocationProperties(this);
        }

        /// <summary>
        /// Adds the dialog pages associated with the region settings.
        /// </summary>
        /// <param name="args">Args given to add the dialog pages.</param>
        /// <returns>true if the pages could all be created and added, else false.</returns>
        public override bool AddDialogPages(CyDialogPageArgs args)
        {
            // Without arguments nothing can be attached, and false reports that no page was added.
            if (args == null)
            {
                return false;
            }

            FEPLocationPropertyPage page = new FEPLocationPropertyPage ();
            page.SetDataReference (this);
            page.ListImage = Images.imgLocation;
            page.TreeImage = Images.imgLocation;
            // The page goes under the parent node when one is given; otherwise it is placed at the
            // container's top level.
            if (args.ParentPageNode != null)
            {
                args.ParentPageNode.PageNodes.Add (page);
            }
            else
            {
                args.PageContainer.PageNodes.Add (page);
            }

            return true;
        }

        private void Assign(FEPLocationProperties destination)
        {
            // The base values are copied first, and the location's start point is added
            // afterwards.
            base.CopyValuesTo (destination);
            
            destination.startPoint = startPoint;
        }

        private void InitDefaults()
        {
            this.Filled2DType = Filled2DType.FilledAndBordered;
            this.FillProps.FillStyle = FillStyle.Solid;
            this.FillProps.FillColor = Color.FromArgb (51, 102, 153);
        }
    } // End of class FEPLocationProperties
} // End of namespace Cad.PlugIns.FRWPlan.Base
