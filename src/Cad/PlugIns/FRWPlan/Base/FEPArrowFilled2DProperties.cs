#region Using directives

using System;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Hatchures;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyUtil;

#endregion // Using directives

namespace Cad.PlugIns.FRWPlan.Base
{
  /// <summary>
  /// Class which encapsulates 2D access to an FEPArrowFilled element.
  /// </summary>
  [Serializable]
  public class FEPArrowFilled2DProperties : BaseFEPFilled2DProperties
  {
    #region Members

    /// <summary>
    /// The default width used until a dialog or the object sets a different one.
    /// </summary>
    private double width = 0.5;
    #endregion // Members
    #region Construction

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="baseObjectType">Owning object type.</param>
    /// <param name="subType">SubType.</param>
    public FEPArrowFilled2DProperties(Type baseObjectType, int subType)
      : base(baseObjectType, subType)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="baseObjectType">Owning object type.</param>
    /// <param name="subType">SubType.</param>
    /// <param name="filled2DType">Type of filling.</param>
    public FEPArrowFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType)
      : base(baseObjectType, subType, filled2DType)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="baseObjectType">Owning object type.</param>
    /// <param name="subType">SubType.</param>
    /// <param name="filled2DType">Type of filling.</param>
    /// <param name="defaultLineProps">Default line properties.</param>
    /// <param name="defaultFillProps">Default fill properties.</param>
    public FEPArrowFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType,
      LineProperties defaultLineProps, HatchFillProperties defaultFillProps)
      : base(baseObjectType, subType, filled2DType, defaultLineProps, defaultFillProps)
    {
    }

    #endregion // Construction

    #region Copying

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="source">Source instance.</param>
    public FEPArrowFilled2DProperties(FEPArrowFilled2DProperties source)
      : base(source)
    {
      // The copy runs from source to this object so the private width field is copied along with
      // the base values.
      source.copyValues(this);
    }
    #endregion // Copying

    #region Serialization

    /// <summary>
    /// Used for deserialization.
    /// </summary>
    public FEPArrowFilled2DProperties(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      width = info.GetDouble("width");
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("width", width);
    }
    #endregion // Serialization

    #region CyDialogData

    /// <summary>
    /// Copies all values into the destination.
    /// </summary>
    /// <param name="destination">Destination the values are copied into.</param>
    /// <exception cref="BaseArgumentNullException">If the specified destination is null.</exception>
    /// <exception cref="BaseArgumentException">If the specified destination is not of this type.</exception>
    public override void CopyValuesTo(CyDialogData destination)
    {
      // Copying onto itself is skipped, because there is nothing to change.
      if (destination == null)
        throw new BaseArgumentNullException("destination");
      else if (destination == this) return;

      FEPArrowFilled2DProperties destPara = destination as FEPArrowFilled2DProperties;
      if (destPara == null)
      {
        // Only an exact arrow-properties destination has a width field to receive the value.
        throw new BaseArgumentException("Parameter 'destination' is not of type 'FEPArrowFilled2DProperties'.");
      }
      else
      {
        copyValues(destPara);
      }
    }
    #endregion // CyDialogData

    #region Properties

    /// <summary>
    /// Gets or sets the width.
    /// </summary>
    [AssignableProperty(typeof(ResourceHelper), "strWidth", AssignablePropertyType.Dimension)]
    public double Width { get { return width; } set { width = value; } }

    #endregion // Properties

    #region Implementation

    private void copyValues(FEPArrowFilled2DProperties dest)
    {
      // The base values come first; the width is then set on top of them.
      base.CopyValuesTo(dest);

      dest.width = width;
    }
    #endregion // Implementation
  }
}
