/*
 * A 2D view that shows the plan icon and the assistant tree image; every constructor passes
 * straight through to the base view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Brivelin.CyCore;
using Brivelin.PlugIns.FRWPlan.Resources;

namespace Brivelin.PlugIns.FRWPlan.View
{
  [Serializable]
  public class FEPBView2D : BView2D
  {
    public FEPBView2D(IView view, Document doc, String name, WorkingPlane workingPlane, IList propsList) : base(view, doc, name, workingPlane, propsList)
    { }

    public FEPBView2D(IView view, Document doc, String name, WorkingPlane workingPlane) : base(view, doc, name, workingPlane)
    { }

    public FEPBView2D(BView2D source) : base(source)
    { }

    public FEPBView2D(SerializationInfo info, StreamingContext context) : base(info, context)
    { }

    #region IDeserializationCallback Members
    public override void OnDeserializationFinished()
    {
      base.OnDeserializationFinished();

      // Only a host that is a Form gets the plan icon back after deserialization; any other view
      // form is left as it is.
      if (view.ViewMap.ViewForm is Form form)
        form.Icon = Images.frwPlan;
    }
    #endregion IDeserializationCallback Members

    #region IDrawingObject Members
    public override Image CreateTreeImage() => Images.imgAssistant;
    #endregion IDrawingObject Members
  }
}
