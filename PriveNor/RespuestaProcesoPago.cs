/*
 * Parses a fixed-width response string from the PinPad into public string fields, cutting each
 * field at a fixed offset and length. The only variable-width field is the encrypted card number,
 * whose length depends on the hash mode reported by the LANConfig given to the constructor. The
 * object must be built with a config, then Descomponer must run before its fields or ObtenerTrama
 * are read; until then they are all null. The raw string is kept so callers can get back exactly
 * what was parsed.
 */
using System;

namespace PriveNor
{
    public class RespuestaProcesoPago
    {
        int tam;
        int pos;

        /// <summary>
        /// Only used by Descomponer, through SHA(), to choose the width of the encrypted card
        /// number field.
        /// </summary>
        LANConfig Config;

        /// <summary>
        /// Every public field below is filled by Descomponer as a raw Substring, so values keep
        /// their padding and are not trimmed or converted. The fields follow each other with no
        /// gaps: for example MensajeRespuestaAut covers offsets 8 to 27 and Referencia starts at
        /// 28.
        /// </summary>
        public string TipoMensaje;
        public string CodigoRespuesta;
        public string RedAdquirente;
        public string CodigoRespuestaAut;
        public string MensajeRespuestaAut;
        public string Referencia;
        public string Lote;
        public string Hora;
        public string Fecha;
        public string Autorizacion;
        public string TID;
        public string MID;
        public string Interes;
        public string Publicidad;
        public string CodigoAdquirente;
        public string NombreAdquirente;
        public string Filler1;
        public string ModoLectura;
        public string TarjetaHabiente;
        public string MontoFijo;
        public string AplicacionEMV;
        public string AID;
        public string Criptograma;
        public string PIN;
        public string ARQC;
        public string TVR;
        public string TSI;
        public string NumeroTajeta;
        public string FechaVencimiento;
        public string NumerTarjetaEncriptado;
        public string FillerFinal;

        /// <summary>
        /// Assigned only as the last step of Descomponer, so it stays null before the first
        /// successful call.
        /// </summary>
        string TramaPinPad;

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="cfg">Configuración de la conexión</param>
        public RespuestaProcesoPago(LANConfig cfg)
        {
            // Only stores the configuration; no parsing happens until Descomponer is called.
            Config = cfg;
        }

