/*
 * Runs request and reply exchanges with a peer over TCP. Each public operation builds a request
 * frame with an Envio object, records it in TramaEnviada, sends it through EnviarTrama and parses
 * the reply into the matching Respuesta object. EnviarTrama appends a security component and a
 * four-digit hex length prefix, opens one TCP connection per request, reads until the prefixed
 * length has arrived, and strips framing before the reply is parsed. Construction must run
 * InicializarLog first, because every method logs through _Config.Log(), which is unset until
 * then. Every public operation catches all exceptions, logs them and returns null instead of
 * throwing.
 */
using System;
using System.Configuration;
using System.Text;
using System.Net.Sockets;

namespace PriveNor
{
    public class LAN
    {
        /// <summary>
        /// Connection settings and the shared LogEventos. The same object is handed to every Envio
        /// and Respuesta built here; the response parsers read the SHA setting from it.
        /// </summary>
        private LANConfig _Config;
        /// <summary>
        /// Last request frame built by a public operation, before the security component and length
        /// prefix are added. It is set before sending, so it keeps the frame even when the exchange
        /// then fails.
        /// </summary>
        private string TramaEnviada;
        /// <summary>
        /// Same LogEventos instance that InicializarLog hands to _Config. Whether it writes to a
        /// file is decided once, at construction.
        /// </summary>
        private LogEventos Log;
        private string GrabaLog;
        /// <summary>
        /// PPA table loaded at construction. A non-empty Bines list switches LecturaTarjeta to its
        /// emulated path.
        /// </summary>
        private clsLeerPPA ppa; 
       
