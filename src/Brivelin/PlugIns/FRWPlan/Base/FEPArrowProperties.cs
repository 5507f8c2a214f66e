using System;
using System.Drawing;
using System.Runtime.Serialization;

using Infragistics.Win.UltraWinEditors;

using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyGUI;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Drawing;
using Brivelin.CyMath;
using Brivelin.CyUtil;


namespace Brivelin.PlugIns.FRWPlan.Base
{
    /// <summary>
    /// This class contains the properties used to draw <see cref="FEPArrow"/> objects.
    /// </summary>
    [Serializable]
    public class FEPArrowProperties : FEPArrowFilled2DProperties
    {
        #region Static members

        #endregion

        #region Member variables
        /// <summary>
        /// The start point of the arrow.
        /// </summary>
        private Vector2 m_StartPoint;

        /// <summary>
        /// The angle point of the arrow.
        /// </summary>
        private Vector2 m_AnglePoint;

        /// <summary>
        /// The end point of the arrow.
        /// </summary>
        private Vector2 m_EndPoint;
        #endregion

        #region Constructors
        /// <summary>
        /// Class constructor. It initializes the object so that it displays itself with a solid green fill
        /// as default.
        /// </summary>
        /// <param name="baseObjectType">The internal object type of the 'BaseObject' this 'CyDialogData'
        /// belongs to.</param>
        /// <param name="subType">The internal object sub type of the 'BaseObject' this 'CyDialogData' belongs 
        /// to.</param>
        public FEPArrowProperties(Type baseObjectType, int subType)
            : base(baseObjectType, subType)
        {
            // Every instance built from a type and sub type starts with a solid ForestGreen fill
            // and a rounded rectangle shape. The copy and deserialization constructors skip this
            // step and take their values from the source instead.
            InitializeFields();
        } // FEPArrowProperties

        /// <summary>
        /// A custom-made copy constructor that provides a deep copy of the new object.
        /// </summary>
        /// <para>
        /// Function-specific NOTES:
        /// 1. FROM MSDN. See http://msdn.microsoft.com/en-us/library/kcfb85ae.aspx:
        /// A property, influence, or association with the interfaces that is marked as Transient without an
        /// additional []attribute, will be initialized to the default value of its declared type (such as 'null'
        /// for a reference type, false for a Boolean, 0 for an integer, and so on), after deserialization. No
        /// constructors are invoked on the type during deserialization.
        /// 
        /// =>The default copy constructor for an object is not called when the NET serialization/deserialization
        /// methods are used. If the are used then this custom constructor must be used to deserialize the data.
        /// 
        /// 2. Serializing all the high-level members of the 'CyDialogData' base class must be done in order to make
        /// it possible for its child classes to override its methods. Normally the base class constructor would
        /// not get called here, but we can override this behaviour by calling its custom de-serialization
        /// constructor from here.
        /// 
        /// 3. This is necessary simply because with .NET 3.5 serialization/de-serialization is used as the means
        /// for copy constructing a new object (last selected copy method).
        /// </para>
        /// <param name="source">The source object to copy.</param>
        /// <exception cref="BaseArgumentNullException">If the source parameter is null.</exception>
        public FEPArrowProperties(FEPArrowProperties source) : base(source)
        {
            // The base copy constructor has already run with the same source by the time this
            // check executes. So this check only covers the copy done in this class.
            if (source == null)
            {
                throw new BaseArgumentNullException("source", "Trying to initialize a 'FEPArrowProperties' object " +
                    "using a null reference.");
            }

            // The private typed overload runs the base copy again and then copies the three
            // points. The arrow's start, angle and end points therefore always match the source.
            source.CopyValuesTo(this);
        } // FEPArrowProperties

        /// <summary>
        /// This object's custom de-serialization constructor.
        /// </summary>
        /// <param name="info">The info parameter that holds all this object's data.</param>
        /// <param name="context">The streaming context related to this serialization method call. It is not used.
        /// </param>
        public FEPArrowProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key names must match the ones written in GetObjectData exactly. A renamed key
            // makes GetValue throw when older data is read.
            m_StartPoint = (Vector2)info.GetValue("startPoint", typeof(Vector2));
            // The angle point is the middle corner of the arrow, read with the key "anglePoint".
            m_AnglePoint = (Vector2)info.GetValue("anglePoint", typeof(Vector2));
            // Vector2 values are stored by value under their own keys, so the copy shares no state
            // with the serialized source.
            m_EndPoint = (Vector2)info.GetValue("endPoint", typeof(Vector2));
        } // FEPArrowProperties

        #endregion

        #region Operators

        #endregion

        #region Properties
        /// <summary>
        /// The start point of the arrow.
        /// </summary>
        public Vector2 StartPoint
        {
            // A plain field accessor with no validation, so any coordinate is accepted.
            get { return m_StartPoint; }

            set { m_StartPoint = value; } // set
        } // StartPoint

        /// <summary>
        /// The angle point of the arrow.
        /// </summary>
        public Vector2 AnglePoint
        {
            // The angle point is not checked against the start or end point. Points that coincide
            // are stored as given.
            get { return m_AnglePoint; }

            set { m_AnglePoint = value; } // set
        } // AnglePoint

        /// <summary>
        /// The end point of the arrow.
        /// </summary>
        public Vector2 EndPoint
        {
            // The end point is kept independently, and nothing ties it to the width or the fill.
            get { return m_EndPoint; }

            set { m_EndPoint = value; } // set
        } // EndPoint

