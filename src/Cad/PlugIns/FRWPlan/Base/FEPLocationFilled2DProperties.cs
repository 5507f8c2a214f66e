using System;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Hatchures;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyUtil;

namespace Cad.PlugIns.FRWPlan.Base
{
  /// <summary>
  /// Class which encapsulates 2D access to an FEPLocationFilled element.
  /// </summary>
  [Serializable]
  public class FEPLocationFilled2DProperties : BaseFEPFilled2DProperties
  {
    #region Members

    /// <summary>
    /// The default diameter of the location marker, shown on the settings page as the diameter.
    /// </summary>
    private double width = 1.5;
    #endregion // Members
    #region Construction

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="baseObjectType">Owning object type.</param>
    /// <param name="subType">SubType.</param>
    public FEPLocationFilled2DProperties(Type baseObjectType, int subType)
      : base(baseObjectType, subType)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="baseObjectType">Owning object type.</param>
    /// <param name="subType">SubType.</param>
    /// <param name="filled2DType">Type of filling.</param>
    public FEPLocationFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType)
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
    public FEPLocationFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType,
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
    public FEPLocationFilled2DProperties(FEPLocationFilled2DProperties source)
      : base(source)
    {
      // The copy runs from source to this object so the private width field is copied.
      source.copyValues(this);
    }
    #endregion // Copying

    #region Serialization

    /// <summary>
    /// Used for deserialization.
    /// </summary>
    public FEPLocationFilled2DProperties(SerializationInfo info, StreamingContext context)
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
      if (destination == null)
        throw new BaseArgumentNullException("destination");
      else if (destination == this) return;

      FEPLocationFilled2DProperties destPara = destination as FEPLocationFilled2DProperties;
      if (destPara == null)
      {
        throw new BaseArgumentException("Parameter 'destination' is not of type 'FEPLocationFilled2DProperties'.");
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
    [AssignableProperty(typeof(ResourceHelper), "strDiameter", AssignablePropertyType.Dimension)]
    public double Width { get { return width; } set { width = value; } }

    #endregion // Properties

    #region Implementation

    private void copyValues(FEPLocationFilled2DProperties dest)
    {
      // The base values come first; the width is then set on top of them.
      base.CopyValuesTo(dest);

      dest.width = width;
    }
    #endregion // Implementation
  }
}
