/*
 * A text object that passes all construction to BText, always with its last constructor flag
 * false, and adds only copying through its copy constructor.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Brivelin.CyCore;
using Brivelin.CyMath;

namespace Brivelin.PlugIns.FRWPlan.Base
{
	[Serializable]
	public class BaseFEPText : BText
	{
		public BaseFEPText(Document doc, IView view, bool viewSpecific, Vector3 pos, TextProperties properties) : base(doc, view, viewSpecific, pos, properties, false)
		{
		}

		public BaseFEPText(BText source) : base(source)
		{
		}

		public BaseFEPText(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public override object Clone()
		{
			// Only Clone assigns a new objectGuid.
			BaseFEPText baseFEPText = new BaseFEPText(this);
			baseFEPText.objectGuid = Guid.NewGuid();
			return baseFEPText;
		}

		public override object CloneUndo()
		{
			return new BaseFEPText(this);
		}
	}
}
