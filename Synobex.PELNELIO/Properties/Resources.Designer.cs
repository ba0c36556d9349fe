namespace Synobex.PELNELIO.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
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
                if ((Synobex.PELNELIO.Properties.Resources.resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Synobex.PELNELIO.Properties.Resources", typeof(Synobex.PELNELIO.Properties.Resources).Assembly);
                    Synobex.PELNELIO.Properties.Resources.resourceMan = temp;
                }
                return Synobex.PELNELIO.Properties.Resources.resourceMan;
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
                return Synobex.PELNELIO.Properties.Resources.resourceCulture;
            }
            set
            {
                Synobex.PELNELIO.Properties.Resources.resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap _640Face
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("_640Face", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap WELNONEX_Logo_533x144
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("WELNONEX Logo 533x144", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap WELNONEX_Logo_533x1441
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("WELNONEX-Logo-533x1441", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap WELNONEXLogo
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("WELNONEXLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ArrowLeft
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("ArrowLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ArrowRight
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("ArrowRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Blue_Pencil_Big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Blue_Pencil_Big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Blue_Pencil_Small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Blue_Pencil_Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Cancel_big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Cancel_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Cancel_small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Cancel_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Cross_big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Cross_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Cross_small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Cross_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DisplayOneColumn16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("DisplayOneColumn16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DisplaySinglePage16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("DisplaySinglePage16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DisplayTwoColumn16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("DisplayTwoColumn16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap exclamation
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("exclamation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fileexit16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("fileexit16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fileopen16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("fileopen16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap filesave16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("filesave16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Fit_big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Fit_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Fit_small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Fit_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Hammer_Big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Hammer_Big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Hammer_Small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Hammer_Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap icon_edit
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("icon_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap icon_printer
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("icon_printer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SynobexLogo
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("SynobexLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap loading_spinner
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("loading_spinner", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Pencil_big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Pencil_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Pencil_small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Pencil_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Refresh_big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Refresh_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Refresh_small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Refresh_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Reset_big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Reset_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Reset_small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Reset_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Save_big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Save_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Save_small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Save_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Star_big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Star_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Star_small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Star_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Yellow_Pencil_Big
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Yellow_Pencil_Big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Yellow_Pencil_Small
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("Yellow_Pencil_Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ZoomActualSize16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("ZoomActualSize16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ZoomDynamic16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("ZoomDynamic16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ZoomFitHeight16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("ZoomFitHeight16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ZoomFitVisible16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("ZoomFitVisible16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ZoomFitWidth16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("ZoomFitWidth16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ZOOMIN16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("ZOOMIN16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ZoomMarquee16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("ZoomMarquee16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ZoomOut16
        {
            get
            {
                object obj = Synobex.PELNELIO.Properties.Resources.ResourceManager.GetObject("ZoomOut16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
