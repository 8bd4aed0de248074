/*
 * Splits a card read reply at fixed offsets: type 0-1, code 2-3, current and deferred networks at
 * 4 and 5, a 25-character card number at 6-30 and the expiry at 31-34. The encrypted field starts
 * at 35 and is 40 characters wide for NoSha or SHA1 and 64 for SHA2. A 20-character message and a
 * 27-character filler follow, so replies need 122 or 146 characters. When PPA records exist,
 * LAN.LecturaTarjeta fills these fields directly, and ObtenerTrama then returns null.
 */
namespace PriveNor
{
    public class RespuestaLecturaTarjeta
    {
        private LANConfig Config;
        public string TipoMensaje;
        public string CodigoRespuesta;
        public string RedAdquirienteCorriente;
        public string RedAdquirienteDiferido;
        public string NumeroTarjeta;
        public string FechaVencimiento;
        public string NumeroTarjetaEncriptado;
        public string MensajeRespuesta;
        public string Filler;
        public string BinTarjeta;
        private string TramaPinPad;

        public RespuestaLecturaTarjeta(LANConfig cfg)
        {
            Config = cfg;
        }

        public void Descomponer(string Trama)
        {
            int TamanoNTEnc = 0;
            int PosEnc = 0;

            TipoMensaje = Trama.Substring(0, 2);
            CodigoRespuesta = Trama.Substring(2, 2);
            RedAdquirienteCorriente = Trama.Substring(4, 1);
            RedAdquirienteDiferido = Trama.Substring(5, 1);
            NumeroTarjeta = Trama.Substring(6, 25);
            FechaVencimiento = Trama.Substring(31, 4);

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

            NumeroTarjetaEncriptado = Trama.Substring(35, TamanoNTEnc);
            PosEnc = TamanoNTEnc + 35;
            MensajeRespuesta = Trama.Substring(PosEnc, 20);
            Filler = Trama.Substring(PosEnc + 20, 27);
            //Extras
            BinTarjeta = NumeroTarjeta.Substring(0, 6);
            TramaPinPad = Trama;
        }

        public string ObtenerTrama()
        {
            return TramaPinPad;
        }
    }
}
