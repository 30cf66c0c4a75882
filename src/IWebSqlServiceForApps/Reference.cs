#pragma warning disable 1591

namespace IWebClient.IWebSqlServiceForApps {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="fs_public_webService_WSDataAccessByAppID_Binder", Namespace="http://appsdev.service.example/fs_public/webService/WSDataAccessByAppID")]
    public class WSDataAccessByAppID : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback DataAccessByAppIDOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;
        
        public WSDataAccessByAppID() {
            this.Url = global::IWebClient.Properties.Settings.Default.IWebClient_IWebSqlServiceForApps_WSDataAccessByAppID;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event DataAccessByAppIDCompletedEventHandler DataAccessByAppIDCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("fs_public_webService_WSDataAccessByAppID_Binder_DataAccessByAppID", RequestNamespace="http://appsdev.service.example/fs_public/webService/WSDataAccessByAppID", ResponseNamespace="http://appsdev.service.example/fs_public/webService/WSDataAccessByAppID", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("QryResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public QryResult DataAccessByAppID([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] QryIn QryIn) {
            object[] results = this.Invoke("DataAccessByAppID", new object[] {
                        QryIn});
            return ((QryResult)(results[0]));
        }
        
        /// <remarks/>
        public void DataAccessByAppIDAsync(QryIn QryIn) {
            this.DataAccessByAppIDAsync(QryIn, null);
        }
        
        /// <remarks/>
        public void DataAccessByAppIDAsync(QryIn QryIn, object userState) {
            if ((this.DataAccessByAppIDOperationCompleted == null)) {
                this.DataAccessByAppIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDataAccessByAppIDOperationCompleted);
            }
            this.InvokeAsync("DataAccessByAppID", new object[] {
                        QryIn}, this.DataAccessByAppIDOperationCompleted, userState);
        }
        
        private void OnDataAccessByAppIDOperationCompleted(object arg) {
            if ((this.DataAccessByAppIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DataAccessByAppIDCompleted(this, new DataAccessByAppIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://appsdev.service.example/fs_public/webService/WSDataAccessByAppID")]
    public class QryIn {
        
        private string strQueryField;
        
        private string appIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string StrQuery {
            get {
                return this.strQueryField;
            }
            set {
                this.strQueryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string AppID {
            get {
                return this.appIDField;
            }
            set {
                this.appIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://appsdev.service.example/fs_public/webService/WSDataAccessByAppID")]
    public class QryResult {
        
        private string strXMLField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string StrXML {
            get {
                return this.strXMLField;
            }
            set {
                this.strXMLField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void DataAccessByAppIDCompletedEventHandler(object sender, DataAccessByAppIDCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DataAccessByAppIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal DataAccessByAppIDCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public QryResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((QryResult)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
