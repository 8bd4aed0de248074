// Reemplazo pequeno de Trx.Messaging.Envio, el driver del pinpad serial del proveedor. Estas
// maquinas no tienen puerto serial: el numero de puerto serial que pasa RgFunciones (el Puerto de
// la estacion) se toma como el puerto TCP de CajaPinpad del pinpad simulado en 127.0.0.1. La trama
// va con el formato de CajaPinpad y vuelve la respuesta como la manda el pinpad despues del largo,
// con su codigo final de 32 caracteres.
using System.IO;
using CajaPinpad;

namespace Trx.Messaging
{
    public class Envio
    {
        /// <summary>
        /// IP nulo es el pinpad serial del puerto Puerto; RgFunciones siempre lo pasa nulo.
        /// </summary>
        public string Envio_requerimientoPinpad(string IP, int Puerto, int timeout, string trama, string RutaBines, int iGrabaLog)
        {
            byte[] Datos = ProcessData.getFinalData(new string[] { trama, CifradoTrama.getHash() });
            if (!Conexion.Connectar("127.0.0.1", Puerto, Datos, timeout)) throw new IOException("El pinpad no responde en el puerto " + Puerto);
            return ProcessData.hex2AsciiStr(ProcessData.byte2hex(Conexion.getDataRecived())).Substring(4);
        }
    }
}
