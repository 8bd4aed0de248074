/*
 * Splits a pin pad configuration reply into a 2-character type, a 2-character code and a
 * 20-character message at 4-23. It needs at least 24 characters, and the whole reply is kept for
 * ObtenerTrama.
 */
namespace PriveNor
{
    public class RespuestaProcesoConfigPinPad
    {
        private LANConfig Config;
        public string TipoMensaje;
        public string CodigoRespuesta;
        public string MensajeRespuesta;
        private string TramaPinPad;

        public RespuestaProcesoConfigPinPad(LANConfig cfg)
        {
            Config = cfg;
        }

        public void Descomponer(string Trama)
        {
            TipoMensaje = Trama.Substring(0, 2);
            CodigoRespuesta = Trama.Substring(2, 2);
            MensajeRespuesta = Trama.Substring(4, 20);
            TramaPinPad = Trama;
        }

        public string ObtenerTrama()
        {
            return TramaPinPad;
        }
    }
}
