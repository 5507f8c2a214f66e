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
    /// Class for all 2D symbols of the FRWPlan. Those are basically 
    /// symbols whose parameters can be determined in the respecitve 
    /// property sheets.
    /// </summary>
    [Serializable]
    public class BaseFEPSymbol : BSymbol, IReshapeable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFEPSymbol" /> class.
        /// </summary>
        /// <param name="doc">The document the object should be initialized with.</param>
        /// <param name="v2dObjectList">The V2D object list the object should be initialized with.</param>
        /// <param name="symbolFile">The symbol file the object should be initialized with.</param>
        /// <exception cref="ArgumentNullException"><paramref name="doc" /> or <paramref name="v2dObjectList" /> or <paramref name="symbolFile" /> is a null reference.</exception>
        public BaseFEPSymbol(Document doc, V2DObjectCollList v2dObjectList, string symbolFile)
         : base(doc, v2dObjectList, symbolFile, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFEPSymbol" /> class using another a symbol.
        /// </summary>
        /// <param name="source">The source object specifying the object to copy.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source" /> is a null reference.</exception>
        public BaseFEPSymbol(BaseFEPSymbol source)
         : base(source)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFEPSymbol" /> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public BaseFEPSymbol(SerializationInfo info, StreamingContext context)
         : base(info, context)
        {
            // The V2D object list is read back under the same key that GetObjectData writes;
            // renaming either key breaks loading of saved symbols.
            v2dObjects = info.GetValue("v2dObjects", typeof(V2DObjectList)) as V2DObjectList;
        }

        /// <summary>
        /// Populates a <see cref="SerializationInfo" /> with the data needed to serialize the symbol.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData (info, context);

            info.AddValue ("v2dObjects", v2dObjects);
        }

        /// <summary>
        /// Runs when the entire object graph has been deserialized
        /// </summary>
        /// <param name="sender">The object that initiated the callback.</param>
        public override void OnDeserialization(object sender)
        {
            if (v2dObjects == null)
                return;

            // Ownership of the restored V2D objects is moved to this symbol once the whole graph
            // exists, because the owner reference is not ready while the constructor runs.
            v2dObjects.PromoteOwner (this);
            Props.Parent = this;
        }

        /// <summary>
        /// Called after the object has been deserialized.
        /// </summary>
        public override void OnDeserializationFinished()
        {
            SymbolProperties props = Props;
            if (props == null || v2dObjects == null)
                return;

            // The scale maps the stored geometry's bounding box onto the width and height held in
            // the properties. For example, a width of 200 over a box width of 100 gives an x scale
            // of 2. A zero box width or height gives an infinite scale.
            V2DBoundingBox bbox = v2dObjects.GetBoundingBox ();
            Vector3 scale = new Vector3 (props.Width / bbox.Width, props.Height / bbox.Height, 1f);

            int objCount = v2dObjects.Count;
            for (int i = 0; i < objCount; i++)
            {
                V2DObject v = v2dObjects[i];
                V2DText t = v as V2DText;

                // Avoid scaling twice
                if (t != null && !t.Scaled)
                {
                    t.Scale (scale.y);
                }

                // Check if object style needs adjustments due to versioning
                if (v.FillProps != null)
                {
                    if (props.FillProps != null)
                    {
                        // Check which fill props need to be replaced
                        if (props.EmptyFillPropsIndizies.Contains (i))
                        {
                            v.FillProps.CopyValuesFrom (props.FillProps);
                        }
                        else if (ObjectVersion < 10 && v.FillProps != null && v.FillProps.FillStyle == FillStyle.Empty)
                        {
                            // For objects older than version 10, elements with an empty fill are
                            // recorded by index, so later passes replace their fill from the
                            // properties.
                            props.EmptyFillPropsIndizies.Add (i);
                        }
                    }

                    if (props.LineProps != null)
                    {
                        // Border styling comes from the properties and applies only to elements
                        // that carry fill properties.
                        v.LineProps.CopyValuesFrom (props.LineProps);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            BaseFEPSymbol obj = new BaseFEPSymbol(this);
            obj.objectGuid = Guid.NewGuid();

            return obj;
        }

        /// <summary>
        /// Creates a copy of the current instance for use in Undo/Redo.
        /// </summary>
        public override object CloneUndo()
        {
            return new BaseFEPSymbol(this);
        }
    } // End of class BaseFEPSymbol
} // End of namespace Cad.PlugIns.FRWPlan.Base
