/*
 * Holds the settings of the FRW report export: the item list search options and a print-document
 * flag, on top of the shared ReportData settings. Instances are created fresh, copied, cloned or
 * deserialized. AddDialogPages adds an FRWReportDataPage bound to this object to the options
 * dialog. ReadDefaults and WriteDefaults move the search options to and from a configuration
 * category under the same "SearchOptions" key that serialization uses.
 */
using System;
using System.Runtime.Serialization;

using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyCore.Views;
using Cad.CyGUI.Base;
using Cad.CyGUI.Forms;

using Cad.CyUtil;
using Cad.CyUtil.Configuration;

using Cad.PlugIns.FRWPlan.View;

using IRes = Cad.PlugIns.FRWPlan.Resources.Images;
using Res = Cad.PlugIns.FRWPlan.Resources.Strings;

namespace Cad.PlugIns.FRWPlan.Export {
    [Serializable]
    public class FRWReportData : ReportData
    {
        /// <summary>
        /// The chosen search options, set by the dialog page, by the defaults, by a copy or by
        /// deserialization.
        /// </summary>
        private ItemListSearchOptions pSearchOptions;

		/// <summary>
		/// Loads the report template named in the string resources; the search options keep their
		/// field default until the defaults or the dialog set them.
		/// </summary>
		public FRWReportData()
                : base()
        {
            this.InitializeTemplateFile(Res.strTemplateFile);
        }

        /// <summary>
        /// Copies the base settings, then both fields of this class; a null source raises
        /// BaseArgumentNullException.
        /// </summary>
        public FRWReportData(FRWReportData source)
                : base((ReportData)source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source", "Trying to initialize a 'ItemListReportData' object using a null reference.");
            }
            this.pSearchOptions = source.pSearchOptions;
            this.PrintDoc = source.PrintDoc;
        }

        /// <summary>
        /// Only the search options are read back at this level; PrintDoc is not read, so it is
        /// false after deserialization.
        /// </summary>
        protected FRWReportData(SerializationInfo info, StreamingContext context)
                : base(info, context)
        {
            this.pSearchOptions = (ItemListSearchOptions)info.GetValue("SearchOptions", typeof(ItemListSearchOptions));
        }

        public ItemListSearchOptions SearchOptions
        {
            get { return this.pSearchOptions; }
            set { this.pSearchOptions = value; }
        }
        public Boolean PrintDoc { get; set; }
        /// <summary>
        /// Copies into an existing instance instead of creating one. A null destination throws, and
        /// the same instance returns at once. A destination of any other type throws before the
        /// base copy runs, so nothing is half copied.
        /// </summary>
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            else if (destination == this)
            {
                return;
            }
            FRWReportData iListData = destination as FRWReportData;
            if (!(destination is FRWReportData))
            {
                throw new BaseArgumentException("Parameter 'destination' is not of type 'ItemListReportData'.");
            }
            base.CopyValuesTo(destination);
            iListData.pSearchOptions = this.pSearchOptions;
            iListData.PrintDoc = this.PrintDoc;
        }
		/// <summary>
		/// Adds one page bound to this object through SetDataReference, either under the given
		/// parent node or at the top level of the page container. If args is null, nothing is added
		/// and the method returns false.
		/// </summary>
		public override Boolean AddDialogPages(CyDialogPageArgs args)
        {
            if (args == null)
            {
                return false;
            }
            FRWReportDataPage page = new FRWReportDataPage();
            page.ListImage = IRes.imgItemList32;
            page.TreeImage = IRes.imgItemList;
            page.SetDataReference(this);
            if (args.ParentPageNode != null)
            {
                args.ParentPageNode.PageNodes.Add(page);
            }
            else
            {
                args.PageContainer.PageNodes.Add(page);
            }
            return true;
        }
		/// <summary>
		/// Reads the search options first, passing ItemListSearchOptions.All as the default, then
		/// lets the base read its own values. If ConfigCategory is null, it returns false and
		/// neither level is changed.
		/// </summary>
		public override Boolean ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory defaults = eventArgs.ConfigCategory;
            if (defaults == null)
            {
                return false;
            }
            this.pSearchOptions = defaults.GetValue<ItemListSearchOptions>("SearchOptions", ItemListSearchOptions.All);
            return base.ReadDefaults(eventArgs);
        }
        /// <summary>
        /// Mirrors ReadDefaults: stores the search options under the same key, then lets the base
        /// write its own values.
        /// </summary>
        public override Boolean WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory defaults = eventArgs.ConfigCategory;
            if (defaults == null)
            {
                return false;
            }
            defaults.SetValue("SearchOptions", this.pSearchOptions);
            return base.WriteDefaults(eventArgs);
        }
		/// <summary>
		/// Goes through the copy constructor, so the base settings and both fields of this class
		/// carry over to the clone.
		/// </summary>
		public override Object Clone()
        {
            return new FRWReportData(this);
        }
		/// <summary>
		/// Writes the key that the serialization constructor reads back, so the two key strings
		/// must stay the same.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("SearchOptions", this.pSearchOptions);
        }
    }
}
