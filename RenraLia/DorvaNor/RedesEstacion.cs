#pragma warning disable 1591

namespace RenraLia.DorvaNor {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="RedesEstacion", Namespace="http://schemas.datacontract.org/2004/07/TalbeVan")]
    public partial class RedesEstacion : BaseRespuesta {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int Id_RedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MidField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TidField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LoteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SecuenciaField;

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
        public string Mid {
            get {
                return this.MidField;
            }
            set {
                if ((object.ReferenceEquals(this.MidField, value) != true)) {
                    this.MidField = value;
                    this.RaisePropertyChanged("Mid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tid {
            get {
                return this.TidField;
            }
            set {
                if ((object.ReferenceEquals(this.TidField, value) != true)) {
                    this.TidField = value;
                    this.RaisePropertyChanged("Tid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Lote {
            get {
                return this.LoteField;
            }
            set {
                if ((this.LoteField.Equals(value) != true)) {
                    this.LoteField = value;
                    this.RaisePropertyChanged("Lote");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Secuencia {
            get {
                return this.SecuenciaField;
            }
            set {
                if ((this.SecuenciaField.Equals(value) != true)) {
                    this.SecuenciaField = value;
                    this.RaisePropertyChanged("Secuencia");
                }
            }
        }
    }
}
#pragma warning restore 1591
