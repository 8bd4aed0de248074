#pragma warning disable 1591

namespace RenraLia.DorvaNor {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Captura", Namespace="http://schemas.datacontract.org/2004/07/TalbeVan")]
    public partial class Captura : BaseRespuesta {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ADQSRVField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ADQTRJField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AUTORIZACIONField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BASE0Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BASE12Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CASHOVERField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CODPROCESOField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CODRESPField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CUOTASField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ESField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ESTADOTRXField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FECHAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FORMAAUTORIZAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HORAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ICEField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string INDICADORField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string INTERESField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IVAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LOTEField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MESESDEGRACIAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MONEDAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MONTOField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MONTOFIJOField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NTARJETAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OTROSIMPUESTOSField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PROPINAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string REFERENCIAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SERVICIOField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TIPOCREDITOField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TIPODSPField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TIPOLECTURAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TIPOPROMOCIONField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ADQSRV {
            get {
                return this.ADQSRVField;
            }
            set {
                if ((object.ReferenceEquals(this.ADQSRVField, value) != true)) {
                    this.ADQSRVField = value;
                    this.RaisePropertyChanged("ADQSRV");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ADQTRJ {
            get {
                return this.ADQTRJField;
            }
            set {
                if ((object.ReferenceEquals(this.ADQTRJField, value) != true)) {
                    this.ADQTRJField = value;
                    this.RaisePropertyChanged("ADQTRJ");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AUTORIZACION {
            get {
                return this.AUTORIZACIONField;
            }
            set {
                if ((object.ReferenceEquals(this.AUTORIZACIONField, value) != true)) {
                    this.AUTORIZACIONField = value;
                    this.RaisePropertyChanged("AUTORIZACION");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BASE0 {
            get {
                return this.BASE0Field;
            }
            set {
                if ((object.ReferenceEquals(this.BASE0Field, value) != true)) {
                    this.BASE0Field = value;
                    this.RaisePropertyChanged("BASE0");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BASE12 {
            get {
                return this.BASE12Field;
            }
            set {
                if ((object.ReferenceEquals(this.BASE12Field, value) != true)) {
                    this.BASE12Field = value;
                    this.RaisePropertyChanged("BASE12");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CASHOVER {
            get {
                return this.CASHOVERField;
            }
            set {
                if ((object.ReferenceEquals(this.CASHOVERField, value) != true)) {
                    this.CASHOVERField = value;
                    this.RaisePropertyChanged("CASHOVER");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CODPROCESO {
            get {
                return this.CODPROCESOField;
            }
            set {
                if ((object.ReferenceEquals(this.CODPROCESOField, value) != true)) {
                    this.CODPROCESOField = value;
                    this.RaisePropertyChanged("CODPROCESO");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CODRESP {
            get {
                return this.CODRESPField;
            }
            set {
                if ((object.ReferenceEquals(this.CODRESPField, value) != true)) {
                    this.CODRESPField = value;
                    this.RaisePropertyChanged("CODRESP");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CUOTAS {
            get {
                return this.CUOTASField;
            }
            set {
                if ((object.ReferenceEquals(this.CUOTASField, value) != true)) {
                    this.CUOTASField = value;
                    this.RaisePropertyChanged("CUOTAS");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ES {
            get {
                return this.ESField;
            }
            set {
                if ((object.ReferenceEquals(this.ESField, value) != true)) {
                    this.ESField = value;
                    this.RaisePropertyChanged("ES");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ESTADOTRX {
            get {
                return this.ESTADOTRXField;
            }
            set {
                if ((object.ReferenceEquals(this.ESTADOTRXField, value) != true)) {
                    this.ESTADOTRXField = value;
                    this.RaisePropertyChanged("ESTADOTRX");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FECHA {
            get {
                return this.FECHAField;
            }
            set {
                if ((object.ReferenceEquals(this.FECHAField, value) != true)) {
                    this.FECHAField = value;
                    this.RaisePropertyChanged("FECHA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FORMAAUTORIZA {
            get {
                return this.FORMAAUTORIZAField;
            }
            set {
                if ((object.ReferenceEquals(this.FORMAAUTORIZAField, value) != true)) {
                    this.FORMAAUTORIZAField = value;
                    this.RaisePropertyChanged("FORMAAUTORIZA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HORA {
            get {
                return this.HORAField;
            }
            set {
                if ((object.ReferenceEquals(this.HORAField, value) != true)) {
                    this.HORAField = value;
                    this.RaisePropertyChanged("HORA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ICE {
            get {
                return this.ICEField;
            }
            set {
                if ((object.ReferenceEquals(this.ICEField, value) != true)) {
                    this.ICEField = value;
                    this.RaisePropertyChanged("ICE");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string INDICADOR {
            get {
                return this.INDICADORField;
            }
            set {
                if ((object.ReferenceEquals(this.INDICADORField, value) != true)) {
                    this.INDICADORField = value;
                    this.RaisePropertyChanged("INDICADOR");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string INTERES {
            get {
                return this.INTERESField;
            }
            set {
                if ((object.ReferenceEquals(this.INTERESField, value) != true)) {
                    this.INTERESField = value;
                    this.RaisePropertyChanged("INTERES");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IVA {
            get {
                return this.IVAField;
            }
            set {
                if ((object.ReferenceEquals(this.IVAField, value) != true)) {
                    this.IVAField = value;
                    this.RaisePropertyChanged("IVA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LOTE {
            get {
                return this.LOTEField;
            }
            set {
                if ((object.ReferenceEquals(this.LOTEField, value) != true)) {
                    this.LOTEField = value;
                    this.RaisePropertyChanged("LOTE");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MESESDEGRACIA {
            get {
                return this.MESESDEGRACIAField;
            }
            set {
                if ((object.ReferenceEquals(this.MESESDEGRACIAField, value) != true)) {
                    this.MESESDEGRACIAField = value;
                    this.RaisePropertyChanged("MESESDEGRACIA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MID {
            get {
                return this.MIDField;
            }
            set {
                if ((object.ReferenceEquals(this.MIDField, value) != true)) {
                    this.MIDField = value;
                    this.RaisePropertyChanged("MID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MONEDA {
            get {
                return this.MONEDAField;
            }
            set {
                if ((object.ReferenceEquals(this.MONEDAField, value) != true)) {
                    this.MONEDAField = value;
                    this.RaisePropertyChanged("MONEDA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MONTO {
            get {
                return this.MONTOField;
            }
            set {
                if ((this.MONTOField.Equals(value) != true)) {
                    this.MONTOField = value;
                    this.RaisePropertyChanged("MONTO");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MONTOFIJO {
            get {
                return this.MONTOFIJOField;
            }
            set {
                if ((object.ReferenceEquals(this.MONTOFIJOField, value) != true)) {
                    this.MONTOFIJOField = value;
                    this.RaisePropertyChanged("MONTOFIJO");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NTARJETA {
            get {
                return this.NTARJETAField;
            }
            set {
                if ((object.ReferenceEquals(this.NTARJETAField, value) != true)) {
                    this.NTARJETAField = value;
                    this.RaisePropertyChanged("NTARJETA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OTROSIMPUESTOS {
            get {
                return this.OTROSIMPUESTOSField;
            }
            set {
                if ((object.ReferenceEquals(this.OTROSIMPUESTOSField, value) != true)) {
                    this.OTROSIMPUESTOSField = value;
                    this.RaisePropertyChanged("OTROSIMPUESTOS");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PROPINA {
            get {
                return this.PROPINAField;
            }
            set {
                if ((object.ReferenceEquals(this.PROPINAField, value) != true)) {
                    this.PROPINAField = value;
                    this.RaisePropertyChanged("PROPINA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string REFERENCIA {
            get {
                return this.REFERENCIAField;
            }
            set {
                if ((object.ReferenceEquals(this.REFERENCIAField, value) != true)) {
                    this.REFERENCIAField = value;
                    this.RaisePropertyChanged("REFERENCIA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SERVICIO {
            get {
                return this.SERVICIOField;
            }
            set {
                if ((object.ReferenceEquals(this.SERVICIOField, value) != true)) {
                    this.SERVICIOField = value;
                    this.RaisePropertyChanged("SERVICIO");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TID {
            get {
                return this.TIDField;
            }
            set {
                if ((object.ReferenceEquals(this.TIDField, value) != true)) {
                    this.TIDField = value;
                    this.RaisePropertyChanged("TID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TIPOCREDITO {
            get {
                return this.TIPOCREDITOField;
            }
            set {
                if ((object.ReferenceEquals(this.TIPOCREDITOField, value) != true)) {
                    this.TIPOCREDITOField = value;
                    this.RaisePropertyChanged("TIPOCREDITO");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TIPODSP {
            get {
                return this.TIPODSPField;
            }
            set {
                if ((object.ReferenceEquals(this.TIPODSPField, value) != true)) {
                    this.TIPODSPField = value;
                    this.RaisePropertyChanged("TIPODSP");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TIPOLECTURA {
            get {
                return this.TIPOLECTURAField;
            }
            set {
                if ((object.ReferenceEquals(this.TIPOLECTURAField, value) != true)) {
                    this.TIPOLECTURAField = value;
                    this.RaisePropertyChanged("TIPOLECTURA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TIPOPROMOCION {
            get {
                return this.TIPOPROMOCIONField;
            }
            set {
                if ((object.ReferenceEquals(this.TIPOPROMOCIONField, value) != true)) {
                    this.TIPOPROMOCIONField = value;
                    this.RaisePropertyChanged("TIPOPROMOCION");
                }
            }
        }
    }
}
#pragma warning restore 1591