        /// <summary>
        /// SHA is compared by the response parsers against the integer values of LANConfig.ESHA, so
        /// 0, 1 or 2 select the known card-field widths.
        /// </summary>
        public LAN(string IP, int Puerto, int TimeOut, string MID, string TID, string CajaID, int Version, int SHA)
        {
            _Config = new LANConfig(IP, Puerto, TimeOut, MID, TID, CajaID, Version, SHA);
            // Must come before the logging call below, because _Config.Log() returns null until
            // InicializarLog calls SetLogEventos.
            InicializarLog();
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "Iniciando configuración por parámetros: IP: " + IP + " - Puerto: " + Puerto + " - MID: " + MID + " - TID: " + TID + " - CajaID: " + CajaID + " - Version: " + Version + " - TimeOut: " + TimeOut, DateTime.Now, ""));
        }

        /// <summary>
        /// Uses the given config object as it is. InicializarLog replaces any LogEventos already
        /// set on it, so a LANConfig shared between LAN instances ends up with the log of the last
        /// LAN built.
        /// </summary>
        public LAN(LANConfig cfg)
        {
            _Config = cfg;
            InicializarLog();
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "Iniciando configuración por objeto: IP: " + cfg.IP() + " - Puerto: " + cfg.Puerto() + " - MID: " + cfg.MID() + " - TID: " + cfg.TID() + " - CajaID: " + cfg.CajaID() + " - Version: " + cfg.Version() + " - TimeOut: " + cfg.TimeOut(), DateTime.Now, ""));
        }

        /// <summary>
        /// Appends the component from clsComponenteSeguridad, then prefixes the length of message
        /// plus component, so the prefix does not count its own four characters. For example, an
        /// 88-character message plus component gets the prefix "0058", and 92 characters are sent.
        /// </summary>
        private string CompletaTrama(string Trama)
        {
            clsComponenteSeguridad Componente = new clsComponenteSeguridad();
            string TramaFinal = Trama + Componente.GenerarComponente();

            TramaFinal = HexSize(TramaFinal) + TramaFinal;

            return TramaFinal;
        }

        /// <summary>
        /// Sends the basic configuration query and parses the reply. A socket failure makes
        /// EnviarTrama return an empty string, which Descomponer cannot split. That error, like any
        /// other, is logged here and the method returns null.
        /// </summary>
        public RespuestaConfiguracionBasica ConsultaConfiguracionBasica()
        {
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CB: Iniciando proceso...", DateTime.Now, ""));
            EnvioConsultaConfiguracionBasica Envio = new EnvioConsultaConfiguracionBasica(_Config);
            RespuestaConfiguracionBasica Respuesta = new RespuestaConfiguracionBasica(_Config);

            try
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CB: Objetos inicializados...", DateTime.Now, ""));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CB: Generando trama...", DateTime.Now, ""));
                String TramaCB = Envio.ObtenerTrama();
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CB: Trama generada: " + TramaCB, DateTime.Now, ""));
                // Recorded before sending, so ObtenerTramaEnviada returns this request even if the
                // exchange throws.
                TramaEnviada = TramaCB;

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CB: Enviando Trama...", DateTime.Now, ""));
                Respuesta.Descomponer(EnviarTrama(TramaCB));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CB: Resultado: " + Respuesta.ObtenerTrama(), DateTime.Now, ""));
            }
            catch (Exception ex)
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Error, "CB: Error en proceso: " + ex.Message, DateTime.Now, ""));
                Respuesta = null;
            }

            return Respuesta;
        }

        /// <summary>
        /// Sends a card query and parses the reply, using the SHA setting to size the card field.
        /// LecturaTarjeta also calls this method, and then this method overwrites TramaEnviada with
        /// its own frame.
        /// </summary>
        public RespuestaConsultaTarjeta ConsultaTarjeta()
        {
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CT: Iniciando proceso...", DateTime.Now, ""));
            EnvioConsultaTarjeta Envio = new EnvioConsultaTarjeta(_Config);
            RespuestaConsultaTarjeta Respuesta = new RespuestaConsultaTarjeta(_Config);

            try
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CT: Objetos inicializados...", DateTime.Now, ""));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CT: Generando trama...", DateTime.Now, ""));
                String TramaCT = Envio.ObtenerTrama();
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CT: Trama generada: " + TramaCT, DateTime.Now, ""));
                TramaEnviada = TramaCT;
                
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CT: Enviando Trama...", DateTime.Now, ""));
                Respuesta.Descomponer(EnviarTrama(TramaCT));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CT: Resultado: " + Respuesta.TipoMensaje + " - Código: " + Respuesta.CodigoRespuesta + " - Mensaje: " + Respuesta.MensajeRespuesta, DateTime.Now, ""));
            }
            catch (Exception ex)
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Error, "CT: Error en proceso: " + ex.Message, DateTime.Now, ""));
                Respuesta = null;
            }

            return Respuesta;
        }

        /// <summary>
        /// Completes the frame, sends it as ASCII over a new TCP connection and returns the reply
        /// with its framing removed. If connecting, writing or reading fails, the error is logged
        /// here and not rethrown, and the method returns an empty string. Callers then fail inside
        /// Descomponer and return null.
        /// </summary>
        private string EnviarTrama(string Trama)
        {
            String TramaCompleta = "";
            String Respuesta = "";

            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "Env: Completando trama...", DateTime.Now, ""));
            TramaCompleta = CompletaTrama(Trama);
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "Env: Trama completada...", DateTime.Now, ""));

            TcpClient Cliente = null;
            try
            {
                // The TcpClient constructor connects synchronously. A refused or unreachable
                // endpoint throws here and goes straight to the catch.
                Cliente = new TcpClient(_Config.IP(), _Config.Puerto());
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "Env: Creando conexión TCP...", DateTime.Now, ""));

                NetworkStream NStream = Cliente.GetStream();
                // ReadTimeout is in milliseconds. A read that waits longer throws an IOException,
                // which ends the exchange with an empty result.
                NStream.ReadTimeout = _Config.TimeOut();

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "Env: Obteniendo bytes de envío...", DateTime.Now, ""));
                // ASCII uses one byte per character, so the hex length prefix matches the byte
                // count sent. Any non-ASCII character is replaced with '?'.
                byte[] TCPPorEnviar = Encoding.ASCII.GetBytes(TramaCompleta);

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "Env: Escribiendo datos TCP...", DateTime.Now, ""));
                NStream.Write(TCPPorEnviar, 0, TCPPorEnviar.Length);

                // Buffer size follows the socket's receive buffer size. The loop below stops when
                // the buffer is full, so a longer reply is cut off at that size.
                Byte[] TCPPorRecibir = new Byte[Cliente.ReceiveBufferSize];

                // Reads until the four-digit hex length prefix and all it counts have arrived, so a
                // reply split across TCP segments arrives whole.
                int BytesLeidos = NStream.Read(TCPPorRecibir, 0, Cliente.ReceiveBufferSize);
                int Leidos = BytesLeidos;
                // Continues while the last read returned data, the buffer has room, and either the
                // prefix is incomplete or fewer than 4 plus the prefixed count bytes have arrived.
                // The BytesLeidos < 4 test short-circuits, so the prefix is parsed only once four
                // bytes exist. Example: a reply starting "0030" needs 4 + 48 = 52 bytes, so after
                // a first read of 20 the loop reads again until it has 52. A read of 0 means the
                // peer closed. A non-hex prefix makes Convert.ToInt32 throw into the catch.
                while (Leidos > 0 && BytesLeidos < TCPPorRecibir.Length && (BytesLeidos < 4 || BytesLeidos < 4 + Convert.ToInt32(Encoding.ASCII.GetString(TCPPorRecibir, 0, 4), 16)))
                {
                    Leidos = NStream.Read(TCPPorRecibir, BytesLeidos, TCPPorRecibir.Length - BytesLeidos);
                    BytesLeidos += Leidos;
                }
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "Env: Bytes leídos TCP...", DateTime.Now, ""));
                // Decodes only the bytes actually read, not the whole buffer.
                Respuesta = Encoding.ASCII.GetString(TCPPorRecibir, 0, BytesLeidos);
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "Env: Transformando respuesta...", DateTime.Now, ""));

                NStream.Close();
                Cliente.Close();

                // A reply longer than 32 characters loses its four-character prefix and its last
                // 28 characters: 100 characters yield characters 4 to 71, 68 in all. A shorter
                // reply is returned unchanged, prefix included.
                if (Respuesta.Length > 32)
                {
                    Respuesta = Respuesta.Substring(4, Respuesta.Length - 32);
                }
            }
            catch (Exception ex)
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Error, "Error en escritura/lectura TCP: " + ex.Message, DateTime.Now, ""));
            }
            finally
            {
                // Closes the client when an exception skipped the close above. A second Close on
                // an already closed client has no further effect.
                if (Cliente != null) Cliente.Close();
            }

            return Respuesta;
        }

        /// <summary>
        /// Gives the length in uppercase hex, left-padded with zeros to four digits: 300 characters
        /// gives "12C", then "012C". PadLeft never truncates, so lengths above 65535 give five
        /// digits.
        /// </summary>
        private string HexSize(string trama)
        {
            return trama.Length.ToString("X").PadLeft(4, '0');
        }

        /// <summary>
        /// Returns the frame recorded by the most recent public operation, or null before any
        /// operation has run.
        /// </summary>
        public string ObtenerTramaEnviada()
        {
            return TramaEnviada;
        }

        /// <summary>
        /// Reads the GrabaLog app setting from the configuration file at the assembly's location.
        /// Only the value "1" turns on file logging; any other value keeps events in memory only.
        /// It then loads the PPA table and logs its version and record count.
        /// </summary>
        private void InicializarLog()
        {
            String LogFile = ConfigurationManager.OpenExeConfiguration(this.GetType().Assembly.Location).AppSettings.Settings["GrabaLog"].Value;
            if (LogFile != "1")
            {
                Log = new LogEventos(false);
            }
            else
            {
                Log = new LogEventos(true);
            }
            // From here on _Config.Log() is non-null. Each new LogEventos also clears the event
            // list shared by all instances.
            _Config.SetLogEventos(Log);

            //Carga PPA
            ppa = new clsLeerPPA();
            ppa.CargarArchivo();
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "Archivo PPA versión " + ppa.Ver + " cargado con " + ppa.Bines.Count + " registros.", DateTime.Now, ""));
        }

        /// <summary>
        /// Reads a card. With PPA records loaded, it does not send the LT frame: it runs
        /// ConsultaTarjeta, picks the network from the PPA record for the card's bin and builds an
        /// LT-shaped response by hand. Without PPA records, it sends the LT frame and parses the
        /// reply. Any failure returns null.
        /// </summary>
        public RespuestaLecturaTarjeta LecturaTarjeta()
        {
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "LT: Iniciando proceso...", DateTime.Now, ""));
            EnvioLecturaTarjeta Envio = new EnvioLecturaTarjeta(_Config);
            RespuestaLecturaTarjeta Respuesta = new RespuestaLecturaTarjeta(_Config);

            try
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "LT: Objetos inicializados...", DateTime.Now, ""));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "LT: Generando trama...", DateTime.Now, ""));
                String TramaLT = Envio.ObtenerTrama();
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "LT: Trama generada: " + TramaLT, DateTime.Now, ""));
                TramaEnviada = TramaLT;

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "LT: Enviando Trama...", DateTime.Now, ""));

                //Lectura tarjeta seleccionando red
                if (ppa.Bines.Count != 0)
                {
                    // In this branch the TramaLT built above is never sent, and ConsultaTarjeta
                    // replaces TramaEnviada with the CT frame. A null CT result or a non-numeric
                    // BinTarjeta throws in the lines below and ends in the catch.
                    _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "LT: Con archivo PPA...", DateTime.Now, ""));

                    //Obtiene bin completo haceindo un CT. Sin red mandada se acepta
                    PriveNor.RespuestaConsultaTarjeta RespuestaCT = ConsultaTarjeta();

                    //Obtiene red segun bin
                    RegistrosPPA RegistroMandar = ppa.getRedPPA(int.Parse(RespuestaCT.BinTarjeta));
                    string RedMandar = RegistroMandar.RedCorriente;

                    //Resultado del LT Emulado
                    Respuesta.TipoMensaje = "LT";
                    // Fields are copied from the CT reply rather than parsed. Descomponer is never
                    // called, so Respuesta.ObtenerTrama() stays null on this path.
                    Respuesta.CodigoRespuesta = RespuestaCT.CodigoRespuesta;
                    Respuesta.RedAdquirienteCorriente = RedMandar;
                    Respuesta.RedAdquirienteDiferido = "1";
                    // The six-digit bin plus ten X characters makes a 16-character masked number.
                    // The encrypted field takes the CT reply's NumeroTarjeta, which that parser
                    // reads from the encrypted card position.
                    Respuesta.NumeroTarjeta = RespuestaCT.BinTarjeta + "XXXXXXXXXX";
                    Respuesta.FechaVencimiento = RespuestaCT.FechaVencimiento;
                    Respuesta.NumeroTarjetaEncriptado = RespuestaCT.NumeroTarjeta;
                    Respuesta.MensajeRespuesta = RespuestaCT.MensajeRespuesta;
                    Respuesta.BinTarjeta = RespuestaCT.BinTarjeta;
                    Respuesta.Filler = ppa.Ver; //Entrega la versión del archivo ppa

                    _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "LT: Transformación a LT y PPA, registro PPA usado: " + RegistroMandar.ID, DateTime.Now, ""));
                }
                else //Lectura tarjeta "normal", sin red seleccionada
                {
                    _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "LT: Sin archivo PPA...", DateTime.Now, ""));
                    // Normal path: the LT frame is sent and the reply is split by
                    // RespuestaLecturaTarjeta.Descomponer.
                    Respuesta.Descomponer(EnviarTrama(TramaLT));
                }

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "LT: Resultado: " + Respuesta.TipoMensaje + " - Código: " + Respuesta.CodigoRespuesta + " - Red: " + Respuesta.RedAdquirienteCorriente + " - Mensaje: " + Respuesta.MensajeRespuesta, DateTime.Now, ""));
            }
            catch (Exception ex)
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Error, "LT: Error en proceso: " + ex.Message, DateTime.Now, ""));
                Respuesta = null;
            }

            return Respuesta;
        }

        /// <summary>
        /// Sends the caller's payment request exactly as given. ProcesoPago, by contrast, first
        /// overwrites MID, TID and CID from the configuration. Returns null on any failure.
        /// </summary>
        public RespuestaProcesoPago PagoCorriente(EnvioProcesoPago envio)
        {
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Iniciando proceso...", DateTime.Now, ""));
            RespuestaProcesoPago Respuesta = new RespuestaProcesoPago(_Config);

            try
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Objetos inicializados...", DateTime.Now, ""));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Generando trama...", DateTime.Now, ""));
                String TramaPP = envio.ObtenerTrama();
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Trama generada: " + TramaPP, DateTime.Now, ""));
                TramaEnviada = TramaPP;

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Enviando Trama...", DateTime.Now, ""));
                Respuesta.Descomponer(EnviarTrama(TramaPP));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Resultado: " + Respuesta.ObtenerTrama(), DateTime.Now, ""));
            }
            catch (Exception ex)
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Error, "PC: Error en proceso: " + ex.Message, DateTime.Now, ""));
                Respuesta = null;
            }

            return Respuesta;
        }

        /// <summary>
        /// Builds its own update request from the configuration, sends it and parses the reply.
        /// Returns null on any failure.
        /// </summary>
        public RespuestaProcesoActualizacion ProcesoActualizacion()
        {
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PA: Iniciando proceso...", DateTime.Now, ""));
            EnvioProcesoActualizacion Envio = new EnvioProcesoActualizacion(_Config);
            RespuestaProcesoActualizacion Respuesta = new RespuestaProcesoActualizacion(_Config);

            try
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PA: Objetos inicializados...", DateTime.Now, ""));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PA: Generando trama...", DateTime.Now, ""));
                String TramaPA = Envio.ObtenerTrama();
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PA: Trama generada: " + TramaPA, DateTime.Now, ""));
                TramaEnviada = TramaPA;

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PA: Enviando Trama...", DateTime.Now, ""));
                Respuesta.Descomponer(EnviarTrama(TramaPA));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PA: Resultado: " + Respuesta.ObtenerTrama(), DateTime.Now, ""));
            }
            catch (Exception ex)
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Error, "PA: Error en proceso: " + ex.Message, DateTime.Now, ""));
                Respuesta = null;
            }

            return Respuesta;
        }

        /// <summary>
        /// Sends a caller-built pin pad configuration request as given and parses the reply.
        /// Returns null on any failure.
        /// </summary>
        public RespuestaProcesoConfigPinPad ProcesoConfigPinPad(EnvioProcesoConfigPinPad envio)
        {
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CP: Iniciando proceso...", DateTime.Now, ""));
            RespuestaProcesoConfigPinPad Respuesta = new RespuestaProcesoConfigPinPad(_Config);

            try
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CP: Objetos inicializados...", DateTime.Now, ""));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CP: Generando trama...", DateTime.Now, ""));
                String TramaCP = envio.ObtenerTrama();
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CP: Trama generada: " + TramaCP, DateTime.Now, ""));
                TramaEnviada = TramaCP;

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CP: Enviando Trama...", DateTime.Now, ""));
                Respuesta.Descomponer(EnviarTrama(TramaCP));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "CP: Resultado: " + Respuesta.ObtenerTrama(), DateTime.Now, ""));
            }
            catch (Exception ex)
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Error, "CP: Error en proceso: " + ex.Message, DateTime.Now, ""));
                Respuesta = null;
            }

            return Respuesta;
        }

        /// <summary>
        /// Sends a caller-built control request as given and parses the reply. Its log entries
        /// carry the "PC:" prefix that PagoCorriente also uses.
        /// </summary>
        public RespuestaProcesoControl ProcesoControl(EnvioProcesoControl envio)
        {
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Iniciando proceso...", DateTime.Now, ""));
            RespuestaProcesoControl Respuesta = new RespuestaProcesoControl(_Config);

            try
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Objetos inicializados...", DateTime.Now, ""));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Generando trama...", DateTime.Now, ""));
                String TramaPC = envio.ObtenerTrama();
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Trama generada: " + TramaPC, DateTime.Now, ""));
                TramaEnviada = TramaPC;

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Enviando Trama...", DateTime.Now, ""));
                Respuesta.Descomponer(EnviarTrama(TramaPC));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PC: Resultado: " + Respuesta.ObtenerTrama(), DateTime.Now, ""));
            }
            catch (Exception ex)
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Error, "PC: Error en proceso: " + ex.Message, DateTime.Now, ""));
                Respuesta = null;
            }

            return Respuesta;
        }

        /// <summary>
        /// Overwrites MID, TID and CID on the caller's envio object with the configured values
        /// before building the frame, so the caller's object has changed after the call. Returns
        /// null on any failure.
        /// </summary>
        public RespuestaProcesoPago ProcesoPago(EnvioProcesoPago envio)
        {
            _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PP: Iniciando proceso...", DateTime.Now, ""));
            RespuestaProcesoPago Respuesta = new RespuestaProcesoPago(_Config);

            try
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PP: Obteniendo datos desde configuración...", DateTime.Now, ""));
                envio .MID = _Config.MID();
                envio.TID = _Config.TID();
                envio.CID = _Config.CajaID();
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PP: Objetos inicializados - MID: " + envio.MID + " - TID: " + envio.TID + " - CajaID: " + envio.CID, DateTime.Now, ""));

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PP: Generando trama...", DateTime.Now, ""));
                String TramaPP = envio.ObtenerTrama();
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PA: Trama generada: " + TramaPP, DateTime.Now, ""));
                TramaEnviada = TramaPP;

                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PA: Enviando Trama...", DateTime.Now, ""));
                Respuesta.Descomponer(EnviarTrama(TramaPP));
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Informativo, "PP: Resultado: " + Respuesta.ObtenerTrama(), DateTime.Now, ""));
            }
            catch (Exception ex)
            {
                _Config.Log().agregarEvento(new LogEventos.Evento(LogEventos.ETipoEvento.Error, "PP: Error en proceso: " + ex.Message, DateTime.Now, ""));
                Respuesta = null;
            }

            return Respuesta;
        }
    }
}
