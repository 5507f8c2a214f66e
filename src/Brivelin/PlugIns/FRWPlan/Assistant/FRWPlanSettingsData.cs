using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.Hatchures;
using Brivelin.CyCore.Printing;
using Brivelin.CyCore.V2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Drawing;
using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.View;

namespace Brivelin.PlugIns.FRWPlan.Assistant
{
	[Serializable, ClassVersion(1)]
	public class FRWPlanSettingsData : CyDialogData, ICyWizardPageProvider
	{
		#region Fields

		/// <summary>
		/// Passing false to the constructor selects the non-default variant of these view
		/// properties.
		/// </summary>
		FEPView2DProperties fepView2DProperties = new FEPView2DProperties(false);

		PrintDocument printDocument;

		bool ownScale;

		string legendName;

		Filled2DProperties filledArrowProperties = new Filled2DProperties(typeof(BasePoly), 0, Filled2DType.Polygon);

		Filled2DProperties filledLocationProperties = new Filled2DProperties(typeof(BasePoly), 0, Filled2DType.Polygon);

		TextProperties legendTitleTextProperties = new TextProperties(typeof(BaseFEPText), 0);

		TextProperties legendLineTextProperties = new TextProperties(typeof(BaseFEPText), 0);

		LineProperties frameLineProperties = new LineProperties();

		HatchFillProperties wallRepresentationFillProperties = new HatchFillProperties(FillStyle.FillSolid, Color.DarkGray);

		HatchFillProperties roomRepresentationFillProperties = new HatchFillProperties(FillStyle.FillSolid, Color.LightGreen);

		double newSymbolWidth = 1.0;

		CyCore.V2D.V2DObjectList selectedV2Ds = null;
		ViewMan2D refViewMan = null;

		string currentLanguage = string.Empty;

		bool adoptOriginalViewProperties = false;

		private const int CURRENT_VERSION = 1;

		/// <summary>
		/// Gets/Sets the radius of the location symbol.
		/// </summary>
		public double LocationRadius { get; set; } = 1.0;

		/// <summary>
		/// The scales offered to the user, as the denominator of 1:n.
		/// </summary>
		readonly int[] supportedScales = { 25, 50, 75, 100, 125, 150, 175, 200 };

		public List<LegendSymbol> LegendSymbols { get; set; } = new List<LegendSymbol>();

		List<Guid> taggedRooms = new List<Guid>();

		#endregion Fields

		#region Constructors

		public FRWPlanSettingsData()
		{
			// Default plan scale is 1:50, one of the values in SupportedScales.
			fepView2DProperties.Scale = 50.0;

			// Legend texts are scaled with the plan at a world height of 0.175, so their printed
			// size follows the chosen scale.
			LegendTitleTextProperties.TextData.Scaled = true;
			LegendTitleTextProperties.TextData.WorldHeight = 0.175;

			LegendLineTextProperties.TextData.Scaled = true;
			LegendLineTextProperties.TextData.WorldHeight = 0.175;

			// The print document is taken from the application at construction and is not
			// serialized, so the deserialising constructor takes it from the application too.
			printDocument = Brivelin.CyCore.Application.PrintDocument;

			filledArrowProperties.FillProps.FillStyle = FillStyle.FillSolid;
			filledArrowProperties.FillProps.FillColor = Color.ForestGreen;

			filledLocationProperties.FillProps.FillStyle = FillStyle.FillSolid;
			filledLocationProperties.FillProps.FillColor = Color.Red;
		}

		public FRWPlanSettingsData(SerializationInfo info, StreamingContext context):base(info,context)
		{
			// Field names here must match the keys written in GetObjectData; renaming either side
			// breaks reading of saved settings.
			fepView2DProperties = (FEPView2DProperties)info.GetValue("fepView2DProperties", typeof(FEPView2DProperties));
			ownScale = info.GetBoolean("ownScale");
			legendName = info.GetString("legendName");
			legendTitleTextProperties = (TextProperties)info.GetValue("legendTitleTextProperties", typeof(TextProperties));
			legendLineTextProperties = (TextProperties)info.GetValue("legendLineTextProperties", typeof(TextProperties));
			frameLineProperties = (LineProperties)info.GetValue("frameLineProperties", typeof(LineProperties));
			wallRepresentationFillProperties = (HatchFillProperties)info.GetValue("wallRepresentationFillProperties", typeof(HatchFillProperties));
			roomRepresentationFillProperties = (HatchFillProperties)info.GetValue("roomRepresentationFillProperties", typeof(HatchFillProperties));
			this.taggedRooms = (List<Guid>)info.GetValue("taggedRooms", typeof(List<Guid>));
			currentLanguage = info.GetString("currentLanguage");
			adoptOriginalViewProperties = info.GetBoolean("adoptOriginalViewProperties");

			// Arrow and location fill settings are read last, in the same order they are written.
			filledArrowProperties = (Filled2DProperties)info.GetValue("filledArrowProperties", typeof(Filled2DProperties));
			filledLocationProperties = (Filled2DProperties)info.GetValue("filledLocationProperties", typeof(Filled2DProperties));
			printDocument = Brivelin.CyCore.Application.PrintDocument;
		}

