namespace IWebClient.IWebSqlServiceSecure {
    using System.Diagnostics;
    using System.Web.Services;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System;
    using System.Web.Services.Protocols;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="fs_public.webService_WSFSPublicQueryUMA_Binder", Namespace="http://soa.example/fs_public/webService/WSFSPublicQueryUMA")]
    public class WSFSPublicQueryUMA : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback fsPublic_SQLUMAOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public WSFSPublicQueryUMA() {
            this.Url = global::IWebClient.Properties.Settings.Default.IWebClient_iwebsqlservice_WSFSPublicQueryUMA;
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
        
        public event fsPublic_SQLUMACompletedEventHandler fsPublic_SQLUMACompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("fs_public.webService_WSFSPublicQueryUMA_Binder_fsPublic_SQLUMA", RequestNamespace="http://soa.example/fs_public/webService/WSFSPublicQueryUMA", ResponseNamespace="http://soa.example/fs_public/webService/WSFSPublicQueryUMA", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("QryResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public QryResult fsPublic_SQLUMA([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] QryIn QryIn) {
            object[] results = this.Invoke("fsPublic_SQLUMA", new object[] {
                        QryIn});
            return ((QryResult)(results[0]));
        }
        
        public void fsPublic_SQLUMAAsync(QryIn QryIn) {
            this.fsPublic_SQLUMAAsync(QryIn, null);
        }
        
        public void fsPublic_SQLUMAAsync(QryIn QryIn, object userState) {
            if ((this.fsPublic_SQLUMAOperationCompleted == null)) {
                this.fsPublic_SQLUMAOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfsPublic_SQLUMAOperationCompleted);
            }
            this.InvokeAsync("fsPublic_SQLUMA", new object[] {
                        QryIn}, this.fsPublic_SQLUMAOperationCompleted, userState);
        }
        
        private void OnfsPublic_SQLUMAOperationCompleted(object arg) {
            if ((this.fsPublic_SQLUMACompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fsPublic_SQLUMACompleted(this, new fsPublic_SQLUMACompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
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
}
