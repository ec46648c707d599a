namespace Renraro.Properties {
  /// <summary>
  /// This is a Resources.Designer.cs- class, so you don't need to implement your own in your specific project.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class Resources {

    /// <summary>
    /// Built on first use and reused for every lookup after that.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources() {
    }

    /// <summary>
    ///  Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
      get {
        // There is no lock here. Threads that arrive together on first use may each build a
        // manager, and the last assignment is kept. All of them read the same resources.
        if (object.ReferenceEquals(resourceMan, null)) {
          // The base name must match the embedded resource's namespace and file name, or every
          // lookup fails at runtime.
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Renraro.Properties.Resources", typeof(Resources).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    /// <summary>
    ///  Overrides the current thread's CurrentUICulture property for all
    ///  resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture {
      get {
        // Null means lookups use the current thread's CurrentUICulture.
        return resourceCulture;
      }
      set {
        resourceCulture = value;
      }
    }
    
    /// <summary>
    ///  Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap Info {
      get {
        object obj = ResourceManager.GetObject("Info", resourceCulture);
        // A missing resource gives null. A resource that is not a Bitmap makes the cast throw
        // InvalidCastException.
        return ((System.Drawing.Bitmap)(obj));
      }
    }
    
    /// <summary>
    ///  Looks up a localized string similar to .des	model/vnd.devs.manifest+xml
    ///.reinst	model/vnd.devs.instance+xml
    ///  .. This xml fi [rest of string was truncated]&quot;;.
    /// </summary>
    internal static string MimeTypes {
      get {
        // Returns null when no string with this name exists for the culture or its fallbacks.
        return ResourceManager.GetString("MimeTypes", resourceCulture);
      }
    }
    
    /// <summary>
    ///  Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap ShadowDown {
      get {
        object obj = ResourceManager.GetObject("ShadowDown", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }
    
    /// <summary>
    ///  Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap ShadowDownLeft {
      get {
        object obj = ResourceManager.GetObject("ShadowDownLeft", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }
    
    /// <summary>
    ///  Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap ShadowDownRight {
      get {
        object obj = ResourceManager.GetObject("ShadowDownRight", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }
    
    /// <summary>
    ///  Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap ShadowRight {
      get {
        object obj = ResourceManager.GetObject("ShadowRight", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    /// <summary>
    ///  Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap ShadowTopRight {
      get {
        object obj = ResourceManager.GetObject("ShadowTopRight", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }
  }
}
