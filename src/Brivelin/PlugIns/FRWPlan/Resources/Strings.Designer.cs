namespace Brivelin.PlugIns.FRWPlan.Resources
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class Strings
  {
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Strings()
    {
    }
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brivelin.PlugIns.FRWPlan.Resources.Strings", typeof(Strings).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    internal static string strArrowCurvy {
      get {
        return ResourceManager.GetString("strArrowCurvy", resourceCulture);
      }
    }

    internal static string strArrowGenitive {
      get {
        return ResourceManager.GetString("strArrowGenitive", resourceCulture);
      }
    }

    internal static string strArrowPlural {
      get {
        return ResourceManager.GetString("strArrowPlural", resourceCulture);
      }
    }

    internal static string strArrowSingular {
      get {
        return ResourceManager.GetString("strArrowSingular", resourceCulture);
      }
    }

    internal static string strArrowStraight {
      get {
        return ResourceManager.GetString("strArrowStraight", resourceCulture);
      }
    }

    internal static string strAssistant {
      get {
        return ResourceManager.GetString("strAssistant", resourceCulture);
      }
    }

    internal static string strBehaviourAccident {
      get {
        return ResourceManager.GetString("strBehaviourAccident", resourceCulture);
      }
    }

    internal static string strBehaviourFire {
      get {
        return ResourceManager.GetString("strBehaviourFire", resourceCulture);
      }
    }

    internal static string strChangeArrow {
      get {
        return ResourceManager.GetString("strChangeArrow", resourceCulture);
      }
    }

    internal static string strCloseView {
      get {
        return ResourceManager.GetString("strCloseView", resourceCulture);
      }
    }

    internal static string strColorRooms {
      get {
        return ResourceManager.GetString("strColorRooms", resourceCulture);
      }
    }

    internal static string strColorSelection {
      get {
        return ResourceManager.GetString("strColorSelection", resourceCulture);
      }
    }

    internal static string strDiameter {
      get {
        return ResourceManager.GetString("strDiameter", resourceCulture);
      }
    }

    internal static string strDrawingElements {
      get {
        return ResourceManager.GetString("strDrawingElements", resourceCulture);
      }
    }

    internal static string strEnglish {
      get {
        return ResourceManager.GetString("strEnglish", resourceCulture);
      }
    }

    internal static string strFireEscapePlan {
      get {
        return ResourceManager.GetString("strFireEscapePlan", resourceCulture);
      }
    }

    internal static string strFrame {
      get {
        return ResourceManager.GetString("strFrame", resourceCulture);
      }
    }

    internal static string strGerman {
      get {
        return ResourceManager.GetString("strGerman", resourceCulture);
      }
    }

    internal static string strLabelingFields {
      get {
        return ResourceManager.GetString("strLabelingFields", resourceCulture);
      }
    }

    internal static string strLegend {
      get {
        return ResourceManager.GetString("strLegend", resourceCulture);
      }
    }

    internal static string strLegends {
      get {
        return ResourceManager.GetString("strLegends", resourceCulture);
      }
    }

    internal static string strLocationGenitive {
      get {
        return ResourceManager.GetString("strLocationGenitive", resourceCulture);
      }
    }

    internal static string strLocationPlural {
      get {
        return ResourceManager.GetString("strLocationPlural", resourceCulture);
      }
    }

    internal static string strLocationSingular {
      get {
        return ResourceManager.GetString("strLocationSingular", resourceCulture);
      }
    }

    internal static string strMarkings {
      get {
        return ResourceManager.GetString("strMarkings", resourceCulture);
      }
    }

    internal static string strNoObjectsAvailableForAssistant {
      get {
        return ResourceManager.GetString("strNoObjectsAvailableForAssistant", resourceCulture);
      }
    }

    internal static string strNoPaperSizeForScaleAvailable {
      get {
        return ResourceManager.GetString("strNoPaperSizeForScaleAvailable", resourceCulture);
      }
    }

    internal static string strPlacePosition {
      get {
        return ResourceManager.GetString("strPlacePosition", resourceCulture);
      }
    }

    internal static string strPlanOverview {
      get {
        return ResourceManager.GetString("strPlanOverview", resourceCulture);
      }
    }

    internal static string strPlanView {
      get {
        return ResourceManager.GetString("strPlanView", resourceCulture);
      }
    }

    internal static string strPlugInAuthor {
      get {
        return ResourceManager.GetString("strPlugInAuthor", resourceCulture);
      }
    }

    internal static string strPlugInDescription {
      get {
        return ResourceManager.GetString("strPlugInDescription", resourceCulture);
      }
    }

    internal static string strPlugInName {
      get {
        return ResourceManager.GetString("strPlugInName", resourceCulture);
      }
    }

    internal static string strRoomRepresentation {
      get {
        return ResourceManager.GetString("strRoomRepresentation", resourceCulture);
      }
    }

    internal static string strSelectRoom {
      get {
        return ResourceManager.GetString("strSelectRoom", resourceCulture);
      }
    }

    internal static string strSymbolLegend {
      get {
        return ResourceManager.GetString("strSymbolLegend", resourceCulture);
      }
    }

    internal static string strSymbols {
      get {
        return ResourceManager.GetString("strSymbols", resourceCulture);
      }
    }

    internal static string strTemplateFile {
      get {
        return ResourceManager.GetString("strTemplateFile", resourceCulture);
      }
    }

    internal static string strTexts {
      get {
        return ResourceManager.GetString("strTexts", resourceCulture);
      }
    }

    internal static string strUncolorRoom {
      get {
        return ResourceManager.GetString("strUncolorRoom", resourceCulture);
      }
    }

    internal static string strUnselectRoom {
      get {
        return ResourceManager.GetString("strUnselectRoom", resourceCulture);
      }
    }

    internal static string strWallRepresentation {
      get {
        return ResourceManager.GetString("strWallRepresentation", resourceCulture);
      }
    }

    internal static string strWidth {
      get {
        return ResourceManager.GetString("strWidth", resourceCulture);
      }
    }
  }
}