		public FRWPlanSettingsData(FRWPlanSettingsData source)
		{
			// The view properties object is taken by reference here and replaced with a copy by
			// DefaultCopyTo below, while text, fill and room lists are copied into new instances.
			fepView2DProperties = source.fepView2DProperties;
			ownScale = source.ownScale;
			legendName = source.legendName;
			legendTitleTextProperties = new TextProperties(source.legendTitleTextProperties);
			legendLineTextProperties = new TextProperties(source.legendLineTextProperties);
			// This line copies this instance's own frame line properties, not the source's;
			// DefaultCopyTo below overwrites it with a copy of the source's value.
			frameLineProperties = new LineProperties(frameLineProperties);
			wallRepresentationFillProperties = new HatchFillProperties(source.wallRepresentationFillProperties);
			roomRepresentationFillProperties = new HatchFillProperties(source.roomRepresentationFillProperties);
			// A new list is made so that tagging rooms in the clone does not change the source's
			// list.
			this.taggedRooms = new List<Guid>(source.taggedRooms);
			currentLanguage = source.currentLanguage;
			adoptOriginalViewProperties = source.adoptOriginalViewProperties;
			// DefaultCopyTo repeats the assignments above and also carries over the print
			// document.
			source.DefaultCopyTo(this);
		}

		#endregion Constructors

		#region Serialization

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("fepView2DProperties", fepView2DProperties);
			info.AddValue("ownScale", ownScale);
			info.AddValue("legendName", legendName);
			info.AddValue("legendTitleTextProperties", legendTitleTextProperties);
			info.AddValue("legendLineTextProperties", legendLineTextProperties);
			info.AddValue("frameLineProperties", frameLineProperties);
			info.AddValue("wallRepresentationFillProperties", wallRepresentationFillProperties);
			info.AddValue("roomRepresentationFillProperties", roomRepresentationFillProperties);
			info.AddValue("taggedRooms", taggedRooms);
			info.AddValue("currentLanguage", currentLanguage);
			info.AddValue("adoptOriginalViewProperties", adoptOriginalViewProperties);

			info.AddValue("filledArrowProperties", filledArrowProperties);
			info.AddValue("filledLocationProperties", filledLocationProperties);
		}

		#endregion Serialization

		#region IDialogData interface

		/// <summary>
		/// Copies the objects data to the specified destination.
		/// </summary>
		/// <param name="destination">The destination where to copy to.</param>
		public override void CopyValuesTo(CyDialogData destination)
		{
			FRWPlanSettingsData planSettingsData
				= destination as FRWPlanSettingsData;

			// Any destination that is not an FRWPlanSettingsData is silently left unchanged.
			if (planSettingsData == null)
				return;

			DefaultCopyTo(planSettingsData);
		}

		/// <summary>
		/// Creates a clone of this object.
		/// </summary>
		/// <returns>A clone of this object.</returns>
		public override object Clone()
		{
			return new FRWPlanSettingsData(this);
		}

		#endregion IDialog interface

		#region ICyWizardPageProvider interface

		/// <summary>
		/// Adds the layout-import page bound to this instance, so edits on that page change these
		/// settings directly; returns false only when no arguments are given.
		/// </summary>
		public bool AddWizardPages(CyWizardPageArgs args)
		{
			if (args == null)
				return false;

			LayoutImportPage layoutImportPage = new LayoutImportPage();
			layoutImportPage.SetDataReference(this);
			args.WizardDialog.AddWizardPage(layoutImportPage);

			return true;
		}

		#endregion ICyWizardPageProvider interface

		#region Properties

		/// <summary>
		/// Gets/Sets the print document.
		/// </summary>
		public PrintDocument PrintDocument
		{
			get { return printDocument; }
			set { printDocument = value; }
		}

		/// <summary>
		/// Gets/Sets the selected two-dimensional objects.
		/// </summary>
		public V2DObjectList SelectedV2DObjects
		{
			get { return selectedV2Ds; }
			set { selectedV2Ds = value; }
		}

		/// <summary>
		/// Gets/Sets the reference view.
		/// </summary>
		public ViewMan2D RefViewMan
		{
			get { return refViewMan; }
			set { refViewMan = value; }
		}

