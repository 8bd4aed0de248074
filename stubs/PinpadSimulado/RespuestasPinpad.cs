// Pinpad simulado: logica de respuestas. El pinpad es un dispositivo que estas maquinas no tienen;
// esta clase arma los cuerpos de respuesta con el formato que leen las clases Respuesta* de PriveNor
// y RgFunciones, calculados de la trama recibida y de los datos de la tarjeta puestos aqui.
using System;
using System.Security.Cryptography;
using System.Text;

namespace PinpadSimulado
{
    public static class RespuestasPinpad
    {
        // Tarjeta presente en el pinpad; vacia es sin tarjeta.
        public static string Tarjeta = "";
        public static string Vencimiento = "";
        public static string TarjetaHabiente = "";
        // Como LANConfig.ESHA: 0 y 1 dan SHA-1 en hex (40), 2 SHA-256 en hex (64).
        public static int TipoHash = 1;

        // Lote y referencia que cuenta el pinpad; el cierre de control abre un lote nuevo.
        public static int Lote = 1;
        public static int Referencia = 0;
        private static int Autorizacion = 0;
        private static readonly object Bloqueo = new object();

        public static string Responder(string Trama)
        {
            lock (Bloqueo)
            {
                string Tipo = Trama.Length >= 2 ? Trama.Substring(0, 2) : Trama.PadRight(2);
                bool ConTarjeta = Tarjeta != "";
                string Codigo = ConTarjeta ? "00" : "01";
                string Mensaje = ConTarjeta ? "APROBADO" : "TARJETA NO LEIDA";
                string Tarj = ConTarjeta ? Tarjeta : "";
                string Venc = ConTarjeta ? Vencimiento : "";
                string Hash = ConTarjeta ? Cifrar(Tarjeta) : new string(' ', TipoHash == 2 ? 64 : 40);

                switch (Tipo)
                {
                    case "CB":
                        return "CB00" + "PINPAD SIMULADO 1.0" + new string(' ', 15);
                    case "CT":
                        return "CT" + Codigo + Hash + Campo(Tarj, 6) + Campo(Venc, 4) + Campo(Mensaje, 20) + new string(' ', 27);
                    case "LT":
                        // Red corriente y diferida en "0": el pinpad deja la red a la caja.
                        return "LT" + Codigo + "00" + Campo(Tarj, 25) + Campo(Venc, 4) + Hash + Campo(Mensaje, 20) + new string(' ', 27);
                    case "PA":
                        return "PA0000" + Campo("ACTUALIZADO", 20);
                    case "CP":
                        if (Trama.Length < 137) break;
                        return "CP00" + Campo("IP " + Trama.Substring(2, 15).Trim(), 20);
                    case "PC":
                        string Cerrado = Lote.ToString().PadLeft(6, '0');
                        Lote++;
                        Referencia = 0;
                        return "PC0000" + Campo("CIERRE LOTE " + Cerrado, 20);
                    case "PP":
                        if (Trama.Length < 145) break;
                        return Pago(Trama, ConTarjeta, Codigo, Mensaje, Tarj, Venc, Hash);
                }
                return Tipo + "99" + Campo("TRAMA NO RECONOCIDA", 20) + new string(' ', 27);
            }
        }

        /// <summary>
        /// Trama de pago: red en 4, referencia en 96, hora en 102, fecha en 108, autorizacion en 116,
        /// MID en 122 y TID en 137. La anulacion (03) devuelve la autorizacion que trae.
        /// </summary>
        private static string Pago(string Trama, bool ConTarjeta, string Codigo, string Mensaje, string Tarj, string Venc, string Hash)
        {
            string Ref = "", Aut = "";
            if (ConTarjeta)
            {
                Referencia++;
                Autorizacion++;
                Ref = Referencia.ToString().PadLeft(6, '0');
                Aut = Trama.Substring(2, 2) == "03" ? Trama.Substring(116, 6) : Autorizacion.ToString().PadLeft(6, '0');
            }
            return "PP" + Codigo + "0" + Trama.Substring(4, 1) + Codigo + Campo(Mensaje, 20) + Ref.PadLeft(6) +
                   Lote.ToString().PadLeft(6, '0') + Trama.Substring(102, 6) + Trama.Substring(108, 8) + Campo(Aut, 6) +
                   Trama.Substring(137, 8) + Trama.Substring(122, 15) + "000000000000" + new string(' ', 80) +
                   "001" + Campo("PINPAD SIMULADO", 30) + Campo(ConTarjeta ? "VISA" : "", 25) + "05" +
                   Campo(ConTarjeta ? TarjetaHabiente : "", 40) + "000000000000" + new string(' ', 20 + 20 + 22 + 15 + 16 + 10 + 4) +
                   Campo(Tarj, 25) + Campo(Venc, 4) + Hash + new string(' ', 27);
        }

        private static string Campo(string Dato, int Largo)
        {
            return Dato.Length > Largo ? Dato.Substring(0, Largo) : Dato.PadRight(Largo);
        }

        private static string Cifrar(string Dato)
        {
            HashAlgorithm Algoritmo = TipoHash == 2 ? (HashAlgorithm)SHA256.Create() : SHA1.Create();
            return CajaPinpad.ProcessData.byte2hex(Algoritmo.ComputeHash(Encoding.ASCII.GetBytes(Dato)));
        }
    }
}
