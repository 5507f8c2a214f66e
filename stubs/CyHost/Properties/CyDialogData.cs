// Part of the stand-in CAD host: stands in for the host's CyDialogData, the serializable base of all dialog data.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

#if BRIVELIN
namespace Brivelin.CyGUI.Base
#else
namespace Cad.CyGUI.Base
#endif
{
    /// <summary>Data edited by a dialog: copyable, clonable and serializable.</summary>
    [Serializable]
    public class CyDialogData : ISerializable, IDeserializationCallback, ICloneable
    {
        public CyDialogData()
        {
        }

        protected CyDialogData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>Copies this object's values into <paramref name="destination"/>. The base holds no values.</summary>
        public virtual void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
        }

        /// <summary>Takes every value of <paramref name="source"/> (through the source's CopyValuesTo).</summary>
        public void CopyValuesFrom(CyDialogData source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source");
            }
            source.CopyValuesTo(this);
        }

        /// <summary>A deep copy, made by a serialization round trip; subclasses usually use their copy constructor.</summary>
        public virtual object Clone()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        public virtual void OnDeserialization(object sender)
        {
        }
    }
}
