/*
 * Generated application-settings class that exposes a single read-only string setting, GrabaLog,
 * through a shared default instance.
 */
using System.Configuration;
using System.IO.Ports;

namespace PriveNor
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.5.0.0")]
    internal sealed partial class Settings1 : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// SettingsBase.Synchronized wraps the instance so that reading settings from several
        /// threads is synchronized.
        /// </summary>
        private static Settings1 defaultInstance = ((Settings1)(global::System.Configuration.SettingsBase.Synchronized(new Settings1())));
        
        public static Settings1 Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public string GrabaLog {
            get {
                // The setting is application-scoped and has no setter; the value "1" is used when
                // the configuration supplies none.
                return ((string)(this["GrabaLog"]));
            }
        }
    }
}
