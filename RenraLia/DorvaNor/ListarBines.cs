#pragma warning disable 1591

namespace RenraLia.DorvaNor {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListarBines", Namespace="http://schemas.datacontract.org/2004/07/TalbeVan")]
    public partial class ListarBines : BaseRespuesta {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int BinFinalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int BinInicialField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MarcaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RedCorrienteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RedDiferidoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TTarjetaField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BinFinal {
            get {
                return this.BinFinalField;
            }
            set {
                if ((this.BinFinalField.Equals(value) != true)) {
                    this.BinFinalField = value;
                    this.RaisePropertyChanged("BinFinal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BinInicial {
            get {
                return this.BinInicialField;
            }
            set {
                if ((this.BinInicialField.Equals(value) != true)) {
                    this.BinInicialField = value;
                    this.RaisePropertyChanged("BinInicial");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Marca {
            get {
                return this.MarcaField;
            }
            set {
                if ((object.ReferenceEquals(this.MarcaField, value) != true)) {
                    this.MarcaField = value;
                    this.RaisePropertyChanged("Marca");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RedCorriente {
            get {
                return this.RedCorrienteField;
            }
            set {
                if ((this.RedCorrienteField.Equals(value) != true)) {
                    this.RedCorrienteField = value;
                    this.RaisePropertyChanged("RedCorriente");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RedDiferido {
            get {
                return this.RedDiferidoField;
            }
            set {
                if ((this.RedDiferidoField.Equals(value) != true)) {
                    this.RedDiferidoField = value;
                    this.RaisePropertyChanged("RedDiferido");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TTarjeta {
            get {
                return this.TTarjetaField;
            }
            set {
                if ((object.ReferenceEquals(this.TTarjetaField, value) != true)) {
                    this.TTarjetaField = value;
                    this.RaisePropertyChanged("TTarjeta");
                }
            }
        }
    }
}
#pragma warning restore 1591
