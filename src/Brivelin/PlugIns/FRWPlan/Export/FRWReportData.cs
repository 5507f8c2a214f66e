/*
 * Holds the settings of the item list report: a search option and a one-shot print flag, on top of
 * the inherited report data. The parameterless constructor loads the template named in the string
 * resources. The copy constructor, CopyValuesTo and Clone carry both values, but serialization and
 * the stored defaults carry only the search option. AddDialogPages adds a settings page bound to
 * this object to the dialog tree, and that page reads and writes SearchOptions.
 */
using System;
using System.Runtime.Serialization;

using Brivelin.CyCore.Export;
using Brivelin.CyGUI.Base;
using Brivelin.CyUtil;
using Brivelin.CyUtil.Configuration;
using Brivelin.PlugIns.FRWPlan.Resources;

namespace Brivelin.PlugIns.FRWPlan.Export
{
  [Serializable]
  public class FRWReportData : ReportData
  {
    private ItemListSearchOptions searchOptions;

    public FRWReportData() => base.InitializeTemplateFile(Strings.strTemplateFile);

    public FRWReportData(FRWReportData source) : base(source)
    {
      if (source == null)
        throw new BaseArgumentNullException(nameof(source), "Trying to initialize a 'ItemListReportData' object using a null reference.");

      searchOptions = source.searchOptions;
      // PrintDoc is not serialized, so a deserialized instance starts with it false; only copying
      // keeps it.
      PrintDoc = source.PrintDoc;
    }

    protected FRWReportData(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      searchOptions = (ItemListSearchOptions)info.GetValue("SearchOptions", typeof(ItemListSearchOptions));
    }

    public ItemListSearchOptions SearchOptions
    {
      get { return searchOptions; }
      set { searchOptions = value; }
    }

    public bool PrintDoc { get; set; }

    public override void CopyValuesTo(CyDialogData destination)
    {
      if ((Object)destination == null)
        throw new BaseArgumentNullException(nameof(destination));

      // Copying onto itself does nothing and returns before the type check.
      if ((Object)destination == this)
        return;

      // Any destination not of this exact hierarchy throws, so values are never copied into a
      // different report type.
      if (!(destination is FRWReportData tmpDest))
        throw new BaseArgumentException("Parameter 'destination' is not of type 'ItemListReportData'.");

      base.CopyValuesTo(tmpDest);
      tmpDest.searchOptions = searchOptions;
      tmpDest.PrintDoc = PrintDoc;
    }

    public override Boolean AddDialogPages(CyDialogPageArgs args)
    {
      if (args == null)
        return false;

      var pageItemListNode = new FRWReportDataPage();
      pageItemListNode.ListImage = Images.imgItemList32;
      pageItemListNode.TreeImage = Images.imgItemList;
      pageItemListNode.SetDataReference(this);

      // With no parent node, the page goes in at the top level of the container.
      if (args.ParentPageNode != null)
      {
        args.ParentPageNode.PageNodes.Add(pageItemListNode);
      }
      else
      {
        args.PageContainer.PageNodes.Add(pageItemListNode);
      }

      return true;
    }

    public override bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
    {
      CyConfigCategory configCategory = eventArgs.ConfigCategory;
      // A null category returns false before the base call, so the base defaults are not read
      // either.
      if (configCategory == null)
        return false;

      // A missing entry falls back to ItemListSearchOptions.All.
      searchOptions = configCategory.GetValue<ItemListSearchOptions>("SearchOptions", ItemListSearchOptions.All);
      return base.ReadDefaults(eventArgs);
    }

    public override Boolean WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
    {
      CyConfigCategory configCategory = eventArgs.ConfigCategory;
      if (configCategory == null)
        return false;

      configCategory.SetValue("SearchOptions", searchOptions);
      return base.WriteDefaults(eventArgs);
    }

    public override Object Clone() => new FRWReportData(this);

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("SearchOptions", searchOptions);
    }
  }
}
