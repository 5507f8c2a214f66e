/*
 * Holds the line properties, hatch-fill properties and a Filled2DType for filled 2D plan elements,
 * and connects them to dialogs and stored configuration defaults. lineProps and fillProps are
 * readonly and created once per instance, so copying and cloning copy values into the existing
 * objects rather than replacing them. Serialization writes three values; data older than
 * CLASS_VERSION holds a plain FillProperties, which the reader wraps, and a fill that cannot be
 * read falls back to defaults. Disposal releases both sub-property objects once and then always
 * runs the base disposal.
 */
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.Hatchures;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Drawing;
using Brivelin.CyUtil;
using System;
using System.Runtime.Serialization;
namespace Brivelin.PlugIns.FRWPlan.Base
{
    [Serializable]
    [ClassVersion(1)]
    public class BaseFEPFilled2DProperties : BaseProperties, ICyDialogPageProvider, ICyDialogDefaultsProvider
    {
        /// <summary>
        /// Guards against disposing lineProps and fillProps more than once.
        /// </summary>
        private bool objectDisposed;
        private const int CLASS_VERSION = 1;
        private Filled2DType filled2DType;
        private readonly LineProperties lineProps;
        private readonly HatchFillProperties fillProps;
        /// <summary>
        /// Leaves the fill with the default settings of HatchFillProperties.
        /// </summary>
        public BaseFEPFilled2DProperties(Type baseObjectType, int subType) : base(baseObjectType, subType)
        {
            DataVersion = CLASS_VERSION;
            filled2DType = default(Filled2DType);
            lineProps = new LineProperties();
            fillProps = new HatchFillProperties();
        }
        public BaseFEPFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType) : base(baseObjectType, subType)
        {
            DataVersion = CLASS_VERSION;
            this.filled2DType = filled2DType;
            lineProps = new LineProperties();
            fillProps = new HatchFillProperties();
            // FilledPoly gives a solid fill and every other type a hatched one; the
            // backward-diagonal hatch style is set either way.
            fillProps.FillStyle = (filled2DType == Filled2DType.FilledPoly) ? FillStyle.Solid : FillStyle.Hatched;
            fillProps.HatchStyle = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
        }
        public BaseFEPFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType, LineProperties defaultLineProps, HatchFillProperties defaultFillProps) : this(baseObjectType, subType, filled2DType)
        {
            // A null default keeps the values set by the chained constructor.
            if (lineProps != null && defaultLineProps != null)
                lineProps.CopyValuesFrom(defaultLineProps);
            if (fillProps != null && defaultFillProps != null)
                fillProps.CopyValuesFrom(defaultFillProps);
        }
        public BaseFEPFilled2DProperties(BaseFEPFilled2DProperties source) : base(source)
        {
            if (source == null)
                throw new BaseArgumentNullException("source", "Trying to initialize a 'BaseFEPFilled2DProperties' object using a null reference.");
            // Fresh objects are needed because copyValues copies into the destination's existing
            // lineProps and fillProps.
            lineProps = new LineProperties();
            fillProps = new HatchFillProperties();
            source.CopyValuesTo(this);
        }
        protected BaseFEPFilled2DProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {

            filled2DType = (Filled2DType)info.GetValue("Filled2DType", typeof(Filled2DType));
            lineProps = (LineProperties)info.GetValue("LineProps", typeof(LineProperties));
            try
            {
                // Data older than the class version holds a plain FillProperties, which is wrapped
                // in a HatchFillProperties.
                if (DataVersion < CLASS_VERSION)
                    fillProps = new HatchFillProperties((FillProperties)info.GetValue("FillProps", typeof(FillProperties)));
                else
                    fillProps = (HatchFillProperties)info.GetValue("FillProps", typeof(HatchFillProperties));
            }
            catch (Exception e)
            {
                // Unreadable fill data is logged and replaced by defaults, so the rest of the
                // object still loads.
                Logging.Log(this, e);
                fillProps = new HatchFillProperties();
            }
        }
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
                throw new BaseArgumentNullException("destination");
            // Copying into itself is skipped; a destination of another type throws.
            if (destination == this)
                return;
            BaseFEPFilled2DProperties objFEP2D = destination as BaseFEPFilled2DProperties;
            if (objFEP2D == null)
                throw new BaseArgumentException("Parameter 'destination' is not of type 'BaseFEPFilled2DProperties'.");
            copyValues(objFEP2D);
        }
        public virtual bool AddDialogPages(CyDialogPageArgs args)
        {
            // The same args go to both events, adding first and added second; the method adds no
            // pages itself.
            AddDialogPagesEventArgs eventArgs = new AddDialogPagesEventArgs(args);
            FireAddingDialogPages(eventArgs);
            FireAddedDialogPages(eventArgs);
            return true;
        }
        public virtual bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            // Without a config category nothing is read and false is returned.
            if (eventArgs.ConfigCategory == null)
                return false;
            lineProps.ReadDefaults(eventArgs);
            fillProps.ReadDefaults(eventArgs);


            return true;
        }
        public virtual bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs.ConfigCategory;
            if (category == null)
                return false;
            lineProps.WriteDefaults(eventArgs);
            fillProps.WriteDefaults(eventArgs);


            // The result depends on whether the configuration could persist the changes.
            return category.Configuration.PersistChanges();
        }
        public override object Clone()
        {
            return new BaseFEPFilled2DProperties(this);
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!objectDisposed)
                {
                    if (disposing)
                    {
                        if (lineProps != null)
                            lineProps.Dispose();
                        if (fillProps != null)
                            fillProps.Dispose();
                    }
                }
                // Set even when disposing is false, so the managed objects are never disposed
                // later.
                objectDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stamps the current version, so a later read takes the HatchFillProperties path.
            DataVersion = CLASS_VERSION; // update fixed class version if properties are mutable
            base.GetObjectData(info, context);
            info.AddValue("Filled2DType", filled2DType);
            info.AddValue("LineProps", lineProps);
            info.AddValue("FillProps", fillProps);
        }
        public Filled2DType Filled2DType
        {
            get { return filled2DType; }
            set { filled2DType = value; }
        }
        [AssignableProperty(typeof(CyCore.ResourceHelper), "strLineProperties", AssignablePropertyType.Category)]
        public LineProperties LineProps
        {
            get { return lineProps; }
        }
        [AssignableProperty(typeof(CyCore.ResourceHelper), "strFillProperties", AssignablePropertyType.Category)]
        public virtual HatchFillProperties FillProps
        {
            get { return fillProps; }
        }
        /// <summary>
        /// Copies into the destination's own sub-objects, which therefore must already exist.
        /// </summary>
        private void copyValues(BaseFEPFilled2DProperties destination)
        {
            destination.filled2DType = filled2DType;
            lineProps.CopyValuesTo(destination.lineProps);
            fillProps.CopyValuesTo(destination.fillProps);
        }
    }
}
