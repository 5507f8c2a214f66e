/*
 * Arrow fill properties that add one value, a width, to the base fill settings. Every copy path
 * carries it: the copy constructor and CopyValuesTo both go through CopyOwnValuesTo, which copies
 * the base values first and the width after. Serialization writes and reads it under the "width"
 * key.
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
	public class FEPArrowFilled2DProperties : BaseFEPFilled2DProperties
	{
		/// <summary>
		/// Defaults to 0.5 for newly built properties, and the serialization constructor overwrites
		/// it.
		/// </summary>
		private double width = 0.5;

		[AssignableProperty(typeof(ResourceHelper), "strWidth", AssignablePropertyType.Optional)]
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

		public FEPArrowFilled2DProperties(Type baseObjectType, int subType) : base(baseObjectType, subType)
		{
		}

		public FEPArrowFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType) : base(baseObjectType, subType, filled2DType)
		{
		}

		public FEPArrowFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType, LineProperties defaultLineProps, HatchFillProperties defaultFillProps) : base(baseObjectType, subType, filled2DType, defaultLineProps, defaultFillProps)
		{
		}

		public FEPArrowFilled2DProperties(FEPArrowFilled2DProperties source) : base(source)
		{
			source.CopyOwnValuesTo(this);
		}

		/// <summary>
		/// A stream without a "width" entry makes GetDouble throw a SerializationException rather
		/// than keep the default.
		/// </summary>
		public FEPArrowFilled2DProperties(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			width = info.GetDouble("width");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("width", width);
		}

		/// <summary>
		/// A null destination throws, copying to itself does nothing, and a destination of another
		/// type throws instead of receiving only the base values.
		/// </summary>
		public override void CopyValuesTo(CyDialogData destination)
		{
			if (destination == null)
			{
				throw new BaseArgumentNullException("destination");
			}
			if (destination != this)
			{
				FEPArrowFilled2DProperties fepArrowFilled2DProperties = destination as FEPArrowFilled2DProperties;
				if (fepArrowFilled2DProperties == null)
				{
					throw new BaseArgumentException("Parameter 'destination' is not of type 'FEPArrowFilled2DProperties'.");
				}
				this.CopyOwnValuesTo(fepArrowFilled2DProperties);
			}
		}

		/// <summary>
		/// The base values are copied before the width, so both constructor and CopyValuesTo leave
		/// the destination complete.
		/// </summary>
		private void CopyOwnValuesTo(FEPArrowFilled2DProperties destination)
		{
			base.CopyValuesTo(destination);
			destination.width = this.width;
		}
	}
}
