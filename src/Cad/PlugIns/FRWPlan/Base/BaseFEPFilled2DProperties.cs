/*
 * Holds the drawing settings of a filled 2D object: a shape kind plus one line and one hatch fill
 * settings object, which this class creates and disposes. Copying, cloning and the copy
 * constructor all pass values into the destination's own settings objects rather than sharing
 * them. Serialization stamps a data version, and reading an older stream turns its plain fill
 * settings into hatch fill settings. Dialog support lets subscribers add pages and reads or writes
 * both settings objects as configuration defaults.
 */
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Hatchures;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyUtil;

namespace Cad.PlugIns.FRWPlan.Base
{
    [Serializable]
    [ClassVersion(1)]
    public class BaseFEPFilled2DProperties : BaseProperties, ICyDialogPageProvider, ICyDialogDefaultsProvider
    {
        /// <summary>
        /// Set by the constructors and the property, and carried by copying and serialization.
        /// </summary>
        private Filled2DType filled2DType;

        /// <summary>
        /// Every constructor creates or deserializes this object, and it is disposed with this one;
        /// copies write into it instead of replacing it.
        /// </summary>
        private readonly LineProperties lineProps;
        private readonly HatchFillProperties fillProps;

        private bool isDisposed;
        /// <summary>
        /// Streams stamped below this value hold a plain fill settings entry under the same key.
        /// </summary>
        private const int CurrentDataVersion = 1;

        #region constructor
        // ---------------------------------------------------------------
        public BaseFEPFilled2DProperties(Type baseObjectType, int subType) : base(baseObjectType, subType)
        {
            DataVersion = CurrentDataVersion;
            filled2DType = Filled2DType.PolyLine;
            lineProps = new LineProperties();
            fillProps = new HatchFillProperties();
        }

        public BaseFEPFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType) : base(baseObjectType, subType)
        {
            DataVersion = CurrentDataVersion;
            this.filled2DType = filled2DType;
            lineProps = new LineProperties();
            fillProps = new HatchFillProperties();
            // Only rectangles get an image fill; every other shape kind gets a backward-diagonal
            // hatch.
            fillProps.FillStyle = filled2DType == Filled2DType.Rectangle ? FillStyle.Image : FillStyle.Hatch;
            fillProps.HatchStyle = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
        }

