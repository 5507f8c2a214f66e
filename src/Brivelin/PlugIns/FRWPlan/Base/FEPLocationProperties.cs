using System;
using System.Drawing;
using System.Runtime.Serialization;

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
    /// This class contains the properties used to draw location objects.
    /// </summary>
    [Serializable]
    public class FEPLocationProperties : FEPLocationFilled2DProperties
    {
        #region Static members

        #endregion

        #region Member variables
        /// <summary>
        /// Stores the start point of the Location object.
        /// </summary>
        private Vector2 m_StartPoint;
        #endregion

        #region Constructors
        /// <summary>
        /// Class constructor. It initializes the object so that it displays itself with a solid blue fill
        /// as default.
        /// </summary>
        /// <param name="baseObjectType">The internal object type of the 'BaseObject' this 'CyDialogData'
        /// belongs to.</param>
        /// <param name="subType">The internal object sub type of the 'BaseObject' this 'CyDialogData' belongs 
        /// to.</param>
        public FEPLocationProperties(Type baseObjectType, int subType)
            : base(baseObjectType, subType)
        {
            // Location markers default to a solid steel-blue fill. Deserialized and copied
            // instances take their values from the source instead.
            InitializeFields();
        } // FEPLocationProperties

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
        public FEPLocationProperties(FEPLocationProperties source) : base(source)
        {
            // The base copy constructor has already used the source by this point. This check
            // guards only the copy done in this class.
            if (source == null)
            {
                // The message names FEPArrowProperties even though this class is
                // FEPLocationProperties.
                throw new BaseArgumentNullException("source", "Trying to initialize a 'FEPArrowProperties' object " +
                    "using a null reference.");
            }

            // The private overload copies the base fields and then the start point.
            source.CopyValuesTo(this);
        } // FEPLocationProperties

        /// <summary>
        /// This object's custom de-serialization constructor.
        /// </summary>
        /// <param name="info">The info parameter that holds all this object's data.</param>
        /// <param name="context">The streaming context related to this serialization method call. It is not used.
        /// </param>
        public FEPLocationProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key must match "startPoint" as written in GetObjectData, or deserialization
            // throws.
            m_StartPoint = (Vector2)info.GetValue("startPoint", typeof(Vector2));
        } // FEPLocationProperties

        #endregion

        #region Operators

        #endregion

        #region Properties
        /// <summary>
        /// Stores the start point of the Location object.
        /// </summary>
        public Vector2 StartPoint
        {
            // A plain accessor with no validation of the coordinate.
            get { return m_StartPoint; }

            // The start point is stored as given and is not tied to the width.
            set { m_StartPoint = value; } // set
        } // StartPoint

        #endregion

        #region Methods
        /// <summary>
        /// This method provides a custom-made way to copy the object.
        /// </summary>
        /// <returns>Returns a deep copy of the current instance.</returns>
        public override object Clone()
        {
            // Cloning goes through the copy constructor, so the clone carries everything
            // CopyValuesTo copies.
            return new FEPLocationProperties(this);
        } // Clone

        /// <summary>
        /// This routine copies all values from this instance into a destination object.
        /// </summary>
        /// <param name="destination">The object to copy the values to.</param>
        /// <exception cref="BaseArgumentNullException">If the destination parameter is null.</exception>
        public override void CopyValuesTo(CyDialogData destination)
        {
            // A null destination throws instead of being ignored.
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            else if (destination == this)
            {
                // Copying onto itself returns early.
                return;
            }

            // Only a FEPLocationProperties can take the start point, so other types are rejected.
            FEPLocationProperties target = destination as FEPLocationProperties;
            if (target == null)
            {
                // A destination of the wrong type throws, so nothing is partly copied.
                throw new BaseArgumentException("Parameter 'destination' is not of type " +
                    "'FEPLocationProperties'.");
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
            // With no arguments nothing is attached, and false tells the caller the container is
            // unchanged.
            if (args == null)
            {
                return false;
            }

            // Construct a new dialog page instance to insert.
            FEPLocationPropertyPage page = new FEPLocationPropertyPage();

            // Ultimatelly we should define the page to have access to the same object of this class. The cloned
            // copy object is defined at the level of the 'CyModifyGeneralProperties' class.
            page.SetDataReference(this);
            // The list and tree entries both use the location image.
            page.ListImage = Resources.Images.imgLocation;
            page.TreeImage = Resources.Images.imgLocation;
            // The page nests under a parent node when one is given, otherwise it goes at the top
            // level.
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
        private void  CopyValuesTo(FEPLocationProperties destination)
        {
            // Copy the base attributes first.
            base.CopyValuesTo(destination);

            // Copy source values of this instance to the destination instance.
            destination.m_StartPoint = m_StartPoint;
        } // CopyValuesTo

        /// <summary>
        /// Called whenever this object's fields need to be initialized.
        /// </summary>
        private void InitializeFields()
        {
            // Define the attributes of the dialog data class.
            Filled2DType = Filled2DType.RoundRectangle;
            // The default is a solid fill, so the colour below is used directly.
            FillProps.FillStyle = FillStyle.Solid;
            // RGB (51, 102, 153) is the default location fill until the user edits it.
            FillProps.FillColor = Color.FromArgb(51, 102, 153);
        } // InitializeFields
        #endregion
    } // FEPLocationProperties
} // Brivelin.PlugIns.FRWPlan.Base
