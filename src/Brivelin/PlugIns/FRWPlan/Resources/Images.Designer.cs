namespace Brivelin.PlugIns.FRWPlan.Resources
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class Images
  {
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Images()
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
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brivelin.PlugIns.FRWPlan.Resources.Images", typeof(Images).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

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

    internal static System.Drawing.Bitmap btnDown
    {
      get
      {
        object obj = ResourceManager.GetObject("btnDown", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap btnLeft
    {
      get
      {
        object obj = ResourceManager.GetObject("btnLeft", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap btnRight
    {
      get
      {
        object obj = ResourceManager.GetObject("btnRight", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap btnUp
    {
      get
      {
        object obj = ResourceManager.GetObject("btnUp", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static byte[] ColorRoom
    {
      get
      {
        object obj = ResourceManager.GetObject("ColorRoom", resourceCulture);
        return ((byte[])(obj));
      }
    }

    internal static System.Drawing.Icon frwPlan
    {
      get
      {
        object obj = ResourceManager.GetObject("frwPlan", resourceCulture);
        return ((System.Drawing.Icon)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgAccident
    {
      get
      {
        object obj = ResourceManager.GetObject("imgAccident", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgArrow
    {
      get
      {
        object obj = ResourceManager.GetObject("imgArrow", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgArrowAngled
    {
      get
      {
        object obj = ResourceManager.GetObject("imgArrowAngled", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgAssistant
    {
      get
      {
        object obj = ResourceManager.GetObject("imgAssistant", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgColorRoom
    {
      get
      {
        object obj = ResourceManager.GetObject("imgColorRoom", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgDrawingElements
    {
      get
      {
        object obj = ResourceManager.GetObject("imgDrawingElements", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgDrawingElementsUgly
    {
      get
      {
        object obj = ResourceManager.GetObject("imgDrawingElementsUgly", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgFire
    {
      get
      {
        object obj = ResourceManager.GetObject("imgFire", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgItemList
    {
      get
      {
        object obj = ResourceManager.GetObject("imgItemList", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgItemList32
    {
      get
      {
        object obj = ResourceManager.GetObject("imgItemList32", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgLegend
    {
      get
      {
        object obj = ResourceManager.GetObject("imgLegend", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgLineSegment
    {
      get
      {
        object obj = ResourceManager.GetObject("imgLineSegment", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgLocation
    {
      get
      {
        object obj = ResourceManager.GetObject("imgLocation", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgNewView
    {
      get
      {
        object obj = ResourceManager.GetObject("imgNewView", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgRoomData
    {
      get
      {
        object obj = ResourceManager.GetObject("imgRoomData", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgRoomRep
    {
      get
      {
        object obj = ResourceManager.GetObject("imgRoomRep", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgSymbolMenu
    {
      get
      {
        object obj = ResourceManager.GetObject("imgSymbolMenu", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgUncolorRoom
    {
      get
      {
        object obj = ResourceManager.GetObject("imgUncolorRoom", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap imgWallData
    {
      get
      {
        object obj = ResourceManager.GetObject("imgWallData", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static byte[] UncolorRoom
    {
      get
      {
        object obj = ResourceManager.GetObject("UncolorRoom", resourceCulture);
        return ((byte[])(obj));
      }
    }
  }
}
