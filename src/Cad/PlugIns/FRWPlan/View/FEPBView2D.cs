/*
 * Specializes the base 2D view for the fire escape plan plug-in. The constructors only forward to
 * the base. The overrides set the view window's icon after loading and supply the image shown in
 * the tree.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Cad.CyCore;
using Cad.CyGUI.Base;

using Cad.CyUtil;

using Cad.PlugIns.FRWPlan.Resources;

using Image = System.Drawing.Image;

namespace Cad.PlugIns.FRWPlan.View {
    [Serializable]
    public class FEPBView2D : BView2D
    {
        public FEPBView2D(IView view, Document doc, String name, WorkingPlane workingPlane, System.Collections.IList propsList)
            : base(view, doc, name, workingPlane, propsList)
        {
        }
        public FEPBView2D(IView view, Document doc, String name, WorkingPlane workingPlane)
            : base(view, doc, name, workingPlane)
        {
        }
        public FEPBView2D(BView2D source)
            : base(source)
        {
        }
        public FEPBView2D(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Runs after the base has finished restoring the view. Sets the plug-in icon only when the
        /// view form is a Windows Forms form; any other form keeps its icon.
        /// </summary>
        public override void OnDeserializationFinished()
        {
            base.OnDeserializationFinished();
            Form viewForm = this.view.ViewMap.ViewForm as Form;
            if (viewForm != null)
            {
                viewForm.Icon = Images.frwPlan;
            }
        }

        /// <summary>
        /// Returns the same resource image on every call.
        /// </summary>
        public override Image CreateTreeImage()
        {
            return Images.imgAssistant;
        }
    }
}
