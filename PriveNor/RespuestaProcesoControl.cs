/*
 * Splits a control reply with the same layout as the update reply: type 0-1, code 2-3, filler 4-5
 * and message 6-25. At least 26 characters are needed, and ObtenerTrama returns the unsplit reply.
 */
namespace PriveNor
{
    public class RespuestaProcesoControl
    {
        private LANConfig Config;
        public string TipoMensaje;
        public string CodigoRespuesta;
        public string MensajeRespuesta;
        public string Filler;
        private string TramaPinPad;

        public RespuestaProcesoControl(LANConfig cfg)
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
