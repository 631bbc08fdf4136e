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
    internal class ResourcesEN {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourcesEN() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CYVATRA.Properties.ResourcesEN", typeof(ResourcesEN).Assembly);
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
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string FAMILY_5_name {
            get {
                return ResourceManager.GetString("FAMILY_5_name", resourceCulture);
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
        internal static string SHRC_name {
            get {
                return ResourceManager.GetString("SHRC_name", resourceCulture);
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
        internal static string VC4_name {
            get {
                return ResourceManager.GetString("VC4_name", resourceCulture);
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
    }
}
