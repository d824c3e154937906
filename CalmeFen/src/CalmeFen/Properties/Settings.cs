/*
 * Exposes two application-scoped web service URL settings through one shared Settings instance,
 * each read by key from the ApplicationSettingsBase store.
 */
namespace CalmeFen.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Wrapped by Synchronized so that the single shared instance can be read from several
        /// threads; it is created once, when the class is first used.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public Settings() {
        }
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Application-scoped, so there is no setter and the value is read-only at run time; if the
        /// config file holds no value for this key, the default in the attribute is returned.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://updates.example:1942/WebServiceCustomerUpdates/Service1.asmx")]
        public string CalmeFen_com_ixnovex_Service1 {
            get {
                // The indexer key must match the property name, since ApplicationSettingsBase
                // looks settings up by property name.
                return ((string)(this["CalmeFen_com_ixnovex_Service1"]));
            }
        }
        
        /// <summary>
        /// Follows the same rules as the setting above: read-only, and falls back to the attribute
        /// default.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/QuareViaLander/WebServiceLander.asmx")]
        public string CalmeFen_WebServiceLander_WebServiceLander {
            get {
                return ((string)(this["CalmeFen_WebServiceLander_WebServiceLander"]));
            }
        }
    }
}
