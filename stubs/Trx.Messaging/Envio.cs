// Reemplazo pequeno de Trx.Messaging.Envio, el driver del pinpad serial del proveedor. Estas
// maquinas no tienen puerto serial: la trama va en el mismo proceso a la logica de respuestas del
// pinpad simulado (stubs/PinpadSimulado) y vuelve el cuerpo de la respuesta, sin largo ni codigo.
namespace Trx.Messaging
{
    public class Envio
    {
        /// <summary>
        /// IP nulo es el pinpad serial del puerto Puerto; RgFunciones siempre lo pasa nulo.
        /// </summary>
        public string Envio_requerimientoPinpad(string IP, int Puerto, int timeout, string trama, string RutaBines, int iGrabaLog)
        {
            return PinpadSimulado.RespuestasPinpad.Responder(trama);
        }
    }
}