		/// <summary>
		/// Gets/Sets the view two-dimensional view properties.
		/// </summary>
		public FEPView2DProperties FEPView2DProperties
		{
			get { return fepView2DProperties; }
			set { fepView2DProperties = value; }
		}

		/// <summary>
		/// Gets/Sets the ownScale.
		/// </summary>
		public bool OwnScale
		{
			get { return ownScale; }
			set { ownScale = value; }
		}

		/// <summary>
		/// Gets/Sets the legend name.
		/// </summary>
		public string LegendName
		{
			get { return legendName; }
			set { legendName = value; }
		}

		/// <summary>
		/// Gets/Sets the legend title text properties.
		/// </summary>
		public TextProperties LegendTitleTextProperties
		{
			get { return legendTitleTextProperties; }
			set { legendTitleTextProperties = value; }
		}

		/// <summary>
		/// Gets/Sets the legend line text properties.
		/// </summary>
		public TextProperties LegendLineTextProperties
		{
			get { return legendLineTextProperties; }
			set { legendLineTextProperties = value; }
		}

		/// <summary>
		/// Gets/Sets the frame line properties.
		/// </summary>
		public LineProperties FrameLineProperties
		{
			get { return frameLineProperties; }
			set { frameLineProperties = value; }
		}

		/// <summary>
		/// Gets/Sets the wall representation fill properties.
		/// </summary>
		public HatchFillProperties WallRepresentationFillProperties
		{
			get { return wallRepresentationFillProperties; }
			set { wallRepresentationFillProperties = value; }
		}

		/// <summary>
		/// Gets/Sets the new symbol width.
		/// This value is used in the creation of new symbol objects.
		/// </summary>
		public double NewSymbolWidth
		{
			get { return newSymbolWidth; }
			set { newSymbolWidth = value; }
		}

		/// <summary>
		/// Gets/Sets the flag that indicates wether to use the previosly selected view's print properties.
		/// </summary>
		public bool AdoptOriginalViewProperties
		{
			get { return adoptOriginalViewProperties; }
			set { adoptOriginalViewProperties = value; }
		}

		/// <summary>
		/// Gets/Sets the current language as a culture name:
		/// de-DE = German
		/// en-GB = English
		/// </summary>
		public string CurrentLanguage
		{
			get { return currentLanguage; }
			set { currentLanguage = value; }
		}

		/// <summary>
		/// Gets the supported scales.
		/// </summary>
		public int[] SupportedScales
		{
			get { return supportedScales; }
		}

		/// <summary>
		/// Gets/Sets the collection of rooms for which
		/// the tags have to be made visible.
		/// </summary>
		public List<Guid> TaggedRooms
		{
			get { return taggedRooms; }
			set { taggedRooms = value; }
		}

		/// <summary>
		/// Gets/Sets the fill properties for room represenatation's.
		/// </summary>
		public HatchFillProperties RoomRepresentationFillProperties
		{
			get { return roomRepresentationFillProperties; }
			set { roomRepresentationFillProperties = value; }
		}

		#endregion Properties

		#region Deserialization

		/// <summary>
		/// After loading, the values are pushed into the settings object of FRWPlan so that later
		/// wizard runs start from the saved state.
		/// </summary>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
			FRWPlan.FRWPlanSettingsData.CopyValuesFrom(this);
		}

		#endregion Deserialization

		#region Private Methods

		/// <summary>
		/// Symbol width, location radius, legend symbols, selection and reference view are not
		/// copied here, so clones keep their own defaults for those.
		/// </summary>
		private void DefaultCopyTo(FRWPlanSettingsData destination)
		{
			destination.fepView2DProperties = (FEPView2DProperties)fepView2DProperties.Clone();
			destination.ownScale = ownScale;
			destination.legendName = legendName;
			destination.legendTitleTextProperties = new TextProperties(legendTitleTextProperties);
			destination.legendLineTextProperties = new TextProperties(legendLineTextProperties);
			destination.frameLineProperties = new LineProperties(frameLineProperties);
			destination.wallRepresentationFillProperties = new HatchFillProperties(wallRepresentationFillProperties);
			destination.roomRepresentationFillProperties = new HatchFillProperties(roomRepresentationFillProperties);
			// Copies the room identifiers so each instance owns its list.
			destination.taggedRooms = new List<Guid>(taggedRooms);
			destination.currentLanguage = currentLanguage;
			destination.adoptOriginalViewProperties = adoptOriginalViewProperties;
			destination.filledArrowProperties = new Filled2DProperties(filledArrowProperties);
			destination.filledLocationProperties = new Filled2DProperties(filledLocationProperties);
			destination.printDocument = printDocument;
		}

		#endregion Private Methods

	}
}
