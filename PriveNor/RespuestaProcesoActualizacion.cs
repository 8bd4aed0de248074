/*
 * Splits an update reply into type 0-1, code 2-3, a 2-character filler at 4-5 and a 20-character
 * message at 6-25. Replies shorter than 26 characters throw, and anything past position 25 is kept
 * only in the raw frame.
 */
namespace PriveNor
{
    public class RespuestaProcesoActualizacion
    {
        private LANConfig Config;
        public string TipoMensaje;
        public string CodigoRespuesta;
        public string MensajeRespuesta;
        public string Filler;
        private string TramaPinPad;

        public RespuestaProcesoActualizacion(LANConfig cfg)
        {
            Config = cfg;
        }

        public void Descomponer(string Trama)
        {
            TipoMensaje = Trama.Substring(0, 2);
            CodigoRespuesta = Trama.Substring(2, 2);
            Filler = Trama.Substring(4, 2);
            MensajeRespuesta = Trama.Substring(6, 20);
            TramaPinPad = Trama;
        }

        public string ObtenerTrama()
        {
            return TramaPinPad;
        }
    }
}
