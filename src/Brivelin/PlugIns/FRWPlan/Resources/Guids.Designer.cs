namespace Brivelin.PlugIns.FRWPlan.Resources
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class Guids
  {
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Guids()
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
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brivelin.PlugIns.FRWPlan.Resources.Guids", typeof(Guids).Assembly);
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

    internal static string Assistant {
      get {
        return ResourceManager.GetString("Assistant", resourceCulture);
      }
    }

    internal static string AssistantTool {
      get {
        return ResourceManager.GetString("AssistantTool", resourceCulture);
      }
    }

    internal static string ColorRoomData {
      get {
        return ResourceManager.GetString("ColorRoomData", resourceCulture);
      }
    }

    internal static string CurvyArrow {
      get {
        return ResourceManager.GetString("CurvyArrow", resourceCulture);
      }
    }

    internal static string DrawingElements {
      get {
        return ResourceManager.GetString("DrawingElements", resourceCulture);
      }
    }

    internal static string FRWPlan {
      get {
        return ResourceManager.GetString("FRWPlan", resourceCulture);
      }
    }

    internal static string Labeling {
      get {
        return ResourceManager.GetString("Labeling", resourceCulture);
      }
    }

    internal static string Location {
      get {
        return ResourceManager.GetString("Location", resourceCulture);
      }
    }

    internal static string NewPlanView {
      get {
        return ResourceManager.GetString("NewPlanView", resourceCulture);
      }
    }

    internal static string OpenAssistant {
      get {
        return ResourceManager.GetString("OpenAssistant", resourceCulture);
      }
    }

    internal static string OpenDocumentSettings {
      get {
        return ResourceManager.GetString("OpenDocumentSettings", resourceCulture);
      }
    }

    internal static string OpenLabelingAccident {
      get {
        return ResourceManager.GetString("OpenLabelingAccident", resourceCulture);
      }
    }

    internal static string OpenLabelingFire {
      get {
        return ResourceManager.GetString("OpenLabelingFire", resourceCulture);
      }
    }

    internal static string OpenLegend {
      get {
        return ResourceManager.GetString("OpenLegend", resourceCulture);
      }
    }

    internal static string OpenProjectSettings {
      get {
        return ResourceManager.GetString("OpenProjectSettings", resourceCulture);
      }
    }

    internal static string OpenRoomData {
      get {
        return ResourceManager.GetString("OpenRoomData", resourceCulture);
      }
    }

    internal static string Overview {
      get {
        return ResourceManager.GetString("Overview", resourceCulture);
      }
    }

    internal static string RoomRepresentation {
      get {
        return ResourceManager.GetString("RoomRepresentation", resourceCulture);
      }
    }

    internal static string StraightArrow {
      get {
        return ResourceManager.GetString("StraightArrow", resourceCulture);
      }
    }

    internal static string UncolorRoomData {
      get {
        return ResourceManager.GetString("UncolorRoomData", resourceCulture);
      }
    }

    internal static string WallRepresentation {
      get {
        return ResourceManager.GetString("WallRepresentation", resourceCulture);
      }
    }
  }
}