        /// <summary>
        /// Analiza la trama recibida en la respuesta
        /// </summary>
        /// <param name="Trama">Trama recibida del PinPad</param>
        public void Descomponer(String Trama)
        {
            // Stays 0 if SHA() returns a value none of the cases match. NumerTarjetaEncriptado is
            // then an empty string and FillerFinal is read starting at 423. If Trama is shorter
            // than a field's end, Substring throws ArgumentOutOfRangeException; a null Trama
            // throws NullReferenceException. Because fields are assigned in order, a throw leaves
            // the earlier fields holding values from this Trama and the later ones holding values
            // from the previous call.
            int lenCriptogTarjHabiente = 0;

            /////////////////////////////
            // CAMPO 2              //////
            /////////////////////////////
            this.TipoMensaje = Trama.Substring(0, 2);

            /////////////////////////////
            // CAMPO 3              //////
            /////////////////////////////
            this.CodigoRespuesta = Trama.Substring(2, 2);

            /////////////////////////////
            // CAMPO 4              //////
            /////////////////////////////
            this.RedAdquirente = Trama.Substring(4, 2);

            /////////////////////////////
            // CAMPO 5              //////
            /////////////////////////////
            this.CodigoRespuestaAut = Trama.Substring(6, 2);

            /////////////////////////////
            // CAMPO 6              //////
            /////////////////////////////
            this.MensajeRespuestaAut = Trama.Substring(8, 20);

            /////////////////////////////
            // CAMPO 7              //////
            /////////////////////////////
            this.Referencia = Trama.Substring(28, 6);

            /////////////////////////////
            // CAMPO 8              //////
            /////////////////////////////
            this.Lote = Trama.Substring(34, 6);

            /////////////////////////////
            // CAMPO 9              //////
            /////////////////////////////
            this.Hora = Trama.Substring(40, 6);

            /////////////////////////////
            // CAMPO 10             //////
            /////////////////////////////
            this.Fecha = Trama.Substring(46, 8);

            /////////////////////////////
            // CAMPO 11             //////
            /////////////////////////////
            this.Autorizacion = Trama.Substring(54, 6);

            /////////////////////////////
            // CAMPO 12             //////
            /////////////////////////////
            this.TID = Trama.Substring(60, 8);

            /////////////////////////////
            // CAMPO 13             //////
            /////////////////////////////
            this.MID = Trama.Substring(68, 15);

            /////////////////////////////
            // CAMPO 14             //////
            /////////////////////////////
            this.Interes = Trama.Substring(83, 12);

            /////////////////////////////
            // CAMPO 15             //////
            /////////////////////////////
            this.Publicidad = Trama.Substring(95, 80);

            /////////////////////////////
            // CAMPO 16             //////
            /////////////////////////////
            this.CodigoAdquirente = Trama.Substring(175, 3);

            /////////////////////////////
            // CAMPO 17             //////
            /////////////////////////////
            this.NombreAdquirente = Trama.Substring(178, 30);

            /////////////////////////////
            // CAMPO 18             //////
            /////////////////////////////
            this.Filler1 = Trama.Substring(208, 25);

            /////////////////////////////
            // CAMPO 19             //////
            /////////////////////////////
            this.ModoLectura = Trama.Substring(233, 2);

            /////////////////////////////
            // CAMPO 20             //////
            /////////////////////////////
            this.TarjetaHabiente = Trama.Substring(235, 40);

            /////////////////////////////
            // CAMPO 21             //////
            /////////////////////////////
            this.MontoFijo = Trama.Substring(275, 12);

            /////////////////////////////
            // CAMPO 22             //////
            /////////////////////////////
            this.AplicacionEMV = Trama.Substring(287, 20);

            /////////////////////////////
            // CAMPO 23             //////
            /////////////////////////////
            this.AID = Trama.Substring(307, 20);

            /////////////////////////////
            // CAMPO 24             //////
            /////////////////////////////
            this.Criptograma = Trama.Substring(327, 22);

            /////////////////////////////
            // CAMPO 25             //////
            /////////////////////////////
            this.PIN = Trama.Substring(349, 15);

            /////////////////////////////
            // CAMPO 26             //////
            /////////////////////////////
            this.ARQC = Trama.Substring(364, 16);

            /////////////////////////////
            // CAMPO 27             //////
            /////////////////////////////
            this.TVR = Trama.Substring(380, 10);

            /////////////////////////////
            // CAMPO 28             //////
            /////////////////////////////
            this.TSI = Trama.Substring(390, 4);

            /////////////////////////////
            // CAMPO 29             //////
            /////////////////////////////
            this.NumeroTajeta = Trama.Substring(394, 25);

            /////////////////////////////
            // CAMPO 30             //////
            /////////////////////////////
            this.FechaVencimiento = Trama.Substring(419, 4);

            /////////////////////////////
            // CAMPO 31             //////
            /////////////////////////////
            switch (Config.SHA())
            {
                // Without hashing and with SHA1 the field is 40 characters wide, so a complete
                // Trama needs 423 + 40 + 27 = 490 characters.
                case (int)LANConfig.ESHA.NoSha:
                    lenCriptogTarjHabiente = 40;
                    break;
                case (int)LANConfig.ESHA.SHA1:
                    lenCriptogTarjHabiente = 40;
                    break;
                // SHA2 widens the field to 64 characters, so a complete Trama needs 423 + 64 + 27
                // = 514 characters.
                case (int)LANConfig.ESHA.SHA2:
                    lenCriptogTarjHabiente = 64;
                    break;
            }
            // Offset 423 is where FechaVencimiento ends (419 + 4), so this field starts right
            // after it.
            this.NumerTarjetaEncriptado = Trama.Substring(423, lenCriptogTarjHabiente);

            /////////////////////////////
            // CAMPO 32             //////
            /////////////////////////////
            this.FillerFinal = Trama.Substring(lenCriptogTarjHabiente + 423, 27);

            // Saved only after every field has been cut, so the stored string always matches a
            // parse that ran to the end.
            TramaPinPad = Trama;
        }

        /// <summary>
        /// Retorna la trama completa recibida del PinPad
        /// </summary>
        public string ObtenerTrama()
        {
            // Returns null if Descomponer has not yet completed successfully.
            return TramaPinPad;
        }
    }
}
