namespace GP_GOConnector.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("PaystubsInstall,PaystubsFix1,PaystubsFix2,PaystubsFix3,PaystubsFix4,Paystubs" +
            "FedExemptions,PaystubsStateExemptions,PaystubsFix5,PaystubsDDTracker,Truncate" +
            "Employees,ResetDirectDeposits,AlwaysRun")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string StubSqlFiles {
            get {
                return ((string)(this["StubSqlFiles"]));
            }
            set {
                this["StubSqlFiles"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("W2Install")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string W2SqlFiles {
            get {
                return ((string)(this["W2SqlFiles"]));
            }
            set {
                this["W2SqlFiles"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=sqlhost.example\\GODB;Initial Catalog=WS_3000010_TheWorl~ine,Inc._Fabrikam,Inc." +
            ";Integrated Security=True")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        public string WS_3000010_TheWorl_ine_Inc__Fabrikam_Inc_ConnectionString {
            get {
                return ((string)(this["WS_3000010_TheWorl_ine_Inc__Fabrikam_Inc_ConnectionString"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"CREATE TABLE [dbo].[GO_InnerCompanies](
	[Id] [int] IDENTITY(1,1) NOT FOR REPLICATION NOT NULL,
	[InnerCompanyID] [varchar](100) NULL,
	[Active] [bit] NULL,
	[CompanyName] [varchar](150) NULL,
	[Catalog] [varchar] (100) NULL,
	[Seperator] [varchar](50) NULL,
	[PhoneNumber] [varchar](100) NOT NULL,
	[EIN] [varchar](20) NOT NULL,
	[Address] [varchar](150) NOT NULL,
	[Email] [varchar](150) NOT NULL,
	[City] [varchar](50) NOT NULL,
	[State] [varchar](10) NOT NULL,
	[Zip] [varchar](25) NOT NULL,
 CONSTRAINT [PK_GO_InnerCompanies] PRIMARY KEY CLUSTERED 
(
	[Id] ASC
)
) ON [PRIMARY]")]
        public string InnerCompaniesSQL {
            get {
                return ((string)(this["InnerCompaniesSQL"]));
            }
            set {
                this["InnerCompaniesSQL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"CREATE TABLE [dbo].[GO_InnerCompanyValues](
	[InnerCompanyID] [varchar](100) NULL,
	[InnerCompanyValue] [varchar](50) NULL
) ON [PRIMARY]")]
        public string InnerCompanyValues {
            get {
                return ((string)(this["InnerCompanyValues"]));
            }
            set {
                this["InnerCompanyValues"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.syncservice.example/webservices/SyncService/GOWebService.asmx")]
        public string GP_GOConnector_GOServiceSpace_GOWebService {
            get {
                return ((string)(this["GP_GOConnector_GOServiceSpace_GOWebService"]));
            }
        }
    }
}
