namespace CYVATRA.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesUA {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourcesUA() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CYVATRA.Properties.ResourcesUA", typeof(ResourcesUA).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсам с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string ADC_name {
            get {
                return ResourceManager.GetString("ADC_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap BCI {
            get {
                object obj = ResourceManager.GetObject("BCI", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string BCI_name {
            get {
                return ResourceManager.GetString("BCI_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Close {
            get {
                object obj = ResourceManager.GetObject("Close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DC {
            get {
                object obj = ResourceManager.GetObject("DC", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string DC_name1 {
            get {
                return ResourceManager.GetString("DC_name1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string DC_name2 {
            get {
                return ResourceManager.GetString("DC_name2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DigitalCaliper {
            get {
                object obj = ResourceManager.GetObject("DigitalCaliper", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string DigitalCaliper_name {
            get {
                return ResourceManager.GetString("DigitalCaliper_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string ExceprionOpenPort2 {
            get {
                return ResourceManager.GetString("ExceprionOpenPort2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string ExceptionOpenPort {
            get {
                return ResourceManager.GetString("ExceptionOpenPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap FAMILY_5 {
            get {
                object obj = ResourceManager.GetObject("FAMILY_5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string FAMILY_5_name {
            get {
                return ResourceManager.GetString("FAMILY_5_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap GMC {
            get {
                object obj = ResourceManager.GetObject("GMC", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string GMC_name1 {
            get {
                return ResourceManager.GetString("GMC_name1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string GMC_name2 {
            get {
                return ResourceManager.GetString("GMC_name2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string InfoText {
            get {
                return ResourceManager.GetString("InfoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string MetricsHeader {
            get {
                return ResourceManager.GetString("MetricsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap MIGC4 {
            get {
                object obj = ResourceManager.GetObject("MIGC4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap MIGC5 {
            get {
                object obj = ResourceManager.GetObject("MIGC5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string MIGC5_name {
            get {
                return ResourceManager.GetString("MIGC5_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap MKC {
            get {
                object obj = ResourceManager.GetObject("MKC", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string MKC_name {
            get {
                return ResourceManager.GetString("MKC_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap NEN {
            get {
                object obj = ResourceManager.GetObject("NEN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string NEN_name {
            get {
                return ResourceManager.GetString("NEN_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string NumberHeader {
            get {
                return ResourceManager.GetString("NumberHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SHRC {
            get {
                object obj = ResourceManager.GetObject("SHRC", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string SHRC_name {
            get {
                return ResourceManager.GetString("SHRC_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Start {
            get {
                object obj = ResourceManager.GetObject("Start", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Stop {
            get {
                object obj = ResourceManager.GetObject("Stop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string TimeHeader {
            get {
                return ResourceManager.GetString("TimeHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string ValueHeader {
            get {
                return ResourceManager.GetString("ValueHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string VC_name {
            get {
                return ResourceManager.GetString("VC_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string VC1_name {
            get {
                return ResourceManager.GetString("VC1_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string VC2_name {
            get {
                return ResourceManager.GetString("VC2_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string VC3_name {
            get {
                return ResourceManager.GetString("VC3_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string VC4_name {
            get {
                return ResourceManager.GetString("VC4_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string VC5_name {
            get {
                return ResourceManager.GetString("VC5_name", resourceCulture);
            }
        }
    }
}
