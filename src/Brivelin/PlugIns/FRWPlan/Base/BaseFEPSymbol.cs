/*
 * A symbol that serializes its own list of 2D drawing objects and, after loading, restyles them
 * from its SymbolProperties. OnDeserialization makes the symbol the owner of the loaded list and
 * sets itself as the properties' parent. OnDeserializationFinished then scales unscaled texts to
 * the stored height and copies the symbol-level fill and line settings onto the individual
 * objects.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.V2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Drawing;
using Brivelin.CyMath;

namespace Brivelin.PlugIns.FRWPlan.Base
{
	[Serializable]
	public class BaseFEPSymbol : BSymbol, IReshapeable
	{
		public BaseFEPSymbol(Document doc, V2DObjectCollList v2dObjectList, string symbolFile) : base(doc, v2dObjectList, symbolFile)
		{
		}

		public BaseFEPSymbol(BaseFEPSymbol source) : base(source)
		{
		}

		public BaseFEPSymbol(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Reads the list under the key GetObjectData writes.
			this.v2dObjects = (info.GetValue("v2dObjects", typeof(V2DObjectList)) as V2DObjectList);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("v2dObjects", this.v2dObjects);
		}

		public override void OnDeserialization(object sender)
		{
			if (this.v2dObjects != null)
			{
				this.v2dObjects.PromoteOwner(this);
				this.Props.Parent = this;
			}
		}

		public override void OnDeserializationFinished()
		{
			SymbolProperties props = this.Props;
			if (props != null && this.v2dObjects != null)
			{
				// Scale factors are the stored size over the drawn size, so a stored height of 10
				// over a box 5 high gives y = 2. Only y is used, for texts not yet scaled. A zero
				// box height gives a non-finite factor.
				V2DBoundingBox boundingBox = this.v2dObjects.GetBoundingBox();
				Vector3 scale = new Vector3();
				scale.x = props.Width / boundingBox.Width;
				scale.y = props.Height / boundingBox.Height;
				scale.z = 1.0;
				for (int i = 0; i < this.v2dObjects.Count; i++)
				{
					V2DObject v2DObject = this.v2dObjects[i];
					V2DText v2DText = v2DObject as V2DText;
					if (v2DText != null && !v2DText.Scaled)
					{
						v2DText.Scale(scale.y);
					}
					// Objects without fill settings get neither fill nor line updates. Indices
					// listed in EmptyFillPropsIndizies take the symbol fill. For objects before
					// version 10, an empty fill style instead adds the index to that list.
					if (v2DObject.FillProps != null)
					{
						if (props.FillProps != null)
						{
							if (props.EmptyFillPropsIndizies.Contains(i))
							{
								v2DObject.FillProps.CopyValuesFrom(props.FillProps);
							}
							else
							{
								if (base.ObjectVersion < 10 && v2DObject.FillProps != null && v2DObject.FillProps.FillStyle == FillStyle.Empty)
								{
									props.EmptyFillPropsIndizies.Add(i);
								}
							}
						}
						if (props.LineProps != null)
						{
							v2DObject.LineProps.CopyValuesFrom(props.LineProps);
						}
					}
				}
			}
		}

		public override object Clone()
		{
			return new BaseFEPSymbol(this)
			{
				objectGuid = Guid.NewGuid()
			};
		}

		public override object CloneUndo()
		{
			return new BaseFEPSymbol(this);
		}
	}
}
