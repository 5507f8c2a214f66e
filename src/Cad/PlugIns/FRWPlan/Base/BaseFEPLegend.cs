using System;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Hatchures;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Resources;

namespace Cad.PlugIns.FRWPlan.Base
{
    /// <summary>
    /// Class for all 2D legends of the FRWPlan. Those are basically 
    /// symbols whose parameters can be determined in the respecitve 
    /// property sheets.
    /// </summary>
    [Serializable]
    [ClassVersion(1)]
    public class BaseFEPLegend : BSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFEPLegend" /> class.
        /// </summary>
        /// <param name="doc">The document the object should be initialized with.</param>
        /// <param name="v2dObjectList">The V2D object list the object should be initialized with.</param>
        /// <param name="symbolFile">The symbol file the object should be initialized with.</param>
        /// <exception cref="ArgumentNullException"><paramref name="doc" /> or <paramref name="v2dObjectList" /> or <paramref name="symbolFile" /> is a null reference.</exception>
        public BaseFEPLegend(Document doc, V2DObjectCollList v2dObjectList, string symbolFile)
         : base(doc, v2dObjectList, symbolFile, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFEPLegend" /> class using another a symbol.
        /// </summary>
        /// <param name="source">The source object specifying the object to copy.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source" /> is a null reference.</exception>
        public BaseFEPLegend(BSymbol source)
         : base(source)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFEPLegend" /> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public BaseFEPLegend(SerializationInfo info, StreamingContext context)
         : base(info, context)
        {
        }

        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            // Clone produces an independent object, so the copy receives a fresh GUID and is never
            // confused with the source inside the document.
            BaseFEPLegend obj = new BaseFEPLegend(this);
            obj.objectGuid = Guid.NewGuid();

            return obj;
        }

        /// <summary>
        /// Creates a copy of the current instance for use in Undo/Redo.
        /// </summary>
        public override object CloneUndo()
        {
            // The undo copy keeps the source's GUID, so restoring it from the undo history
            // replaces the same object rather than adding a new one.
            return new BaseFEPLegend(this);
        }
    } // End of class BaseFEPLegend
} // End of namespace Cad.PlugIns.FRWPlan.Base
