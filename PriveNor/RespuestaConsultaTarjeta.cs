/*
 * Splits a card query reply whose encrypted card field width depends on the SHA setting: 40
 * characters for NoSha or SHA1, 64 for SHA2. After the four type and code characters come that
 * field, a 6-character bin, a 4-character expiry, a 20-character message and a 27-character
 * filler. A reply therefore needs at least 101 or 125 characters, and shorter ones throw from
 * Substring.
 */
namespace PriveNor
{
    public class RespuestaConsultaTarjeta
    {
        private LANConfig Config;
        public string TipoMensaje;
        public string CodigoRespuesta;
        public string MensajeRespuesta;
        public string NumeroTarjeta;
        public string BinTarjeta;
        public string FechaVencimiento;
        public string Filler;
        private string TramaPinPad;

        public RespuestaConsultaTarjeta(LANConfig cfg)
        {
            Config = cfg;
        }

        public void Descomponer(string Trama)
        {
            int TamanoNTEnc = 0;
            int PosEnc = 0;

            TipoMensaje = Trama.Substring(0, 2);
            CodigoRespuesta = Trama.Substring(2, 2);

            // Any other SHA value leaves the width at 0, so the bin is read starting at position
            // 4.
            switch (Config.SHA())
            {
                case (int)PriveNor.LANConfig.ESHA.NoSha:
                    TamanoNTEnc = 40;
                    break;
                case (int)PriveNor.LANConfig.ESHA.SHA1:
                    TamanoNTEnc = 40;
                    break;
                case (int)PriveNor.LANConfig.ESHA.SHA2:
                    TamanoNTEnc = 64;
                    break;
            }

            NumeroTarjeta = Trama.Substring(4, TamanoNTEnc);
            PosEnc = TamanoNTEnc + 4;
            BinTarjeta = Trama.Substring(PosEnc, 6);
            FechaVencimiento = Trama.Substring(PosEnc + 6, 4);
            MensajeRespuesta = Trama.Substring(PosEnc + 10, 20);
            Filler = Trama.Substring(PosEnc + 30, 27);
            TramaPinPad = Trama;
        }

        public string ObtenerTrama()
        {
            return TramaPinPad;
        }
    }
}
