namespace RenraLia.DorvaNor {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TCaptura", Namespace="http://schemas.datacontract.org/2004/07/WcfServiciosRG")]
    [System.SerializableAttribute()]
    public class TCaptura : BaseRespuesta {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LOTEField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TOTALMONTOField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TOTALTRXField;
        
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
        public int TOTALMONTO {
            get {
                return this.TOTALMONTOField;
            }
            set {
                if ((this.TOTALMONTOField.Equals(value) != true)) {
                    this.TOTALMONTOField = value;
                    this.RaisePropertyChanged("TOTALMONTO");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TOTALTRX {
            get {
                return this.TOTALTRXField;
            }
            set {
                if ((this.TOTALTRXField.Equals(value) != true)) {
                    this.TOTALTRXField = value;
                    this.RaisePropertyChanged("TOTALTRX");
                }
            }
        }
    }
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DorvaNor.IServiciosRG")]
    public interface IServiciosRG {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/GrabarBines", ReplyAction="http://tempuri.org/IServiciosRG/GrabarBinesResponse")]
        string GrabarBines(string iEstacion, int iBinInicial, int iBinFinal, int iRedC, int iRedD, string iMarca, string iTipoTarjeta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/EliminarBines", ReplyAction="http://tempuri.org/IServiciosRG/EliminarBinesResponse")]
        string EliminarBines(string iEstacion, int iBinInicial, int iBinFinal, int iRedC, int iRedD, string iMarca);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/GestionarEstacion", ReplyAction="http://tempuri.org/IServiciosRG/GestionarEstacionResponse")]
        string GestionarEstacion(string iEstacion, string iIpLocal, string iComputer, string iIpPinpad, string iSNPinpad, string iGwPinpad, string iMidDtf, string iTidDtf, int iLoteDtf, int iSecuenciaDtf, string iMidMNet, string iTidMNet, int iLoteMNet, int iSecuenciaMNet, int iPuerto, int iTimeout, string iParamSerial, string iRuc, int iLog);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerBines", ReplyAction="http://tempuri.org/IServiciosRG/LeerBinesResponse")]
        ListarBines[] LeerBines(string iEstacion, ref string iRespuesta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerTotales", ReplyAction="http://tempuri.org/IServiciosRG/LeerTotalesResponse")]
        Totales[] LeerTotales(string iEstacion, string Sentencia, ref string iRespuesta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerCaptura", ReplyAction="http://tempuri.org/IServiciosRG/LeerCapturaResponse")]
        Captura[] LeerCaptura(string iOperacion, string iEstacion, string Sentencia, ref string iRespuesta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerEmpresa", ReplyAction="http://tempuri.org/IServiciosRG/LeerEmpresaResponse")]
        string LeerEmpresa(string iEstacion, string iRuc, ref string iRazonSocial, ref string iDireccion, ref string iTelefono, ref bool iProcesadorTC, ref bool iLogEmpresa, ref string iLicencia, ref int IcodigoRed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/GrabarEmpresa", ReplyAction="http://tempuri.org/IServiciosRG/GrabarEmpresaResponse")]
        string GrabarEmpresa(string iEstacion, string iRuc, string iRazonSocial, string iDireccion, string iTelefono, bool iProcesadorTC, bool iLogEmpresa, string iLicencia, int iCodigoRed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/EliminarEmpresa", ReplyAction="http://tempuri.org/IServiciosRG/EliminarEmpresaResponse")]
        string EliminarEmpresa(string iEstacion, string iRuc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerRedesEmpresa", ReplyAction="http://tempuri.org/IServiciosRG/LeerRedesEmpresaResponse")]
        RedesEmpresa[] LeerRedesEmpresa(string iEstacion, string iRuc, int iRed, ref string iRespuesta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/GrabarRedesEmpresa", ReplyAction="http://tempuri.org/IServiciosRG/GrabarRedesEmpresaResponse")]
        string GrabarRedesEmpresa(string iEstacion, int iRed, string iRuc, string iIpHostP, int iPHostP, string iIpHostS, int iPHostS, int iCodigoAsignado, string iRutaC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/EliminarRedesEmpresa", ReplyAction="http://tempuri.org/IServiciosRG/EliminarRedesEmpresaResponse")]
        string EliminarRedesEmpresa(string iEstacion, int iRed, string iRuc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerRucEstacion", ReplyAction="http://tempuri.org/IServiciosRG/LeerRucEstacionResponse")]
        string LeerRucEstacion(string iEstacion, ref string iRuc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerRedesEstacion", ReplyAction="http://tempuri.org/IServiciosRG/LeerRedesEstacionResponse")]
        RedesEstacion[] LeerRedesEstacion(string iEstacion, string iRuc, ref string iRespuesta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerEstacionV2", ReplyAction="http://tempuri.org/IServiciosRG/LeerEstacionV2Response")]
        string LeerEstacionV2(string iEstacion, ref string iRuc, ref string iIpLocal, ref string iIpPinpad, ref string iSNPinpad, ref string iGwPinpad, ref int iPuerto, ref int iTimeout, ref string iParamSerial, ref int iLog, ref int iPuertoPP, ref int iVersionPP, ref int iVersionEnc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/GrabarEstacionV2", ReplyAction="http://tempuri.org/IServiciosRG/GrabarEstacionV2Response")]
        string GrabarEstacionV2(string iEstacion, string iIpLocal, string iIpPinpad, string iSNPinpad, string iGwPinpad, int iPuerto, int iTimeout, string iParamSerial, string iRuc, int iLog, int iPuertoPP, int iVersionPP, int iVersionEnc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerEstacion", ReplyAction="http://tempuri.org/IServiciosRG/LeerEstacionResponse")]
        string LeerEstacion(string iEstacion, ref string iRuc, ref string iIpLocal, ref string iIpPinpad, ref string iSNPinpad, ref string iGwPinpad, ref int iPuerto, ref int iTimeout, ref string iParamSerial, ref int iLog);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/GrabarEstacion", ReplyAction="http://tempuri.org/IServiciosRG/GrabarEstacionResponse")]
        string GrabarEstacion(string iEstacion, string iIpLocal, string iIpPinpad, string iSNPinpad, string iGwPinpad, int iPuerto, int iTimeout, string iParamSerial, string iRuc, int iLog);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/EliminarEstacion", ReplyAction="http://tempuri.org/IServiciosRG/EliminarEstacionResponse")]
        string EliminarEstacion(string iEstacion, string iRuc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/GrabarRedesEstacion", ReplyAction="http://tempuri.org/IServiciosRG/GrabarRedesEstacionResponse")]
        string GrabarRedesEstacion(string iEstacion, int iRed, string iRuc, string iMid, string iTid, int iLote, int iSecuencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/EliminarRedesEstacion", ReplyAction="http://tempuri.org/IServiciosRG/EliminarRedesEstacionResponse")]
        string EliminarRedesEstacion(string iEstacion, string iRuc, int iRed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/GeneraLote", ReplyAction="http://tempuri.org/IServiciosRG/GeneraLoteResponse")]
        Lotes[] GeneraLote(string iEstacion, string iRuc, int iRed, int iLote, ref string iRespuesta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/GeneraCaptura", ReplyAction="http://tempuri.org/IServiciosRG/GeneraCapturaResponse")]
        Captura[] GeneraCaptura(string iEstacion, string iRuc, int iRed, ref string iRespuesta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerSwitch", ReplyAction="http://tempuri.org/IServiciosRG/LeerSwitchResponse")]
        RedesEmpresa[] LeerSwitch(string iEstacion, string iRuc, ref string iRespuesta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/GestionarSwitch", ReplyAction="http://tempuri.org/IServiciosRG/GestionarSwitchResponse")]
        string GestionarSwitch(string iOperacion, int iHPPuerto1, int iHSPuerto1, int iHPPuerto2, int iHSPuerto2, string iHPIp1, string iHSIp1, string iHPIp2, string iHSIp2);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerConfiguracion", ReplyAction="http://tempuri.org/IServiciosRG/LeerConfiguracionResponse")]
        string LeerConfiguracion(string iOperacion, string iEstacion, string iRuc, ref string iEmpresa, ref string iLicencia, ref int Log);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/SentenciaSQL", ReplyAction="http://tempuri.org/IServiciosRG/SentenciaSQLResponse")]
        string SentenciaSQL(string iEstacion, string iSentencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/MultiSentenciaSQL", ReplyAction="http://tempuri.org/IServiciosRG/MultiSentenciaSQLResponse")]
        string MultiSentenciaSQL(string iOperacion, string iEstacion, string iSql1, string iSql2, string iSql3, string iSql4, string iSql5, string iSql6, string iSql7, string iSql8, string iSql9, string iSql10, string iSql11, string iSql12);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerParametrosEstacion", ReplyAction="http://tempuri.org/IServiciosRG/LeerParametrosEstacionResponse")]
        string LeerParametrosEstacion(string iEstacion, string iRuc, int iRed, ref int iCodigoAsignado, ref string iRutaCaptura);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiciosRG/LeerTotalesCaptura", ReplyAction="http://tempuri.org/IServiciosRG/LeerTotalesCapturaResponse")]
        TCaptura[] LeerTotalesCaptura(string iEstacion, string iRuc, int iRed, ref string iRespuesta);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiciosRGClient : System.ServiceModel.ClientBase<IServiciosRG>, IServiciosRG {
        
        public ServiciosRGClient() {
        }
        
        public ServiciosRGClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServiciosRGClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiciosRGClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiciosRGClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GrabarBines(string iEstacion, int iBinInicial, int iBinFinal, int iRedC, int iRedD, string iMarca, string iTipoTarjeta) {
            return base.Channel.GrabarBines(iEstacion, iBinInicial, iBinFinal, iRedC, iRedD, iMarca, iTipoTarjeta);
        }
        
        public string EliminarBines(string iEstacion, int iBinInicial, int iBinFinal, int iRedC, int iRedD, string iMarca) {
            return base.Channel.EliminarBines(iEstacion, iBinInicial, iBinFinal, iRedC, iRedD, iMarca);
        }
        
        public string GestionarEstacion(string iEstacion, string iIpLocal, string iComputer, string iIpPinpad, string iSNPinpad, string iGwPinpad, string iMidDtf, string iTidDtf, int iLoteDtf, int iSecuenciaDtf, string iMidMNet, string iTidMNet, int iLoteMNet, int iSecuenciaMNet, int iPuerto, int iTimeout, string iParamSerial, string iRuc, int iLog) {
            return base.Channel.GestionarEstacion(iEstacion, iIpLocal, iComputer, iIpPinpad, iSNPinpad, iGwPinpad, iMidDtf, iTidDtf, iLoteDtf, iSecuenciaDtf, iMidMNet, iTidMNet, iLoteMNet, iSecuenciaMNet, iPuerto, iTimeout, iParamSerial, iRuc, iLog);
        }
        
        public ListarBines[] LeerBines(string iEstacion, ref string iRespuesta) {
            return base.Channel.LeerBines(iEstacion, ref iRespuesta);
        }
        
        public Totales[] LeerTotales(string iEstacion, string Sentencia, ref string iRespuesta) {
            return base.Channel.LeerTotales(iEstacion, Sentencia, ref iRespuesta);
        }
        
        public Captura[] LeerCaptura(string iOperacion, string iEstacion, string Sentencia, ref string iRespuesta) {
            return base.Channel.LeerCaptura(iOperacion, iEstacion, Sentencia, ref iRespuesta);
        }
        
        public string LeerEmpresa(string iEstacion, string iRuc, ref string iRazonSocial, ref string iDireccion, ref string iTelefono, ref bool iProcesadorTC, ref bool iLogEmpresa, ref string iLicencia, ref int IcodigoRed) {
            return base.Channel.LeerEmpresa(iEstacion, iRuc, ref iRazonSocial, ref iDireccion, ref iTelefono, ref iProcesadorTC, ref iLogEmpresa, ref iLicencia, ref IcodigoRed);
        }
        
        public string GrabarEmpresa(string iEstacion, string iRuc, string iRazonSocial, string iDireccion, string iTelefono, bool iProcesadorTC, bool iLogEmpresa, string iLicencia, int iCodigoRed) {
            return base.Channel.GrabarEmpresa(iEstacion, iRuc, iRazonSocial, iDireccion, iTelefono, iProcesadorTC, iLogEmpresa, iLicencia, iCodigoRed);
        }
        
        public string EliminarEmpresa(string iEstacion, string iRuc) {
            return base.Channel.EliminarEmpresa(iEstacion, iRuc);
        }
        
        public RedesEmpresa[] LeerRedesEmpresa(string iEstacion, string iRuc, int iRed, ref string iRespuesta) {
            return base.Channel.LeerRedesEmpresa(iEstacion, iRuc, iRed, ref iRespuesta);
        }
        
        public string GrabarRedesEmpresa(string iEstacion, int iRed, string iRuc, string iIpHostP, int iPHostP, string iIpHostS, int iPHostS, int iCodigoAsignado, string iRutaC) {
            return base.Channel.GrabarRedesEmpresa(iEstacion, iRed, iRuc, iIpHostP, iPHostP, iIpHostS, iPHostS, iCodigoAsignado, iRutaC);
        }
        
        public string EliminarRedesEmpresa(string iEstacion, int iRed, string iRuc) {
            return base.Channel.EliminarRedesEmpresa(iEstacion, iRed, iRuc);
        }
        
        public string LeerRucEstacion(string iEstacion, ref string iRuc) {
            return base.Channel.LeerRucEstacion(iEstacion, ref iRuc);
        }
        
        public RedesEstacion[] LeerRedesEstacion(string iEstacion, string iRuc, ref string iRespuesta) {
            return base.Channel.LeerRedesEstacion(iEstacion, iRuc, ref iRespuesta);
        }
        
        public string LeerEstacionV2(string iEstacion, ref string iRuc, ref string iIpLocal, ref string iIpPinpad, ref string iSNPinpad, ref string iGwPinpad, ref int iPuerto, ref int iTimeout, ref string iParamSerial, ref int iLog, ref int iPuertoPP, ref int iVersionPP, ref int iVersionEnc) {
            return base.Channel.LeerEstacionV2(iEstacion, ref iRuc, ref iIpLocal, ref iIpPinpad, ref iSNPinpad, ref iGwPinpad, ref iPuerto, ref iTimeout, ref iParamSerial, ref iLog, ref iPuertoPP, ref iVersionPP, ref iVersionEnc);
        }
        
        public string GrabarEstacionV2(string iEstacion, string iIpLocal, string iIpPinpad, string iSNPinpad, string iGwPinpad, int iPuerto, int iTimeout, string iParamSerial, string iRuc, int iLog, int iPuertoPP, int iVersionPP, int iVersionEnc) {
            return base.Channel.GrabarEstacionV2(iEstacion, iIpLocal, iIpPinpad, iSNPinpad, iGwPinpad, iPuerto, iTimeout, iParamSerial, iRuc, iLog, iPuertoPP, iVersionPP, iVersionEnc);
        }
        
        public string LeerEstacion(string iEstacion, ref string iRuc, ref string iIpLocal, ref string iIpPinpad, ref string iSNPinpad, ref string iGwPinpad, ref int iPuerto, ref int iTimeout, ref string iParamSerial, ref int iLog) {
            return base.Channel.LeerEstacion(iEstacion, ref iRuc, ref iIpLocal, ref iIpPinpad, ref iSNPinpad, ref iGwPinpad, ref iPuerto, ref iTimeout, ref iParamSerial, ref iLog);
        }
        
        public string GrabarEstacion(string iEstacion, string iIpLocal, string iIpPinpad, string iSNPinpad, string iGwPinpad, int iPuerto, int iTimeout, string iParamSerial, string iRuc, int iLog) {
            return base.Channel.GrabarEstacion(iEstacion, iIpLocal, iIpPinpad, iSNPinpad, iGwPinpad, iPuerto, iTimeout, iParamSerial, iRuc, iLog);
        }
        
        public string EliminarEstacion(string iEstacion, string iRuc) {
            return base.Channel.EliminarEstacion(iEstacion, iRuc);
        }
        
        public string GrabarRedesEstacion(string iEstacion, int iRed, string iRuc, string iMid, string iTid, int iLote, int iSecuencia) {
            return base.Channel.GrabarRedesEstacion(iEstacion, iRed, iRuc, iMid, iTid, iLote, iSecuencia);
        }
        
        public string EliminarRedesEstacion(string iEstacion, string iRuc, int iRed) {
            return base.Channel.EliminarRedesEstacion(iEstacion, iRuc, iRed);
        }
        
        public Lotes[] GeneraLote(string iEstacion, string iRuc, int iRed, int iLote, ref string iRespuesta) {
            return base.Channel.GeneraLote(iEstacion, iRuc, iRed, iLote, ref iRespuesta);
        }
        
        public Captura[] GeneraCaptura(string iEstacion, string iRuc, int iRed, ref string iRespuesta) {
            return base.Channel.GeneraCaptura(iEstacion, iRuc, iRed, ref iRespuesta);
        }
        
        public RedesEmpresa[] LeerSwitch(string iEstacion, string iRuc, ref string iRespuesta) {
            return base.Channel.LeerSwitch(iEstacion, iRuc, ref iRespuesta);
        }
        
        public string GestionarSwitch(string iOperacion, int iHPPuerto1, int iHSPuerto1, int iHPPuerto2, int iHSPuerto2, string iHPIp1, string iHSIp1, string iHPIp2, string iHSIp2) {
            return base.Channel.GestionarSwitch(iOperacion, iHPPuerto1, iHSPuerto1, iHPPuerto2, iHSPuerto2, iHPIp1, iHSIp1, iHPIp2, iHSIp2);
        }
        
        public string LeerConfiguracion(string iOperacion, string iEstacion, string iRuc, ref string iEmpresa, ref string iLicencia, ref int Log) {
            return base.Channel.LeerConfiguracion(iOperacion, iEstacion, iRuc, ref iEmpresa, ref iLicencia, ref Log);
        }
        
        public string SentenciaSQL(string iEstacion, string iSentencia) {
            return base.Channel.SentenciaSQL(iEstacion, iSentencia);
        }
        
        public string MultiSentenciaSQL(string iOperacion, string iEstacion, string iSql1, string iSql2, string iSql3, string iSql4, string iSql5, string iSql6, string iSql7, string iSql8, string iSql9, string iSql10, string iSql11, string iSql12) {
            return base.Channel.MultiSentenciaSQL(iOperacion, iEstacion, iSql1, iSql2, iSql3, iSql4, iSql5, iSql6, iSql7, iSql8, iSql9, iSql10, iSql11, iSql12);
        }
        
        public string LeerParametrosEstacion(string iEstacion, string iRuc, int iRed, ref int iCodigoAsignado, ref string iRutaCaptura) {
            return base.Channel.LeerParametrosEstacion(iEstacion, iRuc, iRed, ref iCodigoAsignado, ref iRutaCaptura);
        }
        
        public TCaptura[] LeerTotalesCaptura(string iEstacion, string iRuc, int iRed, ref string iRespuesta) {
            return base.Channel.LeerTotalesCaptura(iEstacion, iRuc, iRed, ref iRespuesta);
        }
    }
}
