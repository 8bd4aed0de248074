#pragma warning disable 1591

namespace RenraLia.DorvaNor {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Lotes", Namespace="http://schemas.datacontract.org/2004/07/TalbeVan")]
    public partial class Lotes : BaseRespuesta {
    }
}
#pragma warning restore 1591
