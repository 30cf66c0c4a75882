namespace IWebClient.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://prod.service.example/ws/fs_public.webService:WSFSPublicQueryUMA")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string IWebClient_IWebSqlServiceSecure_WSFSPublicQueryUMA {
            get {
                return ((string)(this["IWebClient_IWebSqlServiceSecure_WSFSPublicQueryUMA"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://prod.service.example/ws/fs_public.webService:WSDataAccessByAppID")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string IWebClient_IWebSqlServiceForApps_WSDataAccessByAppID {
            get {
                return ((string)(this["IWebClient_IWebSqlServiceForApps_WSDataAccessByAppID"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://prod.service.example/ws/fs_public.webService:WSFSPublicQueryUMA")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string IWebClient_iwebsqlservice_WSFSPublicQueryUMA {
            get {
                return ((string)(this["IWebClient_iwebsqlservice_WSFSPublicQueryUMA"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://rootdev.service.example/ws/")]
        public string WEB_SERVICE_ROOT_URL_Development {
            get {
                return ((string)(this["WEB_SERVICE_ROOT_URL_Development"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://roottest.service.example/ws/")]
        public string WEB_SERVICE_ROOT_URL_Testing {
            get {
                return ((string)(this["WEB_SERVICE_ROOT_URL_Testing"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://prod.service.example/ws/")]
        public string WEB_SERVICE_ROOT_URL_Production {
            get {
                return ((string)(this["WEB_SERVICE_ROOT_URL_Production"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("fs_public.webService:WSDataAccessByAppID")]
        public string SQLService_Name {
            get {
                return ((string)(this["SQLService_Name"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("fs_public.webService:WSFSPublicQueryUMA")]
        public string SQLServiceSecure_Name {
            get {
                return ((string)(this["SQLServiceSecure_Name"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4.1")]
        public string ReleaseVersion {
            get {
                return ((string)(this["ReleaseVersion"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\\\zaldevia\\\\dorrero\\\\I-Web\\\\IWebClient")]
        public string InstallPath {
            get {
                return ((string)(this["InstallPath"]));
            }
        }
    }
}
