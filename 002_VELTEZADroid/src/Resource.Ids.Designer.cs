#pragma warning disable 1591

namespace VELTEZA.Droid {
    /// <summary>
    ///  Fake class that represents the generated R class.
    /// </summary>
    public partial class Resource {
        
        public partial class Drawable {
            
            // aapt resource value: 0x7f020000
            public const int input_login_pink = 2130837504;
            
            static Drawable() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }
        
        public partial class Id {
            
            // aapt resource value: 0x7f030000
            public const int gif_image_view = 2130903040;
            
            static Id() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        public partial class Layout {
            
            // aapt resource value: 0x7f040000
            public const int splash_screen = 2130968576;
            
            static Layout() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public partial class Mipmap {
            
            // aapt resource value: 0x7f050000
            public const int icon = 2131034112;
            
            static Mipmap() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }
        
        public partial class Style {
            
            // aapt resource value: 0x7f060000
            public const int MyTheme = 2131099648;
            
            static Style() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        
        public partial class Xml {
            
            // aapt resource value: 0x7f070000
            public const int file_path = 2131165184;
            
            static Xml() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
    }
}
#pragma warning restore 1591
