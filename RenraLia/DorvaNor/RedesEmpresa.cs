#pragma warning disable 1591

namespace RenraLia.DorvaNor {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="RedesEmpresa", Namespace="http://schemas.datacontract.org/2004/07/TalbeVan")]
    public partial class RedesEmpresa : BaseRespuesta {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int Id_RedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Ip_Host_PrimarioField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int Puerto_Host_PrimarioField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Ip_Host_SecundarioField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int Puerto_Host_SecundarioField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id_Red {
            get {
                return this.Id_RedField;
            }
            set {
                if ((this.Id_RedField.Equals(value) != true)) {
                    this.Id_RedField = value;
                    this.RaisePropertyChanged("Id_Red");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Ip_Host_Primario {
            get {
                return this.Ip_Host_PrimarioField;
            }
            set {
                if ((object.ReferenceEquals(this.Ip_Host_PrimarioField, value) != true)) {
                    this.Ip_Host_PrimarioField = value;
                    this.RaisePropertyChanged("Ip_Host_Primario");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Puerto_Host_Primario {
            get {
                return this.Puerto_Host_PrimarioField;
            }
            set {
                if ((this.Puerto_Host_PrimarioField.Equals(value) != true)) {
                    this.Puerto_Host_PrimarioField = value;
                    this.RaisePropertyChanged("Puerto_Host_Primario");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Ip_Host_Secundario {
            get {
                return this.Ip_Host_SecundarioField;
            }
            set {
                if ((object.ReferenceEquals(this.Ip_Host_SecundarioField, value) != true)) {
                    this.Ip_Host_SecundarioField = value;
                    this.RaisePropertyChanged("Ip_Host_Secundario");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Puerto_Host_Secundario {
            get {
                return this.Puerto_Host_SecundarioField;
            }
            set {
                if ((this.Puerto_Host_SecundarioField.Equals(value) != true)) {
                    this.Puerto_Host_SecundarioField = value;
                    this.RaisePropertyChanged("Puerto_Host_Secundario");
                }
            }
        }
    }
}
#pragma warning restore 1591