        /// <summary>
        /// The chained constructor first sets the type-based fill; defaults given here then
        /// overwrite it, and a null default keeps that value for its part.
        /// </summary>
        public BaseFEPFilled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType, LineProperties defaultLineProps, HatchFillProperties defaultFillProps)
            : this(baseObjectType, subType, filled2DType)
        {
            if (null != lineProps && null != defaultLineProps)
            {
                lineProps.CopyValuesFrom(defaultLineProps);
            }

            if (null != fillProps && null != defaultFillProps)
            {
                fillProps.CopyValuesFrom(defaultFillProps);
            }
        }

        /// <summary>
        /// Fresh settings objects are made before copying, because the private copy writes into the
        /// destination's existing instances.
        /// </summary>
        public BaseFEPFilled2DProperties(BaseFEPFilled2DProperties source) : base(source)
        {
            if (null == source)
            {
                throw new BaseArgumentNullException("source", "Trying to initialize a 'BaseFEPFilled2DProperties' object using a null reference.");
            }

            lineProps = new LineProperties();
            fillProps = new HatchFillProperties();
            source.CopyValuesTo(this);
        }

        protected BaseFEPFilled2DProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key names read here must match those written in GetObjectData.
            filled2DType = (Filled2DType)info.GetValue("Filled2DType", typeof(Filled2DType));

            lineProps = (LineProperties)info.GetValue("LineProps", typeof(LineProperties));
            // A fill entry that cannot be read is logged and replaced by a default hatch fill, so
            // the object still loads; a failing line entry is not caught and stops
            // deserialization.
            try
            {
                // Streams below the current data version hold plain fill properties, which are
                // wrapped into hatch fill properties.
                if (DataVersion < CurrentDataVersion)
                {
                    fillProps = new HatchFillProperties((FillProperties)info.GetValue("FillProps", typeof(FillProperties)));
                }
                else
                {
                    fillProps = (HatchFillProperties)info.GetValue("FillProps", typeof(HatchFillProperties));
                }
            }
            catch (Exception e)
            {
                Logging.Log(this, e);
                fillProps = new HatchFillProperties();
            }
        }
        #endregion constructor 

        #region public methods
        // ---------------------------------------------------------------
        public override void CopyValuesTo(CyDialogData destination)
        {
            // Null throws, copying onto itself returns with no change, and a destination of
            // another type throws.
            if (null == destination)
            {
                throw new BaseArgumentNullException("destination");
            }

            if (destination == this)
            {
                return;
            }

            if (!(destination is BaseFEPFilled2DProperties destProp))
            {
                throw new BaseArgumentException("Parameter 'destination' is not of type 'BaseFEPFilled2DProperties'.");
            }

            // The destination has the derived static type here, so this call goes to the private
            // overload.
            CopyValuesTo(destProp);
        }

        public virtual bool AddDialogPages(CyDialogPageArgs args)
        {
            // No pages are added here; firing the adding event and then the added event lets
            // subscribers contribute pages, and the result is always true.
            AddDialogPagesEventArgs e = new AddDialogPagesEventArgs(args);
            base.FireAddingDialogPages(e);
            base.FireAddedDialogPages(e);
            return true;
        }

        public virtual bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            // Without a configuration category nothing is read and false is returned.
            if (null == eventArgs.ConfigCategory)
            {
                return false;
            }

            lineProps.ReadDefaults(eventArgs);
            fillProps.ReadDefaults(eventArgs);

            return true;
        }

        public virtual bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs.ConfigCategory;
            if (null == category)
            {
                return false;
            }

            lineProps.WriteDefaults(eventArgs);
            fillProps.WriteDefaults(eventArgs);

            // The result is whether the configuration could persist the changes, not only whether
            // values were written.
            return category.Configuration.PersistChanges();
        }

        public override object Clone()
        {
            return new BaseFEPFilled2DProperties(this);
        }
        #endregion public methods

        #region protected methods
        // ---------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Members are disposed only on the first call and only when disposing is true; the
            // finally block always runs the base dispose, even if a member's dispose throws.
            try
            {
                if (false == isDisposed)
                {
                    if (disposing)
                    {
                        if (lineProps != null)
                        {
                            lineProps.Dispose();
                        }
                        if (fillProps != null)
                        {
                            fillProps.Dispose();
                        }
                    }
                }
                isDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // ---------------------------------------------------------------
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The current version is stamped before the base writes its data, so a reader takes
            // the hatch fill path.
            DataVersion = CurrentDataVersion;

            base.GetObjectData(info, context);

            info.AddValue("Filled2DType", filled2DType);
            info.AddValue("LineProps", lineProps);
            info.AddValue("FillProps", fillProps);
        }
        #endregion protected methods

        #region public properties
        // ---------------------------------------------------------------
        public Filled2DType Filled2DType
        {
            get { return filled2DType; }
            set { filled2DType = value; }
        }

        // ---------------------------------------------------------------
        [AssignableProperty(typeof(ResourceHelper), "strLineProperties")]
        public LineProperties LineProps
        {
            // The owned instance is returned, so changes made through it change this object
            // directly.
            get { return lineProps; }
        }

        // ---------------------------------------------------------------
        [AssignableProperty(typeof(ResourceHelper), "strFillProperties")]
        public virtual HatchFillProperties FillProps
        {
            get { return fillProps; }
        }
        #endregion public properties

        #region private methods
        // ---------------------------------------------------------------
        private void CopyValuesTo(BaseFEPFilled2DProperties destination)
        {
            // Values are copied into the destination's existing settings objects; no reference is
            // shared.
            destination.filled2DType = filled2DType;

            lineProps.CopyValuesTo(destination.lineProps);
            fillProps.CopyValuesTo(destination.fillProps);
        }
        #endregion private methods
    }
}
