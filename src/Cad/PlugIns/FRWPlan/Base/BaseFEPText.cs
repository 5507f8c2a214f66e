using System;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Resources;

namespace Cad.PlugIns.FRWPlan.Base
{
    /// <summary>
    /// Class for text in the 2D views of the FRWPlan.
    /// </summary>
    [Serializable]
    public class BaseFEPText : BText
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFEPText" /> class.
        /// </summary>
        /// <param name="doc">The document the object should be initialized with.</param>
        /// <param name="view">The view the object should be initialized with.</param>
        /// <param name="viewSpecific">true if the object should be shown only in the view specified else false.</param>
        /// <param name="pos">The position the object should be initialized with.</param>
        /// <param name="properties">The text properties the object should be initialized with.</param>
        /// <exception cref="ArgumentNullException"><paramref name="doc" /> or <paramref name="properties" /> is a null reference.</exception>
        public BaseFEPText(Document doc, IView view, bool viewSpecific, Vector3 pos, TextProperties properties)
         : base (doc, view, viewSpecific, pos, properties, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFEPText" /> class using another a FEP text.
        /// </summary>
        /// <param name="source">The source object specifying the object to copy.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source" /> is a null reference.</exception>
        public BaseFEPText(BText source)
         : base (source)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFEPText" /> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public BaseFEPText(SerializationInfo info, StreamingContext context)
         : base(info, context)
        {
        }

        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            // Clone produces an independent text object, so the copy gets a fresh GUID.
            BaseFEPText text = new BaseFEPText(this);
            text.objectGuid = Guid.NewGuid();

            return text;
        }

        /// <summary>
        /// Creates a copy of the current instance for use in Undo/Redo.
        /// </summary>
        public override object CloneUndo()
        {
            // The undo copy keeps the source's GUID, so undo restores the same text object.
            return new BaseFEPText(this);
        }
    } // End of class BaseFEPText
} // End of namespace Cad.PlugIns.FRWPlan.Base
