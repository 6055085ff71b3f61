namespace SecondaryUse.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]

    internal class Resources {

        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]

        internal Resources() {

        }

        /// <summary>

        ///   Returns the cached ResourceManager instance used by this class.

        /// </summary>

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]

        internal static global::System.Resources.ResourceManager ResourceManager {

            get {

                if (object.ReferenceEquals(resourceMan, null)) {

                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SecondaryUse.Properties.Resources", typeof(Resources).Assembly);

                    resourceMan = temp;

                }

                return resourceMan;

            }

        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]

        internal static global::System.Globalization.CultureInfo Culture {

            get {

                return resourceCulture;

            }

            set {

                resourceCulture = value;

            }
        }

        internal static System.Drawing.Bitmap Add {

            get {

                object obj = ResourceManager.GetObject("Add", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Back {

            get {

                object obj = ResourceManager.GetObject("Back", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Comment {

            get {

                object obj = ResourceManager.GetObject("Comment", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap csv {

            get {

                object obj = ResourceManager.GetObject("csv", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Delete {

            get {

                object obj = ResourceManager.GetObject("Delete", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Exit {

            get {

                object obj = ResourceManager.GetObject("Exit", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Info {

            get {

                object obj = ResourceManager.GetObject("Info", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Loading {

            get {

                object obj = ResourceManager.GetObject("Loading", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Modify {

            get {

                object obj = ResourceManager.GetObject("Modify", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Next {

            get {

                object obj = ResourceManager.GetObject("Next", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Picture {

            get {

                object obj = ResourceManager.GetObject("Picture", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Print {

            get {

                object obj = ResourceManager.GetObject("Print", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Profile {

            get {

                object obj = ResourceManager.GetObject("Profile", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap Search {

            get {

                object obj = ResourceManager.GetObject("Search", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }

        internal static System.Drawing.Bitmap syskobo {

            get {

                object obj = ResourceManager.GetObject("syskobo", resourceCulture);

                return ((System.Drawing.Bitmap)(obj));

            }

        }
    }
}
