using System;
using System.Runtime.Serialization;

using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyUtil;

namespace Brivelin.PlugIns.FRWPlan.Base
{
    /// <summary>
    /// This class overrides the base class in order to be unique from the objects of that class.
    /// </summary>
    [Serializable]
    [ClassVersion(1)]
    public class BaseFEPLegend : BSymbol 
    {
        #region Member variables

        #endregion

        #region Static members

        #endregion

        #region Constructors
        /// <summary>
        /// Creates the object from a given symbol file.
        /// </summary>
        /// <param name="doc">The document the new object is associated with.</param>
        /// <param name="v2dObjectList">The list with V2D objects representing this object.</param>
        /// <param name="symbolFile">The name of the file the symbol is to be loaded from.</param>
        /// <exception cref="BaseArgumentNullException">If the symbol file name is null or an empty string or the symbol
        /// file could not be found.</exception>
        /// <exception cref="BaseArgumentException">If the symbol file does not define enough data to create the symbol.
        /// </exception>
        public BaseFEPLegend(Document doc, V2DObjectCollList v2dObjectList, string symbolFile)
            : base(doc, v2dObjectList, symbolFile)
        {
        } // BaseFEPLegend

        /// <summary>
        /// It holds the same functionality as the base class.
        /// </summary>
        /// <param name="source">The symbol to copy.</param>
        public BaseFEPLegend(BSymbol source)
            : base(source)
        {
        } // BaseFEPLegend

        /// <summary>
        /// This object's custom de-serialization constructor.
        /// </summary>
        /// <remarks>
        /// VERY IMPORTANT NOTES:
        /// 1. Every time some changes are made to this object's fields the class version must be updated or
        /// problems with serialization will be encountered.
        /// </remarks>
        /// <param name="info">The info parameter that holds all this object's data.</param>
        /// <param name="context">The streaming context related to this serialization method call. It is not used.
        /// </param>
        public BaseFEPLegend(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        } // BaseFEPLegend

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
        /// <remarks><p>VERY IMPORTANT:
        /// 1. Most of this code is written with alterations from base class
        ///    'BSymbol.Clone()' method. Make sure someone is altered in that method
        ///    the same code changes are made here also.
        /// </p></remarks>
        public override object Clone()
        {
            // A normal clone gets a fresh GUID, so it is a separate object rather than a second
            // reference to the same identity.
            return new BaseFEPLegend(this) { objectGuid = Guid.NewGuid() };
        } // Clone

        /// <summary>
        /// Returns a specialized clone used explicitly by the Undo/Redo mechanisms, in order to support the idea of 
        /// a permanent object id. The clone's members may hold different data than the original object. It is up 
        /// to the derived classes to create a copy constructor that makes sure that when a 'CloneUndo' object is 
        /// copied to a non-undo 'Clone' object, the new object will positively receive a new 'random' identifier 
        /// and will be otherwise unique.
        /// </summary>
        public override object CloneUndo()
        {
            // The undo clone keeps the source's GUID, so undo and redo can find and replace the
            // object by ID.
            return new BaseFEPLegend(this);
        } // CloneUndo
        #endregion

    } // BaseFEPLegend
} // Brivelin.PlugIns.FRWPlan.Base
