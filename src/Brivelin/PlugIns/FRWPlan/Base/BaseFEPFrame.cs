/*
 * A symbol type that adds only copy behaviour to BSymbol: its three constructors pass straight to
 * the base, and its two clone methods differ only in whether the copy gets a fresh objectGuid.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.V2D;

namespace Brivelin.PlugIns.FRWPlan.Base
{
	[Serializable]
	[ClassVersion(1)]
	public class BaseFEPFrame : BSymbol
	{
		public BaseFEPFrame(Document doc, V2DObjectCollList v2dObjectList, string symbolFile) : base(doc, v2dObjectList, symbolFile)
		{
		}

		public BaseFEPFrame(BSymbol source) : base(source)
		{
		}

		public BaseFEPFrame(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public override object Clone()
		{
			return new BaseFEPFrame(this)
			{
				objectGuid = Guid.NewGuid()
			};
		}

		/// <summary>
		/// Unlike Clone, no new objectGuid is assigned here.
		/// </summary>
		public override object CloneUndo()
		{
			return new BaseFEPFrame(this);
		}
	}
}