        #endregion

        #region Methods
        /// <summary>
        /// This method provides a custom-made way to copy the object.
        /// </summary>
        /// <returns>Returns a deep copy of the current instance.</returns>
        public override object Clone()
        {
            // Cloning goes through the copy constructor. A clone therefore carries every field
            // that CopyValuesTo copies, and nothing more.
            return new FEPArrowProperties(this);
        } // Clone

        /// <summary>
        /// This routine copies all values from this instance into a destination object.
        /// </summary>
        /// <param name="destination">The object to copy the values to.</param>
        /// <exception cref="BaseArgumentNullException">If the destination parameter is null.</exception>
        public override void CopyValuesTo(CyDialogData destination)
        {
            // A null destination is a caller error and is reported, rather than treated as a
            // no-op.
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            else if (destination == this)
            {
                // Copying onto itself returns early so that no field work is done needlessly.
                return;
            }

            // Only another FEPArrowProperties can receive the arrow points. Any other CyDialogData
            // type is rejected below instead of being partly copied.
            FEPArrowProperties target = destination as FEPArrowProperties;
            if (target == null)
            {
                // A destination of the wrong type throws. Callers must not pass the base
                // properties of a different shape.
                throw new BaseArgumentException("Parameter 'destination' is not of type " +
                    "'FEPArrowProperties'.");
            }

            // Copy all this instance's data into the destination instance.
            CopyValuesTo(target);
        } // CopyValuesTo

        /// <summary>
        /// Provides the data needed to serialize the target object. Called during serialization of an object to
        /// specify which extra members (or replacable base members) need to be serialized.
        /// </summary>
        /// <remarks>
        /// Base members that are serialized cannot be overriden by the derived classes.
        /// </remarks>
        /// <param name="info">The serialization info object that should be populated.</param>
        /// <param name="context">The serialization context of this method call - unused.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Call the base serialization method.
            base.GetObjectData(info, context);

            // Add in the serialization data for this derived class.
            info.AddValue("startPoint", m_StartPoint);
            // Keys written here are read back by the deserialization constructor. Any key added
            // here needs a matching read there.
            info.AddValue("anglePoint", m_AnglePoint);
            // The base data is written first, so base and derived keys share one
            // SerializationInfo. Derived key names must not clash with base ones.
            info.AddValue("endPoint", m_EndPoint);
        } // GetObjectData

        /// <summary>
        /// This method is used to insert into the 'destination' dialog page container all the pages that are
        /// needed to display/edit this object's data. It is up to the derived classes to override this method
        /// if necessary. By default the method returns false and the destination container is set to null.
        /// </summary>
        /// <param name="args">Contains all the needed data to decide how to add the dialog pages. These might
        /// depend on the level at which the dialog manager was called to attach the dialog pages.</param>
        /// <returns>True if it modified the 'destination' container or false otherwise.</returns>
        public override bool AddDialogPages(CyDialogPageArgs args)
        {
            // With no arguments there is nowhere to attach a page, so nothing is added and false
            // tells the caller that the container is unchanged.
            if (args == null)
            {
                return false;
            }

            // Construct a new dialog page instance to insert.
            FEPArrowPropertyPage page = new FEPArrowPropertyPage();

            // Ultimatelly we should define the page to have access to the same object of this class. The cloned
            // copy object is defined at the level of the 'CyModifyGeneralProperties' class.
            page.SetDataReference(this);
            // The list and tree entries use the same angled arrow image.
            page.ListImage = Resources.Images.imgArrowAngled;
            page.TreeImage = Resources.Images.imgArrowAngled;
            // The page nests under a parent node when one is given. Otherwise it is added at the
            // top level of the page container.
            if (args.ParentPageNode != null)
            {
                args.ParentPageNode.PageNodes.Add(page);
            }
            else
            {
                // This branch assumes PageContainer is set whenever ParentPageNode is null.
                args.PageContainer.PageNodes.Add(page);
            }

            // True signals that one page was inserted.
            return true;
        } // AddDialogPages

        /// <summary>
        /// This routine copies all values from this instance into a destination object.
        /// </summary>
        /// <param name="destination">The object to copy the values to.</param>
        private void CopyValuesTo(FEPArrowProperties destination)
        {
            // Copy the base attributes first.
            base.CopyValuesTo(destination);

            // Copy source values of this instance to the destination instance.
            destination.m_StartPoint = m_StartPoint;
            // Value copies of the points, so later edits on either object do not affect the other.
            destination.m_AnglePoint = m_AnglePoint;
            // The base fields must be copied before these lines, because base.CopyValuesTo runs
            // first in this method.
            destination.m_EndPoint = m_EndPoint;
        } // CopyValuesTo

        /// <summary>
        /// Called whenever this object's fields need to be initialized.
        /// </summary>
        private void InitializeFields()
        {
            // Define the attributes of the dialog data class.
            Filled2DType = Filled2DType.RoundRectangle;
            // The default is a solid fill. The colour below is only meaningful with this style.
            FillProps.FillStyle = FillStyle.Solid;
            // ForestGreen is the default arrow fill. It is replaced when the user edits the fill
            // on the property page.
            FillProps.FillColor = Color.ForestGreen;
        } // InitializeFields
        #endregion

    } // FEPArrowProperties
} // Brivelin.PlugIns.FRWPlan.Base
