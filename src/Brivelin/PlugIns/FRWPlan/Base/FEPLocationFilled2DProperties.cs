/*
 * Location fill properties that add one width value, offered under the strDiameter resource name,
 * to the base fill settings. The copy constructor and CopyValuesTo both go through
 * CopyOwnValuesTo, which copies the base values and then the width. Serialization stores it under
 * the "width" key.
 */
using System;
using System.Runtime.Serialization;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.Hatchures;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Drawing;
using Brivelin.CyUtil;

namespace Brivelin.PlugIns.FRWPlan.Base
{
	[Serializable]
	public class FEPLocationFilled2DProperties : BaseFEPFilled2DProperties
	{
		/// <summary>
		/// Defaults to 1.5 for newly built properties, and the serialization constructor overwrites
		/// it.
		/// </summary>
		private double width = 1.5;

		[AssignableProperty(typeof(ResourceHelper), "strDiameter", AssignablePropertyType.Optional)]
		public double Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}

		public FEPLocationFilled2DProperties(Type baseObjectType, int subType) : base(baseObjectType, subType)
		{
		}

		public FEPLocationFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType) : base(baseObjectType, subType, filled2DType)
		{
		}

		public FEPLocationFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType, LineProperties defaultLineProps, HatchFillProperties defaultFillProps) : base(baseObjectType, subType, filled2DType, defaultLineProps, defaultFillProps)
		{
		}

		public FEPLocationFilled2DProperties(FEPLocationFilled2DProperties source) : base(source)
		{
			source.CopyOwnValuesTo(this);
		}

		/// <summary>
		/// A stream without a "width" entry makes GetDouble throw a SerializationException rather
		/// than keep the default.
		/// </summary>
		public FEPLocationFilled2DProperties(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			width = info.GetDouble("width");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("width", width);
		}

		/// <summary>
		/// A null destination throws, copying to itself does nothing, and any destination that is
		/// not this type throws.
		/// </summary>
		public override void CopyValuesTo(CyDialogData destination)
		{
			if (destination == null)
			{
				throw new BaseArgumentNullException("destination");
			}
			if (destination != this)
			{
				FEPLocationFilled2DProperties fepLocationFilled2DProperties = destination as FEPLocationFilled2DProperties;
				if (fepLocationFilled2DProperties == null)
				{
					throw new BaseArgumentException("Parameter 'destination' is not of type 'FEPLocationFilled2DProperties'.");
				}
				this.CopyOwnValuesTo(fepLocationFilled2DProperties);
			}
		}

		/// <summary>
		/// The base values are copied before the width, so the destination ends up with both.
		/// </summary>
		private void CopyOwnValuesTo(FEPLocationFilled2DProperties destination)
		{
			base.CopyValuesTo(destination);
			destination.width = this.width;
		}
	}
}
