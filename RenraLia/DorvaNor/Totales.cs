#pragma warning disable 1591

namespace RenraLia.DorvaNor {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Totales", Namespace="http://schemas.datacontract.org/2004/07/TalbeVan")]
    public partial class Totales : BaseRespuesta {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LoteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MidField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TidField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double TotalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TrxField;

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
        public double Total {
            get {
                return this.TotalField;
            }
            set {
                if ((this.TotalField.Equals(value) != true)) {
                    this.TotalField = value;
                    this.RaisePropertyChanged("Total");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Trx {
            get {
                return this.TrxField;
            }
            set {
                if ((this.TrxField.Equals(value) != true)) {
                    this.TrxField = value;
                    this.RaisePropertyChanged("Trx");
                }
            }
        }
    }
}
#pragma warning restore 1591
