/*
 * Splits a basic configuration reply into a two-character type, a two-character code, a message
 * covering everything up to the last 15 characters, and those 15 as filler. A 50-character reply
 * gives a 31-character message at positions 4-34. Replies under 19 characters throw.
 */
namespace PriveNor
{    
    public class RespuestaConfiguracionBasica
    {
        private LANConfig Config;
        public string TipoMensaje;
        public string CodigoRespuesta;
        public string MensajeRespuesta;
        public string Filler;
        private string TramaPinPad;

        public RespuestaConfiguracionBasica(LANConfig cfg)
        {
            Config = cfg;
        }

        public void Descomponer(string Trama)
        {
            TipoMensaje = Trama.Substring(0, 2);
            CodigoRespuesta = Trama.Substring(2, 2);
            MensajeRespuesta = Trama.Substring(4, Trama.Length - 19);
            Filler = Trama.Substring(Trama.Length - 15, 15);
            TramaPinPad = Trama;
        }

        public string ObtenerTrama()
        {
            return TramaPinPad;
        }
    }
}
