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
    /// This class of 2D properties defines a single arrow.
    /// </summary>
    [Serializable]
    public class FEPArrowProperties : FEPArrowFilled2DProperties
    {
        private Vector2 startPoint;
        private Vector2 anglePoint;
        private Vector2 endPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="FEPArrowProperties" /> class.
        /// </summary>
        /// <param name="baseObjectType">Type of the object the properties belong to.</param>
        /// <param name="subType">Sub type of the object the properties belong to (-1 if no sub type is used).</param>
        /// <exception cref="ArgumentNullException" />
        public FEPArrowProperties(Type baseObjectType, int subType)
         : base(baseObjectType, subType)
        {
            // New arrows start filled and bordered with a solid green fill. Copies and
            // deserialized objects skip these defaults and take their values from the source or
            // the stream.
            this.InitDefaults ();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FEPArrowProperties" /> class using another a FEP arrow property object.
        /// </summary>
        /// <param name="source">Source object specifying the object to copy.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source" /> is a null reference.</exception>
        public FEPArrowProperties(FEPArrowProperties source)
         : base(source)
        {
            // This check runs after the base constructor has already received the source, so a
            // null source may fail inside the base class first.
            if (source == null)
            {
                throw new BaseArgumentNullException("source", "Trying to initialize a 'FEPArrowProperties' object using a null reference.");
            }

            // The source pushes its values into this new object, which covers both the base values
            // and the three arrow points.
            source.Assign (this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FEPArrowProperties" /> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public FEPArrowProperties(SerializationInfo info, StreamingContext context)
         : base(info, context)
        {
            // These keys must match the names written in GetObjectData, or saved arrows lose their
            // points on load.
            startPoint = (Vector2) info.GetValue ("startPoint", typeof (Vector2));
            anglePoint = (Vector2) info.GetValue ("anglePoint", typeof (Vector2));
            endPoint = (Vector2) info.GetValue ("endPoint", typeof (Vector2));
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
			
			FEPArrowProperties destinationObject = destination as FEPArrowProperties;
            if (destinationObject == null)
            {
                throw new BaseArgumentException("Parameter 'destination' is not of type 'FEPArrowProperties'.");
            }

            // Assign also runs the base copy, so the base fill, line and width values travel
            // together with the points.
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
            info.AddValue ("anglePoint", this.anglePoint);
            info.AddValue ("endPoint", this.endPoint);
        }

        /// <summary>
        /// Gets or sets the start location of the arrow to be used by FRWPLAN.
        /// </summary>
        /// <value>The start location of the arrow to be used by FRWPLAN.</value>
        public Vector2 StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        /// <summary>
        /// Gets or sets the angle location of the arrow to be used by FRWPLAN.
        /// </summary>
        /// <value>The Angle location of the arrow to be used by FRWPLAN.</value>
        public Vector2 AnglePoint
        {
            get { return anglePoint; }
            set { anglePoint = value; }
        }

        /// <summary>
        /// Gets or sets the end location of the arrow to be used by FRWPLAN.
        /// </summary>
        /// <value>The end location of the arrow to be used by FRWPLAN.</value>
        public Vector2 EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; }
        }

        /// <summary>
        /// Creates and returns a copy of the current object.
        /// </summary>
        /// <returns>Copy of the current object.</returns>
        public override object Clone()
        {
            return new FEPArrowProperties(this);
        }

        /// <summary>
        /// Adds the dialog pages associated with the region settings.
        /// </summary>
        /// <param name="args">Args given to add the dialog pages.</param>
        /// <returns>true if the pages could all be created and added, else false.</returns>
        public override bool AddDialogPages(CyDialogPageArgs args)
        {
            // Without arguments no page can be attached, so false tells the caller that nothing
            // was added.
            if (args == null)
            {
                return false;
            }

            FEPArrowPropertyPage page = new FEPArrowPropertyPage ();
            page.SetDataReference (this);
            page.ListImage = Images.imgArrowAngled;
            page.TreeImage = Images.imgArrowAngled;
            // The page is nested under a parent node when one is given; otherwise it goes at the
            // top level of the container.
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

        private void Assign(FEPArrowProperties destination)
        {
            // The base values are copied first, so the subclass fields are set on a destination
            // that already holds the base state.
            base.CopyValuesTo (destination);

            destination.startPoint = startPoint;
            destination.anglePoint = anglePoint;
            destination.endPoint = endPoint;
        }

        private void InitDefaults()
        {
            this.Filled2DType = Filled2DType.FilledAndBordered;
            this.FillProps.FillStyle = FillStyle.Solid;
            this.FillProps.FillColor = Color.ForestGreen;
        }
    } // End of class FEPArrowProperties
} // End of namespace Cad.PlugIns.FRWPlan.Base
