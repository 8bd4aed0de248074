/*
 * Connects a point-of-sale client to a SOAP web service and to a card pinpad, keeping all
 * configuration and transaction state in public fields of one shared instance. EstablecerServicio
 * must run first to build the service client. ConfigurarTerminal then loads station, company,
 * licence, BIN ranges and network hosts into those fields, and later pinpad calls read them.
 * LeerTarjeta picks the acquiring network from the BIN table, Autorizar sends the payment frame,
 * cuts the fixed-width reply with ProcesarRespuesta and records the result as SQL through the
 * service, and ProcesoControl closes lots. pVersionPP picks the pinpad protocol (0 legacy sender,
 * 2 LAN object built from cfg, 3 hashed frame over Conexion), and SQL that cannot reach the
 * service is dumped to a file that ProcesarTrx replays before the next authorization.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Windows.Forms;
using ClsRgDbConn;
using RenraLia.DorvaNor;
using CajaPinpad;


namespace RenraLia
{
    /// <summary>
    /// Every method reads or writes the shared public fields below, so the order of calls matters:
    /// values such as pRed, pAdqCor, pAdqDif, pMidRed1, pSecRed1 or pRutaBines used by one method
    /// are set by another that must run earlier on the same instance.
    /// </summary>
    public class RgFunciones
    {
        /// <summary>
        /// Created only by EstablecerServicio; every service-backed method dereferences it without
        /// a check, so calling any of them before EstablecerServicio throws NullReferenceException.
        /// </summary>
        private ServiciosRGClient p_ServicioRG = null;
        /// <summary>
        /// Built by ConfigurarTerminal and rebuilt by Autorizar and ProcesoControl on their
        /// version-2 paths; ConfigurarPinpad, LeerTarjeta and ConsultarTarjeta read it for pinpad
        /// version 2 without building it themselves, so one of those three must have run first.
        /// </summary>
        public PriveNor.LANConfig cfg;
        public PriveNor.RespuestaProcesoConfigPinPad RespLan;
        /// <summary>
        /// Folder of the running assembly, obtained by cutting the assembly's full path at its last
        /// directory separator; for a path folder\lib.dll the value is folder.
        /// </summary>
        private readonly string CurrentDirectory = System.Reflection.Assembly.GetExecutingAssembly().Location.Substring(0, System.Reflection.Assembly.GetExecutingAssembly().Location.LastIndexOf(Path.DirectorySeparatorChar));
        private readonly ClsRgDbConn.RgDbConn FuncionesRG = new ClsRgDbConn.RgDbConn();
        /// <summary>
        /// Backing field for Instancia; stays null until the first access to that property.
        /// </summary>
        private static RgFunciones instance;
        //Datos de Enviroment
        public string pEstacion;
        public string pRespuesta;
        public string pOperacion;
        public string pLinea;
        public string pEmpresa;
        public string pEmpresaEnc;
        public string pLicencia;
        public string pLicenciaEnc;
        public string pRspCodigo;
        public string pRspMensaje;
        public string pRspMsgAdicional;
        //
        public string pRazonSocial;
        public string pDireccion;
        public string pTelefono;
        public bool pProcesadorTC;
        public bool pLogEmpresa;
        //
        public string pIpEstacion;
        public string pPinpadIP;
        public int pPuertoPP;
        public int pVersionPP;
        public int pVersionEnc;
        public string pPinpadSN;
        public string pPinpadGW;
        public string pStrHostName;
        public string pMidRed1;
        public string pTidRed1;
        public int pLoteRed1;
        public int pSecRed1;
        public string pMidRed2;
        public string pTidRed2;
        public int pLoteRed2;
        public int pSecRed2;
        public int pPuertoPinpad;
        public int pTimeoutPinpad;
        public string pParamPinpad;
        public string pRuc;
        public int pLogEstacion;
        public int pLog;
        public string pCodigoMedianet;
        public string pSetting;
        public string pRutaConfig;
        public string pAdqCor;
        public string pAdqDif;
        public int pForceUpdate;
        public string pHostPRed1;
        public string pHostSRed1;
        public string pHostPRed2;
        public string pHostSRed2;
        public int pPortPRed1;
        public int pPortSRed1;
        public int pPortPRed2;
        public int pPortSRed2;
        public string pRed;
        public string pRutaCaptura;
        public string pCodMnet;
        /// <summary>
        /// RangoBines columns, filled by GenerarBines as strings: 0 first BIN of the range, 1 last
        /// BIN, 2 network for regular purchases, 3 network for deferred purchases, 4 card type.
        /// Only rows up to index registrosbines are meaningful, and the array has room for 4000
        /// rows, so a longer list from the service makes GenerarBines throw
        /// IndexOutOfRangeException.
        /// </summary>
        public string[] RR = null;
        public string[,] RangoBines = new string[4000, 5];

        /// <summary>
        /// Index of the last filled RangoBines row, not a count: with ten ranges loaded it holds 9,
        /// which is why BuscaBinesCor and BuscaBinesDif loop with &lt;= rather than &lt;.
        /// </summary>
        public int registrosbines;
        public string pEstado;
        public string pRutaBines;
        public string binding;
        public string address;
        /// <summary>
        /// Every LeerConfigAplicacion call in this class writes into this one field, so it holds
        /// whichever folder was read last: the log folder, the dump folder or the BIN folder,
        /// depending on the most recent call.
        /// </summary>
        public string pRutaLog;

        /// <summary>
        /// When true, station reads and writes use the V2 service calls, which also carry the
        /// pinpad listening port, the pinpad protocol version and the encryption version.
        /// </summary>
        public bool Version2 = true;

        /// <summary>
        /// Legacy pinpad sender used only by ConfigurarPinpad; LeerTarjeta, ConsultarTarjeta,
        /// Autorizar and ProcesoControl each create a local instance with the same name instead.
        /// </summary>
        Trx.Messaging.Envio mienvio = new Trx.Messaging.Envio();

        /// <summary>
        /// Procedimiento Privado para RgFunciones
        /// </summary>
        private RgFunciones()
        {
        }
        /// <summary>
        /// Returns the single shared instance, creating it on first access; since the constructor
        /// is private, all callers work on the same fields and the same service client.
        /// </summary>
        public static RgFunciones Instancia
        {
            get
            {
                if (instance == null)
                {
                    instance = new RgFunciones();
                }
                return instance;
            }
        }
        /// <summary>
        /// Funcion que Inicia la Comunicacion con el Servicio Web
        /// </summary>
        /// <param name="iRuta">Direccion URL del Servicio Web</param>
        /// <returns></returns>
        public string EstablecerServicio(string iRuta)
        {
            // Both message size limits are raised to int.MaxValue so large replies, such as the
            // full BIN list, are not rejected by the binding's smaller defaults. Any previous
            // client is replaced. No request is sent here, so the method returns "ok" once the
            // client object exists and an unreachable address only shows up on the first service
            // call.
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            EndpointAddress endpointAddress = new EndpointAddress(iRuta);
            p_ServicioRG = new ServiciosRGClient(binding, endpointAddress);
            return "ok";
        }
        /// <summary>
        /// Sets pEstacion without any lookup; ProcesarTrx and Autorizar pass this value to the
        /// service with every SQL statement, so it must be set before them when ConfigurarTerminal
        /// is not used.
        /// </summary>
        public void EstablecerEstacion (string iEstacion)
        {
            pEstacion = iEstacion;
        }


        /// <summary>
        /// Returns the service's ListarBines array typed as object; the outcome text comes back
        /// through the ref parameter, which shadows the pRespuesta field, so the field is left
        /// untouched.
        /// </summary>
        public object LeerRangoBines(string iEstacion, ref string pRespuesta)
        {
            ListarBines[] rConjuntoBines = p_ServicioRG.LeerBines(iEstacion, ref pRespuesta);
            return rConjuntoBines;
        }

        /// <summary>
        /// Passes the range straight to the service with no local checks; the service's answer is
        /// both stored in pRespuesta and returned.
        /// </summary>
        public string GrabarRangoBines(string iEstacion, int iBinInicial, int iBinFinal, int iRedCorriente, int iRedDiferido, string iMarca, string iTipoTarjeta)
        {
            pRespuesta = p_ServicioRG.GrabarBines(iEstacion, iBinInicial, iBinFinal, iRedCorriente, iRedDiferido, iMarca, iTipoTarjeta);
            return pRespuesta;
        }

        /// <summary>
        /// Same pattern as GrabarRangoBines: no validation here, the service answer is kept in
        /// pRespuesta and returned.
        /// </summary>
        public string EliminarRangoBines(string iEstacion, int iBinInicial, int iBinFinal, int iRedCorriente, int iRedDiferido, string iMarca)
        {
            pRespuesta = p_ServicioRG.EliminarBines(iEstacion, iBinInicial, iBinFinal, iRedCorriente, iRedDiferido, iMarca);
            return pRespuesta;
        }

        /// <summary>
        /// A RUC that is null, empty or only spaces, or a station that is null or empty, returns
        /// code 8201 without calling the service; a station made only of spaces passes because it
        /// is not trimmed. Otherwise the company fields come back through the ref parameters and
        /// the service's status text is returned.
        /// </summary>
        public string LeerEmpresa(string iEstacion, string iRuc, ref string iRazonSocial, ref string iDireccion, ref string iTelefono, ref bool iProcesadorTC, ref bool iLogEmpresa, ref string iLicencia, ref int iCodigoRed)
        {
            if (iRuc == null || iRuc.Trim() == "" || iEstacion == null || iEstacion == "")
            {
                pRespuesta = "8201||LEER EMPRESA||NO EXISTE PARAMETROS||";
                return pRespuesta;
            }
            else
            {
                pRespuesta = p_ServicioRG.LeerEmpresa(iEstacion, iRuc, ref iRazonSocial, ref iDireccion, ref iTelefono, ref iProcesadorTC, ref iLogEmpresa, ref iLicencia, ref iCodigoRed);
                return pRespuesta;
            }
        }

        /// <summary>
        /// Same guard as LeerEmpresa with code 8202; when it passes, all company values go to the
        /// service as given and its status text is returned and stored in pRespuesta.
        /// </summary>
        public string GrabarEmpresa(string iEstacion, string iRuc, string iRazonSocial, string iDireccion, string iTelefono, bool iProcesadorTC, bool iLogEmpresa, string iLicencia, int iCodigoRed)
        {
            if (iRuc == null || iRuc.Trim() == "" || iEstacion == null || iEstacion == "")
            {
                pRespuesta = "8202||GRABAR EMPRESA||NO EXISTE PARAMETROS||";
                return pRespuesta;
            }
            else
            {
                pRespuesta = p_ServicioRG.GrabarEmpresa(iEstacion, iRuc, iRazonSocial, iDireccion, iTelefono, iProcesadorTC, iLogEmpresa, iLicencia, iCodigoRed);
                return pRespuesta;
            }
        }

        /// <summary>
        /// Same guard with code 8203; the service deletes by station and RUC.
        /// </summary>
        public string EliminarEmpresa(string iEstacion, string iRuc)
        {
            if (iRuc == null || iRuc.Trim() == "" || iEstacion == null || iEstacion == "")
            {
                pRespuesta = "8203||ELIMINAR EMPRESA||NO EXISTE PARAMETROS||";
                return pRespuesta;
            }
            else
            {
                pRespuesta = p_ServicioRG.EliminarEmpresa(iEstacion, iRuc);
                return pRespuesta;
            }
        }


        /// <summary>
        /// Returns the company's network rows as object; the ref parameter shadows the pRespuesta
        /// field, so only the caller's variable receives the status text.
        /// </summary>
        public object LeerRedesEmpresa(string iEstacion, string iRuc, int iRed, ref string pRespuesta)
        {
            RedesEmpresa[] iConjuntoRedesEmpresa = p_ServicioRG.LeerRedesEmpresa(iEstacion, iRuc, iRed, ref pRespuesta);
            return iConjuntoRedesEmpresa;
        }
        /// <summary>
        /// Same RUC and station guard with code 8204 before the network hosts, ports, assigned code
        /// and capture folder go to the service.
        /// </summary>
        public string GrabarRedesEmpresa(string iEstacion, int iRed, string iRuc, string iIpHostP, int iPHostP, string iIpHostS, int iPHostS, int iCodigoAsignado, string iRutaC)
        {
            if (iRuc == null || iRuc.Trim() == "" || iEstacion == null || iEstacion == "")
            {
                pRespuesta = "8204||GRABAR REDESEMPRESA||NO EXISTE PARAMETROS||";
                return pRespuesta;
            }
            else
            {
                pRespuesta = p_ServicioRG.GrabarRedesEmpresa(iEstacion, iRed, iRuc, iIpHostP, iPHostP, iIpHostS, iPHostS, iCodigoAsignado, iRutaC);
                return pRespuesta;
            }
        }

        /// <summary>
        /// Same guard with code 8205 before the delete call.
        /// </summary>
        public string EliminarRedesEmpresa(string iEstacion, int iRed, string iRuc)
        {
            if (iRuc == null || iRuc.Trim() == "" || iEstacion == null || iEstacion == "")
            {
                pRespuesta = "8205||ELIMINAR REDESEMPRESA||NO EXISTE PARAMETROS||";
                return pRespuesta;
            }
            else
            {
                pRespuesta = p_ServicioRG.EliminarRedesEmpresa(iEstacion, iRed, iRuc);
                return pRespuesta;
            }
        }


        /// <summary>
        /// The station's RUC comes back through iRuc; GenerarLote and GenerarCaptura call this
        /// first to learn which company the station belongs to.
        /// </summary>
        public string LeerRucEstacion(string iEstacion, ref string iRuc)
        {
            pRespuesta = p_ServicioRG.LeerRucEstacion(iEstacion, ref iRuc);
            return pRespuesta;
        }
        /// <summary>
        /// Rereads the log folder from the DravetroRutaLog key of the application's config file on
        /// every call, creates it when missing, and writes to a file named yyyyMMdd.TXT for today.
        /// The timestamp yyyy/MM/dd HH:mm:ss is prepended with no separator, so Datos starts right
        /// after the seconds.
        /// </summary>
        public void GrabarLog(string Datos)
        {
            pEstado = FuncionesRG.LeerConfigAplicacion(Path.GetFullPath(@".\Neptuno.Central.exe.config"), "APP", "DravetroRutaLog", ref pRutaLog);
            string pFecha = System.DateTime.Now.ToString("yyyyMMdd") + ".TXT";

            string targetPath = pRutaLog;
            // A failure to create the folder is shown in a MessageBox and the method still goes on
            // to the file step, where the write then fails again.
            if (System.IO.Directory.Exists(targetPath) == false)
            {
                try { System.IO.Directory.CreateDirectory(targetPath); }
                catch (Exception ex) { MessageBox.Show("Error No se pudo Crear DIRECTORIO: " + targetPath + "error:" + ex.Message); }
            }
            string destFile = System.IO.Path.Combine(targetPath, pFecha);
            // Creating a new file is wrapped in try, turning a failure into a MessageBox; the
            // append branch has no try, so an error while appending to an existing file reaches
            // the caller.
            if (!System.IO.File.Exists(destFile))
            {
                try
                {
                    using (StreamWriter w = System.IO.File.CreateText(destFile))
                    {
                        w.WriteLine(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + Datos);
                    }
                }
                catch (Exception ex) { MessageBox.Show("No se pudo Crear Log en Ruta: " + destFile + "error:" + ex.Message); }
            }
            else
            {
                using (StreamWriter w = System.IO.File.AppendText(destFile))
                {
                    w.WriteLine(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + Datos);
                }

            }

        }
        /// <summary>
        /// Same folder logic as the first overload, but the caller names the file and the line is
        /// written without a timestamp.
        /// </summary>
        public void GrabarLog(string Datos, string NombreArchivo)
        {
            pEstado = FuncionesRG.LeerConfigAplicacion(Path.GetFullPath(@".\Neptuno.Central.exe.config"), "APP", "DravetroRutaLog", ref pRutaLog);
            string pFecha = NombreArchivo;
            string targetPath = pRutaLog;
            if (System.IO.Directory.Exists(targetPath) == false)
            {
                try { System.IO.Directory.CreateDirectory(targetPath); }
                catch (Exception ex) { MessageBox.Show("Error No se pudo Crear DIRECTORIO: " + targetPath + "error:" + ex.Message); }
            }
            string destFile = System.IO.Path.Combine(targetPath, pFecha);
            if (!System.IO.File.Exists(destFile))
            {
                try
                {
                    using (StreamWriter w = System.IO.File.CreateText(destFile))
                    {

                        w.WriteLine(Datos);
                    }
                }
                catch (Exception ex) { MessageBox.Show("No se pudo Crear Log en Ruta: " + destFile + "error:" + ex.Message); }
            }
            else
            {
                using (StreamWriter w = System.IO.File.AppendText(destFile))
                {
                    w.WriteLine(Datos);
                }

            }

        }
        /// <summary>
        /// Lets the caller pick the config key for the folder: Autorizar and ProcesarTrx pass
        /// DravetroRutaDUMP to append failed SQL to DUMPTRX.DMP, and DravetroRutaLog to write
        /// LogTrx.txt.
        /// </summary>
        public void GrabarLog(string Llave, string Datos, string NombreArchivo)
        {
            pEstado = FuncionesRG.LeerConfigAplicacion(Path.GetFullPath(@".\Neptuno.Central.exe.config"), "APP", Llave, ref pRutaLog);
            string pFecha = NombreArchivo;
            string targetPath = pRutaLog;
            if (System.IO.Directory.Exists(targetPath) == false)
            {
                try { System.IO.Directory.CreateDirectory(targetPath); }
                catch (Exception ex) { MessageBox.Show("Error No se pudo Crear DIRECTORIO: " + targetPath + "error:" + ex.Message); }
            }
            string destFile = System.IO.Path.Combine(targetPath, pFecha);
            if (!System.IO.File.Exists(destFile))
            {
                try
                {
                    using (StreamWriter w = System.IO.File.CreateText(destFile))
                    {

                        w.WriteLine(Datos);
                    }
                }
                catch (Exception ex) { MessageBox.Show("No se pudo Crear Log en Ruta: " + destFile + "error:" + ex.Message); }
            }
            else
            {
                using (StreamWriter w = System.IO.File.AppendText(destFile))
                {
                    w.WriteLine(Datos);
                }

            }

        }
        /// <summary>
        /// Procesaer Trx no fueron Procesadas por Problemas de Red
        /// </summary>
        /// <param name="NombreArchivo">DUMPTRX.DMP</param>
        public void ProcesarTrx(string NombreArchivo)
        {
            // Replays SQL statements that earlier failed to reach the service. The dump is copied
            // to DUMPTRX.TMP and the original deleted before reading, so statements that fail
            // again are appended by the catch to a fresh DUMPTRX.DMP instead of the file being
            // read. A DUMPTRX.TMP left from an earlier run is deleted before the copy, and when no
            // dump exists nothing happens.
            string NombreArchivoBackup = NombreArchivo;
            pEstado = FuncionesRG.LeerConfigAplicacion(Path.GetFullPath(@".\Neptuno.Central.exe.config"), "APP", "DravetroRutaDUMP", ref pRutaLog);
            //Buscar Archivo en Directorio obtenido
            string NombreArchivoBackup2 = "DUMPTRX.TMP";
            string targetPath = pRutaLog;
            string destFile = System.IO.Path.Combine(targetPath, NombreArchivoBackup);
            string destFile2 = System.IO.Path.Combine(targetPath, NombreArchivoBackup2);
            //Copiar a DUMPTRX.TMP
            if (System.IO.File.Exists(destFile2))
            {
                System.IO.File.Delete(destFile2);
            }
            if (System.IO.File.Exists(destFile))
            {
                System.IO.File.Copy(destFile, destFile2);
                System.IO.File.Delete(destFile);
                try
                {
                    using (StreamReader sr = new StreamReader(destFile2))
                    {
                        string pTransaccion;
                        // Each line is one statement sent as-is with pEstacion. A failing line
                        // goes back to DUMPTRX.DMP in the dump folder, a fixed name whatever
                        // NombreArchivo was, and the exception message goes to the daily log; the
                        // temp file is deleted once every line has been tried.
                        while ((pTransaccion = sr.ReadLine()) != null)
                        {
                            //Generar Trx y Enviar a WebServices
                            try
                            {
                                pRespuesta = p_ServicioRG.SentenciaSQL(pEstacion, pTransaccion);

                            }
                            catch (Exception ex)
                            {
                                GrabarLog("DravetroRutaDUMP", pTransaccion, "DUMPTRX.DMP");
                                GrabarLog(ex.Message);
                            }
                        }
                        sr.Close();
                        System.IO.File.Delete(destFile2);

                    }
                }
                catch (Exception ex) { MessageBox.Show("No se pudo Crear Log en Ruta: " + destFile + "error:" + ex.Message); }

            }

        }


        /// <summary>
        /// Fills the station fields of this instance from the service, using the V2 call when
        /// Version2 is set, and then multiplies pTimeoutPinpad by 1000, so a stored 30 becomes
        /// 30000, the value later passed as pinpad timeout. With the older call the pinpad port,
        /// pinpad version and encryption version fields keep whatever they held before.
        /// </summary>
        public string LeerEstacion(string iEstacion)
        {
            if (Version2)
            {
                pRespuesta = p_ServicioRG.LeerEstacionV2(iEstacion, ref pRuc, ref pIpEstacion, ref pPinpadIP, ref pPinpadSN, ref pPinpadGW, ref pPuertoPinpad, ref pTimeoutPinpad, ref pParamPinpad, ref pLogEstacion, ref pPuertoPP, ref pVersionPP, ref pVersionEnc);
            }
            else
            {
                pRespuesta = p_ServicioRG.LeerEstacion(iEstacion, ref pRuc, ref pIpEstacion, ref pPinpadIP, ref pPinpadSN, ref pPinpadGW, ref pPuertoPinpad, ref pTimeoutPinpad, ref pParamPinpad, ref pLogEstacion);
            }
            pTimeoutPinpad *= 1000;
            return pRespuesta;
        }
        /// <summary>
        /// Funcion que nos devuelve Datos de la Estacion
        /// </summary>
        /// <param name="iEstacion">Nombre de la Estacion</param>
        /// <param name="pIp">Ip de la Estacion</param>
        /// <param name="pIpPinpad"> Ip del Equipo Pinpad</param>
        /// <param name="pGwPinpad">Gateway del Pinpad</param>
        /// <param name="pPuertoPinpad">Puerto del Pinpad</param>
        /// <param name="pTimeoutPinpad">Tiempo de Espera entre cada Transaccion</param>
        /// <param name="pParamPinpad"></param>
        /// <param name="pLogEstacion">Indica si se Mantiene Log 1=S 0=N</param>
        /// <returns>Mensaje Respuesta</returns>
        public string LeerEstacion(string iEstacion, ref string pRuc, ref string pIpEstacion, ref string pPinpadIP, ref string pPinpadSN, ref string pPinpadGW, ref int pPuertoPinpad, ref int pTimeoutPinpad, ref string pParamPinpad, ref int pLogEstacion, ref int pPuertoPP, ref int pVersionPP, ref int pVersionEnc)
        {
            // Same lookup but into the caller's variables; when Version2 is off the three V2-only
            // values are set to 0. Unlike the field-filling overload, this one does not scale the
            // timeout by 1000.
            if (Version2)
            {
                pRespuesta = p_ServicioRG.LeerEstacionV2(iEstacion, ref pRuc, ref pIpEstacion, ref pPinpadIP, ref pPinpadSN, ref pPinpadGW, ref pPuertoPinpad, ref pTimeoutPinpad, ref pParamPinpad, ref pLogEstacion, ref pPuertoPP, ref pVersionPP, ref pVersionEnc);
            }
            else
            {
                pRespuesta = p_ServicioRG.LeerEstacion(iEstacion, ref pRuc, ref pIpEstacion, ref pPinpadIP, ref pPinpadSN, ref pPinpadGW, ref pPuertoPinpad, ref pTimeoutPinpad, ref pParamPinpad, ref pLogEstacion);
                pPuertoPP = 0;
                pVersionPP = 0;
                pVersionEnc = 0;
            }

            return pRespuesta;
        }

        /// <summary>
        /// Funcion que Graba y Modifica Datos de la Estacion Ver1
        /// </summary>
        /// <param name="iEstacion">Nombre de la Estacion</param>
        /// <param name="pIp">Ip de la Estacion</param>
        /// <param name="pIpPinpad"> Ip del Equipo Pinpad</param>
        /// <param name="pGwPinpad">Gateway del Pinpad</param>
        /// <param name="pPuertoPinpad">Puerto del Pinpad</param>
        /// <param name="pTimeoutPinpad">Tiempo de Espera entre cada Transaccion</param>
        /// <param name="pParamPinpad"></param>
        /// <param name="pLogEstacion">Indica si se Mantiene Log 1=S 0=N</param>
        /// <returns>Mensaje Respuesta</returns>
        public string GrabarEstacion(string iEstacion, string iIpLocal, string iIpPinpad, string iSNPinpad, string iGwPinpad, int iPuerto, int iTimeout, string iParamSerial, string iRuc, int iLog, int iPuertoPP, int iVersionPP, int iVersionEnc)
        {
            // Code 8206 is returned without calling the service when the RUC text is empty or the
            // station is null or empty; a null iRuc throws at ToString before the comparison.
            if (iRuc.ToString() == null || iRuc.ToString() == "" || iEstacion == null || iEstacion == "")
            {
                pRespuesta = "8206||GRABAR ESTACION||NO EXISTE PARAMETROS||";
                return pRespuesta;
            }
            else
            {
                // Version2 decides whether the pinpad port, pinpad version and encryption version
                // are sent; the older call drops them.
                if (Version2)
                {
                    pRespuesta = p_ServicioRG.GrabarEstacionV2(iEstacion, iIpLocal, iIpPinpad, iSNPinpad, iGwPinpad, iPuerto, iTimeout, iParamSerial, iRuc, iLog, iPuertoPP, iVersionPP, iVersionEnc);
                }
                else
                {
                    pRespuesta = p_ServicioRG.GrabarEstacion(iEstacion, iIpLocal, iIpPinpad, iSNPinpad, iGwPinpad, iPuerto, iTimeout, iParamSerial, iRuc, iLog);
                }

                return pRespuesta;
            }
        }

        public string EliminarEstacion(string iEstacion, string iRuc)
        {
            // Same station and RUC guard with code 8207 before the delete call.
            if (iRuc.ToString() == null || iRuc.ToString() == "" || iEstacion == null || iEstacion == "")
            {
                pRespuesta = "8207||ELIMINAR ESTACION||NO EXISTE PARAMETROS||";
                return pRespuesta;
            }
            else
            {
                pRespuesta = p_ServicioRG.EliminarEstacion(iEstacion, iRuc);
                return pRespuesta;
            }
        }

        /// <summary>
        /// Returns the station's network rows (MID, TID, lot, sequence) as object; LeerSwitch calls
        /// the same service method directly to fill the fields.
        /// </summary>
        public object LeerRedesEstacion(string iEstacion, string iRuc, ref string pRespuesta)
        {
            RedesEstacion[] iConjuntoRedesEstacion = p_ServicioRG.LeerRedesEstacion(iEstacion, iRuc, ref pRespuesta);
            return iConjuntoRedesEstacion;
        }

        /// <summary>
        /// Used by GenerarCaptura: the control number and the capture folder for the given network
        /// come back through the ref parameters.
        /// </summary>
        public string LeerParametrosEstacion(string iEstacion, string iRuc, int iRed, ref int iCodigoAsignado, ref string iRutaCaptura)
        {
            return p_ServicioRG.LeerParametrosEstacion(iEstacion, iRuc, iRed, ref iCodigoAsignado, ref iRutaCaptura);
        }

        public string GrabarRedesEstacion(string iEstacion, int iRed, string iRuc, string iMid, string iTid, int iLote, int iSecuencia)
        {
            // The string of an int is never null or empty, so only a null or empty station
            // produces code 8208 here.
            if (iRed.ToString() == null || iRed.ToString() == "" || iEstacion == null || iEstacion == "")
            {
                pRespuesta = "8208||GrabarRedesEstacion||NO EXISTE PARAMETROS||";
                return pRespuesta;
            }
            else
            {
                pRespuesta = p_ServicioRG.GrabarRedesEstacion(iEstacion, iRed, iRuc, iMid, iTid, iLote, iSecuencia);
                return pRespuesta;
            }
        }

        public string EliminarRedesEstacion(string iEstacion, string iRuc, int iRed)
        {
            // As in GrabarRedesEstacion, only a null or empty station produces code 8209.
            if (iRed.ToString() == null || iRed.ToString() == "" || iEstacion == null || iEstacion == "")
            {
                pRespuesta = "8209||EliminarRedesEstacion||NO EXISTE PARAMETROS||";
                return pRespuesta;
            }
            else
            {
                pRespuesta = p_ServicioRG.EliminarRedesEstacion(iEstacion, iRuc, iRed);
                return pRespuesta;
            }
        }
        //
        /// <summary>
        ///  Procedimiento para Obtener Datos de la Estacion que 
        ///  Realiza el Proceso y Carga Instancias para el consumo
        /// </summary>
        /// <param name="iEstacion"></param>
        /// <returns></returns>
        public string ConfigurarTerminal(string iEstacion)
        {
            // Steps run in a fixed order because each needs fields the previous one fills:
            // LeerEstacion sets pRuc and the pinpad settings, LeerConfiguracion uses pRuc to fetch
            // the company name and encrypted licence, and ValidarLicencia needs both. Each step
            // returns text starting with "00" on success, and the first that does not is returned
            // at once. The name is upper-cased for the lookup but kept in pEstacion as passed.
            pEstacion = iEstacion;
            pRespuesta = LeerEstacion(iEstacion.ToUpper());
            if (pRespuesta.Substring(0, 2) != "00") return pRespuesta;
            pRespuesta = LeerConfiguracion(pRuc);
            if (pRespuesta.Substring(0, 2) != "00") return pRespuesta;
            pRespuesta = ValidarLicencia();
            // An expired licence skips BIN and network loading but still reaches the cfg line and
            // returns the 8210 text, so the caller has to check the code to know the terminal is
            // not usable.
            if (pRespuesta.Substring(0, 2) == "00")
            {
                pRespuesta = GenerarBines();
                if (pRespuesta.Substring(0, 2) != "00") return pRespuesta;

                //Leer Switches
                string pRespuesta1;
                // Fills the host and port fields and the MID, TID, lot and sequence fields of
                // networks 1 and 2.
                pRespuesta1 = LeerSwitch(pEstacion, pRuc);
                if (pRespuesta.Substring(0, 2) != "00") return pRespuesta;
            }
            // Collects the pinpad address, listening port, timeout in milliseconds and network 1's
            // MID and TID for the version-2 LAN calls.
            cfg = new PriveNor.LANConfig(pPinpadIP, pPuertoPP, pTimeoutPinpad, pMidRed1, pTidRed1, pEstacion, pVersionPP, pVersionEnc);
            //

            return pRespuesta;
        }

        /// <summary>
        /// Stores the RUC in pRuc and asks the service, with operation "R", for the company name
        /// into pEmpresa, the encrypted licence into pLicenciaEnc and the log flag into pLog.
        /// </summary>
        public string LeerConfiguracion(string iRuc)
        {
            pRuc = iRuc;
            pOperacion = "R";
            pRespuesta = p_ServicioRG.LeerConfiguracion(pOperacion, pEstacion, pRuc, ref pEmpresa, ref pLicenciaEnc, ref pLog);
            return pRespuesta;
        }
        /// <summary>
        /// The licence is decrypted with a key made by encrypting the company name, so it only
        /// decrypts correctly for the company it was issued to. The first eight characters of the
        /// decrypted text are read as a yyyyMMdd integer and compared with today's; only a today
        /// strictly greater counts as expired, so the stored day itself still passes. Decrypted
        /// text shorter than eight characters or not numeric throws.
        /// </summary>
        private string ValidarLicencia()
        {
            var x = new ClsRgSecurity.ClsSecurity();
            pEmpresaEnc = x.EncryptKey(pEmpresa);
            pLicencia = x.DecryptKey(pLicenciaEnc, pEmpresaEnc);
            //
            if (Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd")) > Convert.ToInt32(pLicencia.Substring(0, 8)))
            {
                //
                pRespuesta = "8210||ValidarLicencia||LICENCIA CADUCADA||";
            }
            else
            {
                pRespuesta = "0000||LICENCIA CORRECTA||LICENCIA CORRECTA||";
            }
            return pRespuesta;
        }

        /// <summary>
        /// Asks the service for the BIN ranges of this machine's DNS host name, not of pEstacion,
        /// loads them into RangoBines for the lookups in LeerTarjeta and writes them to BINES.TXT
        /// in the folder from the DravetroRutaBines key. The status of the BIN call is returned.
        /// pRutaBines ends up pointing at the second file written below, which the legacy sender
        /// receives and Autorizar and ProcesoControl test to see whether configuration ran.
        /// </summary>
        public string GenerarBines()
        {
            //armar ruta
            string name = System.Net.Dns.GetHostName();
            pEstado = FuncionesRG.LeerConfigAplicacion(Path.GetFullPath(@".\Neptuno.Central.exe.config"), "APP", "DravetroRutaBines", ref pRutaLog);
            //
            string NombreArchivoBines = "BINES.TXT";
            string targetBinesPath = pRutaLog;
            string pFullPathBinesFilename = System.IO.Path.Combine(targetBinesPath, NombreArchivoBines);
            // StreamWriter overwrites any existing BINES.TXT; the first line is the generation
            // time as ddMMyyyyHHmmss.
            StreamWriter fileBin = new StreamWriter(pFullPathBinesFilename);
            pRutaBines = pFullPathBinesFilename;
            //Generacion de Archivos Bines
            fileBin.WriteLine(System.DateTime.Now.ToString("ddMMyyyyHHmmss"));

            string pCadenaBin = "";
            ListarBines[] iConjuntoBines = p_ServicioRG.LeerBines(name, ref pRespuesta);//listado de todos los bines

            int nrobines = 0;

            foreach (ListarBines rConjuntoBines in iConjuntoBines)
            {
                RangoBines[nrobines, 0] = iConjuntoBines[nrobines].BinInicial.ToString();
                RangoBines[nrobines, 1] = iConjuntoBines[nrobines].BinFinal.ToString();
                RangoBines[nrobines, 2] = String.Format("{0:0}", iConjuntoBines[nrobines].RedCorriente);
                RangoBines[nrobines, 3] = String.Format("{0:0}", iConjuntoBines[nrobines].RedDiferido);
                RangoBines[nrobines, 4] = iConjuntoBines[nrobines].TTarjeta.ToString();

                // Each file row is fixed width: six-digit first BIN, six-digit last BIN, two-digit
                // regular network, two-digit deferred network, then the card type. The range
                // 400000 to 400999 on networks 1 and 2 with type C becomes 4000004009990102C.
                pCadenaBin = String.Format("{0:000000}", iConjuntoBines[nrobines].BinInicial)+
                            String.Format("{0:000000}", iConjuntoBines[nrobines].BinFinal)+
                            String.Format("{0:00}", iConjuntoBines[nrobines].RedCorriente) +
                            String.Format("{0:00}", iConjuntoBines[nrobines].RedDiferido) + iConjuntoBines[nrobines].TTarjeta.ToString();

                //Grabar en un Archivo txt estos bines
                fileBin.WriteLine(pCadenaBin);

                // Records the index of the row just written, so after the loop it is one less than
                // the number of ranges.
                registrosbines = nrobines;
                nrobines++;
            }

            fileBin.Close();


            // A second file in the same folder gets a [Config] section with baud rate 115200 and 8
            // data bits; it overwrites any existing copy.
            NombreArchivoBines = "DriverVerifone32.ini";
            targetBinesPath = pRutaLog;
            pFullPathBinesFilename = System.IO.Path.Combine(targetBinesPath, NombreArchivoBines);
            fileBin = new StreamWriter(pFullPathBinesFilename);
            pRutaBines = pFullPathBinesFilename;
            fileBin.WriteLine("[Config]");
            fileBin.WriteLine("iBaudios=115200");
            fileBin.WriteLine("iBits=8");

            fileBin.Close();
            return pRespuesta;
        }

        /// <summary>
        /// Maps service rows by Id_Red: 1 fills the ...Red1 host and port fields, 2 the ...Red2
        /// fields, and any other id is ignored; with two rows for the same id the later one wins.
        /// Ports go through Convert.ToInt32, so a non-numeric port throws. pRespuesta receives each
        /// service call's status, but the method returns a fixed success string.
        /// </summary>
        public string LeerSwitch(string iEstacion, string iRuc)
        {
            RedesEmpresa[] iConjuntoRedesEmpresa = p_ServicioRG.LeerSwitch(iEstacion, iRuc, ref pRespuesta);
            int pIndex = 0;
            foreach (RedesEmpresa rConjuntoRedesEmpresa in iConjuntoRedesEmpresa)
            {
                if (iConjuntoRedesEmpresa[pIndex].Id_Red.ToString() == "1")
                {
                    pHostPRed1 = iConjuntoRedesEmpresa[pIndex].Ip_Host_Primario.ToString();
                    pPortPRed1 = Convert.ToInt32(iConjuntoRedesEmpresa[pIndex].Puerto_Host_Primario.ToString());
                    pHostSRed1 = iConjuntoRedesEmpresa[pIndex].Ip_Host_Secundario.ToString();
                    pPortSRed1 = Convert.ToInt32(iConjuntoRedesEmpresa[pIndex].Puerto_Host_Secundario.ToString());
                }
                else
                {
                    if (iConjuntoRedesEmpresa[pIndex].Id_Red.ToString() == "2")
                    {
                        pHostPRed2 = iConjuntoRedesEmpresa[pIndex].Ip_Host_Primario.ToString();
                        pPortPRed2 = Convert.ToInt32(iConjuntoRedesEmpresa[pIndex].Puerto_Host_Primario.ToString());
                        pHostSRed2 = iConjuntoRedesEmpresa[pIndex].Ip_Host_Secundario.ToString();
                        pPortSRed2 = Convert.ToInt32(iConjuntoRedesEmpresa[pIndex].Puerto_Host_Secundario.ToString());
                    }
                }
                pIndex++;
            }
            //Extraer Datos de Veri Fone
            RedesEstacion[] iConjuntoRedesEstacion = p_ServicioRG.LeerRedesEstacion(iEstacion, iRuc, ref pRespuesta);
            pIndex = 0;
            foreach (RedesEstacion RR in iConjuntoRedesEstacion)
            {
                if (iConjuntoRedesEstacion[pIndex].Id_Red.ToString() == "1")
                {
                    pMidRed1 = iConjuntoRedesEstacion[pIndex].Mid.ToString();
                    pTidRed1 = iConjuntoRedesEstacion[pIndex].Tid.ToString();
                    pLoteRed1 = Convert.ToInt32(iConjuntoRedesEstacion[pIndex].Lote.ToString());
                    pSecRed1 = Convert.ToInt32(iConjuntoRedesEstacion[pIndex].Secuencia.ToString());
                }
                else
                {
                    if (iConjuntoRedesEstacion[pIndex].Id_Red.ToString() == "2")
                    {
                        pMidRed2 = iConjuntoRedesEstacion[pIndex].Mid.ToString();
                        pTidRed2 = iConjuntoRedesEstacion[pIndex].Tid.ToString();
                        pLoteRed2 = Convert.ToInt32(iConjuntoRedesEstacion[pIndex].Lote.ToString());
                        pSecRed2 = Convert.ToInt32(iConjuntoRedesEstacion[pIndex].Secuencia.ToString());
                    }
                }
                pIndex++;
            }
            return "0000||LeerSwitch||ok||";
        }
        /// <summary>
        /// Mensaje Para Configurar PinPad
        /// </summary>
        /// <returns></returns>
        public string ConfigurarPinpad()
        {
            //"CP+IPPINPAD   +MASCARA    +GATE      +NETHOSTP  +NETPORTP+NETHOSTS+NETPORTS+NETHOSTP2 +NETPORTP2+NETHOSTS2+NETPORTS2";
            if (pVersionPP == 0)
            {
                // Legacy frame: "CP", then IP, mask and gateway each padded to 15, then for
                // network 1 primary, network 1 secondary, network 2 primary and network 2
                // secondary a host padded to 15 and a port padded to 6, then six spaces, 137
                // characters in all. Port 8080 becomes "8080  ". A value longer than its width
                // gives new string a negative count and throws ArgumentOutOfRangeException.
                string pTrama = "CP";
                pTrama += pPinpadIP + new string(' ', 15 - pPinpadIP.Length);
                pTrama += pPinpadSN + new string(' ', 15 - pPinpadSN.Length);
                pTrama += pPinpadGW + new string(' ', 15 - pPinpadGW.Length);
                //
                pTrama += pHostPRed1 + new string(' ', 15 - pHostPRed1.Length);
                pTrama += pPortPRed1.ToString() + new string(' ', 6 - Convert.ToString(pPortPRed1).Length);
                //
                pTrama += pHostSRed1 + new string(' ', 15 - pHostSRed1.Length);
                pTrama += pPortSRed1.ToString() + new string(' ', 6 - Convert.ToString(pPortSRed1).Length);
                //
                pTrama += pHostPRed2 + new string(' ', 15 - pHostPRed2.Length);
                pTrama += pPortPRed2.ToString() + new string(' ', 6 - Convert.ToString(pPortPRed2).Length);
                //
                pTrama += pHostSRed2 + new string(' ', 15 - pHostSRed2.Length);
                pTrama += pPortSRed2.ToString() + new string(' ', 6 - Convert.ToString(pPortSRed2).Length);

                pTrama += new string(' ', 6);
                // The legacy sender gets the serial port number, the timeout in milliseconds, the
                // frame, the path in pRutaBines and the log flag.
                pRespuesta = mienvio.Envio_requerimientoPinpad(null, pPuertoPinpad, pTimeoutPinpad, pTrama, pRutaBines, pLogEstacion);
            }
            else
            
                if (pVersionPP == 2)
                {
                    //CONFIGURACION VERSION 2
                    PriveNor.LAN Objeto = new PriveNor.LAN(cfg);
                    // Version 2 sends only network 1's hosts plus the pinpad's listening port
                    // through a LAN object built from cfg. Application.DoEvents processes pending
                    // window messages before the blocking call. The reply is reduced to
                    // "code||message||".
                    PriveNor.RespuestaProcesoConfigPinPad rpcpp;
                    PriveNor.EnvioProcesoConfigPinPad epcpp = new PriveNor.EnvioProcesoConfigPinPad();

                    epcpp.DireccionIP = pPinpadIP;
                    epcpp.Mascara = pPinpadSN;
                    epcpp.Gateway = pPinpadGW;
                    epcpp.PrincipalHost = pHostPRed1;
                    epcpp.PrincipalPuerto = Convert.ToString(pPortPRed1);
                    epcpp.AlternoHost = pHostSRed1;
                    epcpp.AlternoPuerto = Convert.ToString( pPortSRed1);
                    epcpp.PuertoEscucha = Convert.ToString( pPuertoPP);
                    Application.DoEvents();
                    rpcpp = Objeto.ProcesoConfigPinPad(epcpp);
                    pRespuesta = rpcpp.CodigoRespuesta + "||" + rpcpp.MensajeRespuesta + "||";

                }
                else
                {
                    if (pVersionPP == 3)
                    {

                        string[] order;
                        // Version 3 sends the same fields as separate items, adds the listening
                        // port left-padded with zeros to six (8080 becomes 008080) and a hash
                        // padded to 32 as the last item; ProcessData.getFinalData builds the bytes
                        // that Conexion.Connectar sends with the pinpad address, listening port
                        // and timeout.
                        order = new string[14];
                        //"CP+IPPINPAD   +MASCARA    +GATE      +NETHOSTP  +NETPORTP+NETHOSTS+NETPORTS+NETHOSTP2 +NETPORTP2+NETHOSTS2+NETPORTS2";
                        order[0] = "CP";
                        order[1] = pPinpadIP + new string(' ', 15 - pPinpadIP.Length);
                        order[2] = pPinpadSN + new string(' ', 15 - pPinpadSN.Length);
                        order[3] = pPinpadGW + new string(' ', 15 - pPinpadGW.Length);
                        //
                        order[4] = pHostPRed1 + new string(' ', 15 - pHostPRed1.Length);
                        order[5] = pPortPRed1.ToString() + new string(' ', 6 - Convert.ToString(pPortPRed1).Length);
                        //
                        order[6] = pHostSRed1 + new string(' ', 15 - pHostSRed1.Length);
                        order[7] = pPortSRed1.ToString() + new string(' ', 6 - Convert.ToString(pPortSRed1).Length);
                        //
                        order[8] = pHostPRed2 + new string(' ', 15 - pHostPRed2.Length);
                        order[9] = pPortPRed2.ToString() + new string(' ', 6 - Convert.ToString(pPortPRed2).Length);
                        //
                        order[10] = pHostSRed2 + new string(' ', 15 - pHostSRed2.Length);
                        order[11] = pPortSRed2.ToString() + new string(' ', 6 - Convert.ToString(pPortSRed2).Length);
                        order[12] = new string('0', 6 - Convert.ToString(pPuertoPP).Length) + pPuertoPP;
                        order[13] = CajaPinpad.ProcessData.padright(CifradoTrama.getHash(), 32, ' ');
                        byte[] sendingData;
                        sendingData = ProcessData.getFinalData(order);
                        var sendingDataText = ProcessData.hex2AsciiStr(ProcessData.byte2hex(sendingData));
                        // The outgoing frame is logged only when pLogEstacion is 1; every
                        // GrabarLog call rereads the log folder from the config file.
                        if (pLogEstacion == 1)
                        {
                            GrabarLog("Se Envía Información para Configuracion al dispositivo Pinpad");
                            GrabarLog(sendingDataText);
                        }
                        if (Conexion.Connectar(pPinpadIP, pPuertoPP, sendingData, pTimeoutPinpad))
                        {
                            var recivedData = ProcessData.hex2AsciiStr(ProcessData.byte2hex(Conexion.getDataRecived()));
                            if (pLogEstacion == 1)
                            {
                                GrabarLog("Se Recibe Información de la Configuración al dispositivo Pinpad");
                                GrabarLog(recivedData);
                            }
                            // The last 32 characters of the reply hold its hash. When it
                            // validates, the reply minus its first four characters becomes the
                            // result; otherwise the fixed failure frame used elsewhere in this
                            // class is returned.
                            string hashRecived = recivedData.Substring(recivedData.Length - 32);
                            if (CifradoTrama.validateHash(hashRecived))
                            {
                                pRespuesta = recivedData.Substring(4);
                            }
                            else
                            {
                                pRespuesta = "PP00  99FALLO CONECTION                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                           D0ED6049225AC92207A2C76211E186A9";
                            }
                        }
                        else
                        {
                            // A failed connection shows a MessageBox on top of returning the
                            // failure frame, so this path blocks until the user closes it.
                            MessageBox.Show("Fallo de conexion");
                            pRespuesta = "PP00  99FALLO CONECTION                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                           D0ED6049225AC92207A2C76211E186A9";
                        }
                    }
                }
            // For pVersionPP values other than 0, 2 and 3 nothing is sent and pRespuesta is
            // returned as the previous call left it.
            return pRespuesta;
        }

        /// <summary>
        /// Reads a card at the pinpad and decides the acquiring network for regular and deferred
        /// purchases, saving them in pAdqCor and pAdqDif for Autorizar. The local pRespuesta and
        /// pOperacion shadow the fields of the same names. The pinpad reply or status is kept in
        /// pEstado and returned.
        /// </summary>
        public string LeerTarjeta(ref string iAdqCorr, ref string iAdqDif, ref string iTarjeta, ref string iFecVen, ref string iTrack, ref string iTipoTarjeta)
        {
            Trx.Messaging.Envio mienvio = new Trx.Messaging.Envio();
            string pRespuesta;
            string pCodigo;
            //
            string pOperacion = "LT";
            if (pVersionPP == 0)
            {
                // The three-second pause after the legacy call happens before the reply is
                // examined, adding that delay to every legacy read.
                pEstado = mienvio.Envio_requerimientoPinpad(null, pPuertoPinpad, pTimeoutPinpad, pOperacion, pRutaBines, pLogEstacion);
                //Esperando tarjeta
                System.Threading.Thread.Sleep(3000);
                //
                if (pEstado.Substring(2, 2) != "00")
                {
                    // On an error code only the 20-character message at position 75 is read, so
                    // even an error reply must be at least 95 characters long.
                    pCodigo = pEstado.Substring(2, 2);
                    pRespuesta = pEstado.Substring(75, 20);
                }
                else
                {
                    pCodigo = pEstado.Substring(2, 2);
                    // Reply layout: 2-4 code, 4 regular network, 5 deferred network, 6-31 card
                    // number, 31-35 expiry, 35-75 track, 75-95 message. A network digit of "0"
                    // makes the first six card digits be looked up in RangoBines; any other digit
                    // is taken as the network itself and pAdqCor or pAdqDif is not updated from
                    // it.
                    if (pEstado.Substring(4, 1) == "0")
                    {
                        iAdqCorr = BuscaBinesCor(pEstado.Substring(6, 6), ref iTipoTarjeta);
                        pAdqCor = iAdqCorr;
                    }
                    else
                    {
                        iAdqCorr = pEstado.Substring(4, 1);
                    }
                    if (pEstado.Substring(5, 1) == "0")
                    {
                        iAdqDif = BuscaBinesDif(pEstado.Substring(6, 6), ref iTipoTarjeta);
                        pAdqDif = iAdqDif;
                    }
                    else
                    {
                        iAdqDif = pEstado.Substring(5, 1);
                    }
                    iTarjeta = pEstado.Substring(6, 25);
                    iFecVen = pEstado.Substring(31, 4);
                    iTrack = pEstado.Substring(35, 40);
                    pRespuesta = pEstado.Substring(75, 20);
                }}
            else
            {
                if (pVersionPP == 2)
                {
                    PriveNor.LAN Objeto = new PriveNor.LAN(cfg);
                    PriveNor.RespuestaLecturaTarjeta rlt;

                    // Version 2 looks up both networks with rlt.BinTarjeta, which is also returned
                    // through iTrack, and the status becomes code followed by message.
                    rlt = Objeto.LecturaTarjeta();
                    //
                    iTarjeta = rlt.NumeroTarjeta;
                    iFecVen = rlt.FechaVencimiento;
                    iTrack = rlt.BinTarjeta;
                    iAdqCorr = BuscaBinesCor(iTrack, ref iTipoTarjeta);
                    pAdqCor = iAdqCorr;
                    iAdqDif = BuscaBinesDif(iTrack, ref iTipoTarjeta);
                    pAdqDif = iAdqDif;
                    pEstado= rlt.CodigoRespuesta + rlt.MensajeRespuesta;
                }
                else
                {
                    string[] order;
                    // Version 3 sends "LT" and a 32-character hash; the other 50 items of order
                    // stay unset.
                    order = new string[52];
                    order[0] = "LT";
                    order[1] = CajaPinpad.ProcessData.padright(CifradoTrama.getHash(), 32, ' ');

                    byte[] sendingData;
                    sendingData = ProcessData.getFinalData(order);
                    var sendingDataText = ProcessData.hex2AsciiStr(ProcessData.byte2hex(sendingData));
                    if (pLogEstacion == 1)
                    {
                        GrabarLog("Se Envía Información para Lectura de Tarjeta al dispositivo Pinpad");
                        GrabarLog(sendingDataText);
                    }
                    if (Conexion.Connectar(pPinpadIP, pPuertoPP, sendingData, pTimeoutPinpad))
                    {

                        pEstado = ProcessData.hex2AsciiStr(ProcessData.byte2hex(Conexion.getDataRecived()));
                        if (pLogEstacion == 1)
                        {
                            GrabarLog("Se Recibe Información para Lectura de Tarjeta al dispositivo Pinpad");
                            GrabarLog(pEstado);
                        }
                        // In this reply the code is at 6-8, the card at 10-35, the expiry at 35-39
                        // and the track at 39-79. The BIN lookups still fill iTipoTarjeta, but
                        // both networks are then set to "2", matching Autorizar, which sends
                        // network 2 for version 3.
                        if (pEstado.Substring(6, 2) == "00")
                        {
                            iTarjeta = pEstado.Substring(10, 25);
                            iFecVen = pEstado.Substring(35, 4);
                            iTrack = pEstado.Substring(39, 40);
                            iAdqCorr = BuscaBinesCor(iTarjeta.Substring(0, 6), ref iTipoTarjeta);
                            iAdqCorr = "2";
                            pAdqCor = iAdqCorr;
                            iAdqDif = BuscaBinesDif(iTarjeta.Substring(0, 6), ref iTipoTarjeta);
                            iAdqDif = "2";
                            pAdqDif = iAdqDif;

                        }
                    }
                    else
                    {
                        if (pLogEstacion == 1)
                        {
                            GrabarLog("Error para Lectura de Tarjeta al dispositivo Pinpad");
                            GrabarLog("99999999999999999999999999999999999999999999");
                        }
                        // On connection failure the status becomes 44 nines, returned in place of
                        // a reply.
                        pEstado = "99999999999999999999999999999999999999999999";
                    }
                }
            }

            return pEstado;
        }


        /// <summary>
        /// Asks the pinpad about the card without choosing networks. pEstado starts empty, so under
        /// version 3 a reply whose hash does not validate returns an empty string, and for a legacy
        /// error code the ref parameters are left untouched.
        /// </summary>
        public string ConsultarTarjeta(ref string iTrack, ref string iBin, ref string iFecVen)
        {
            pEstado = "";
            if (pVersionPP == 0)
            {
                Trx.Messaging.Envio mienvio = new Trx.Messaging.Envio();

                string pOperacion = "CT";
                pEstado = mienvio.Envio_requerimientoPinpad(null, pPuertoPinpad, pTimeoutPinpad, pOperacion, pRutaBines, pLogEstacion);
                if (pEstado.Substring(2, 2) != "00")
                {
                    //Error
                }
                else
                {
                    // Legacy layout: track at 4-44, BIN at 44-50 and expiry at 50-54.
                    iTrack = pEstado.Substring(4, 40);
                    iBin = pEstado.Substring(44, 6);
                    iFecVen = pEstado.Substring(50, 4);
                    //
                }

                return pEstado;
            }
            else
            {
                if (pVersionPP == 2)
                {
                    PriveNor.LAN Objeto = new PriveNor.LAN(cfg);
                    PriveNor.RespuestaConsultaTarjeta rct;

                    rct = Objeto.ConsultaTarjeta();
                    //
                    iBin = rct.BinTarjeta;
                    iTrack = rct.NumeroTarjeta;
                    iFecVen = rct.FechaVencimiento;
                    
                    // Version 2 returns the code followed by the message, with no separator
                    // between them.
                    return rct.CodigoRespuesta + rct.MensajeRespuesta;
                }
                else
                {
                    string[] order;
                    order = new string[52];
                    order[0] = "CT";
                    order[1] = CajaPinpad.ProcessData.padright(CifradoTrama.getHash(), 32, ' ');

                    byte[] sendingData;
                    sendingData = ProcessData.getFinalData(order);
                    var sendingDataText = ProcessData.hex2AsciiStr(ProcessData.byte2hex(sendingData));
                    if (pLogEstacion == 1)
                    {
                        GrabarLog("Se Envía Consulta de tarjeta al dispositivo Pinpad");
                        GrabarLog(sendingDataText);
                    }
                    if (Conexion.Connectar(pPinpadIP, pPuertoPP, sendingData, pTimeoutPinpad))
                    {
                        var recivedData = ProcessData.hex2AsciiStr(ProcessData.byte2hex(Conexion.getDataRecived()));
                        if (pLogEstacion == 1)
                        {
                            GrabarLog("Se Recibe Consulta de tarjeta al dispositivo Pinpad");
                            GrabarLog(recivedData);
                        }
                        string hashRecived = recivedData.Substring(recivedData.Length - 32);
                        if (CifradoTrama.validateHash(hashRecived))
                        {
                            pEstado = recivedData.Substring(4);
                        }
                        return pEstado;
                    }
                    else
                    {
                        MessageBox.Show("Fallo de conexion");
                        pEstado = "PP00  99FALLO CONECTION                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                           D0ED6049225AC92207A2C76211E186A9";
                        return pEstado;
                    }
                }
            }
        }


        /// <summary>
        /// Walks RangoBines from row 0 up to registrosbines and returns the regular-purchase
        /// network of the first range holding the BIN, or "1" when none does. The walk stops at the
        /// first row whose first BIN is above the searched BIN, so the table must be ordered by
        /// first BIN. With rows 400000-400999 (network 2) and 450000-459999 (network 3), BIN 455123
        /// skips row 0 and matches row 1, giving "3"; BIN 420000 stops at row 1 and gives "1".
        /// </summary>
        private string BuscaBinesCor(string Bin, ref string TTarjeta)
        {
            string pRedCorriente = "1";
            for (int pIndex = 0; pIndex <= registrosbines; pIndex++)
            {
                // BINs are compared as integers, so Bin must be a numeric string; a card prefix
                // with spaces or letters throws FormatException.
                if (Convert.ToInt32(RangoBines[pIndex, 0]) >= Convert.ToInt32(Bin))
                {
                    if (Convert.ToInt32(RangoBines[pIndex, 0]) > Convert.ToInt32(Bin))
                    {
                        // In this stop case TTarjeta still takes the card type of the row that
                        // ended the walk, though the result is the default network.
                        pRedCorriente = "1";
                        TTarjeta = RangoBines[pIndex, 4];
                        break;
                    }
                    else
                    {
                        if (Convert.ToInt32(RangoBines[pIndex, 0]) == Convert.ToInt32(Bin))
                        {
                            // A BIN equal to the row's first BIN matches that row without looking
                            // at its last BIN.
                            pRedCorriente = RangoBines[pIndex, 2];
                            TTarjeta = RangoBines[pIndex, 4];
                            break;
                        }
                        else
                        {
                            if (Convert.ToInt32(Bin) <= Convert.ToInt32(RangoBines[pIndex, 1]))
                            {
                                pRedCorriente = RangoBines[pIndex, 2];
                                TTarjeta = RangoBines[pIndex, 4];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A row starting below the BIN matches only when the BIN does not exceed that
                    // row's last BIN; otherwise the walk moves on.
                    if (Convert.ToInt32(Bin) <= Convert.ToInt32(RangoBines[pIndex, 1]))
                    {
                        pRedCorriente = RangoBines[pIndex, 2];
                        TTarjeta = RangoBines[pIndex, 4];
                        break;
                    }
                }

            }

            return pRedCorriente;
        }

        /// <summary>
        /// Same walk and stopping rule as BuscaBinesCor but returns column 3, the deferred-purchase
        /// network; the default when no range matches is also "1".
        /// </summary>
        private string BuscaBinesDif(string Bin, ref string TTarjeta)
        {
            string pRedCorriente = "1";
            for (int pIndex = 0; pIndex <= registrosbines; pIndex++)
            {
                if (Convert.ToInt32(RangoBines[pIndex, 0]) >= Convert.ToInt32(Bin))
                {
                    if (Convert.ToInt32(RangoBines[pIndex, 0]) > Convert.ToInt32(Bin))
                    {
                        pRedCorriente = "1";
                        TTarjeta = RangoBines[pIndex, 4];
                        break;
                    }
                    else
                    {
                        if (Convert.ToInt32(RangoBines[pIndex, 0]) == Convert.ToInt32(Bin))
                        {
                            pRedCorriente = RangoBines[pIndex, 3];
                            TTarjeta = RangoBines[pIndex, 4];
                            break;
                        }
                        else
                        {
                            if (Convert.ToInt32(Bin) <= Convert.ToInt32(RangoBines[pIndex, 1]))
                            {
                                pRedCorriente = RangoBines[pIndex, 3];
                                TTarjeta = RangoBines[pIndex, 4];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (Convert.ToInt32(Bin) <= Convert.ToInt32(RangoBines[pIndex, 1]))
                    {
                        pRedCorriente = RangoBines[pIndex, 3];
                        TTarjeta = RangoBines[pIndex, 4];
                        break;
                    }
                }

            }
            return pRedCorriente;
        }



        /// <summary>
        /// Builds a payment request for transaction type iTipoTran, sends it to the pinpad
        /// according to pVersionPP, and when the reply code is 00 records the transaction and the
        /// updated counters through the service. Amounts are passed in currency units and sent as
        /// cents. The network comes from pAdqCor or pAdqDif, so LeerTarjeta must run first. The raw
        /// pinpad reply is returned for versions 0 and 3; for version 2 a reply rebuilt in the same
        /// layout.
        /// </summary>
        public string Autorizar(ref string iCodigo, int iTipoTran, int iTipoCompra, int iCuota, double iMontoTotal, double iBase12, double iBase0, double iIva, double iServicio, double iPropina, int iSecuencia, string iAprobacion, ref string iFechaAnul, ref string iHoraAnul, ref string iRespuesta)
        {
            //Funcion de Proceso de Transaccion
            string pRespuesta = "0000OK"; //Mensaje Respuesta

            string pCodigoRed = "";
            string pError = "";
            //
            string pCodRespuesta = "";
            string pMensaje = "";
            string pSencuencia = "";
            string pLote = "";
            string pHora = "";
            string pFecha = "";

            //
            string pAutorizacion = "";
            //
            string pTerminal = "";
            string pComercio = "";
            double pInteres = 0.00;
            string pPromocion = "";
            string pCodAdq = "";
            string pAdq = "";

            string pMarca = "";
            string pModo = "";
            string pNombre = "";
            double pMontoFijo = 0.00;
            string pEmv1 = "";
            string pEmv2 = "";
            string pEmv3 = "";
            string pPin = "";
            string pArqc = "";
            //
            string pTarjeta = "";
            string pFecVen = "";
            string pTrack = "";

            string pMid2 = "               ";
            string pResultado;

            //
            pRespuesta = "";
            // Pending dump statements are replayed first so they reach the service before this
            // transaction's own statements.
            ProcesarTrx("DUMPTRX.DMP");
            // pRutaBines is set only by GenerarBines, so an empty or null value means
            // configuration did not reach that step and code 8308 is returned before anything is
            // sent.
            if (pRutaBines == "" | pRutaBines == null)
            {
                pRespuesta = "8308Error No estan configurados los parametros de Terminal";
                return pRespuesta;
            }
            else
            {
                Trx.Messaging.Envio mienvio = new Trx.Messaging.Envio();
                string[] order;
                // pOperacion is the legacy single-string frame and order holds the same fields as
                // 23 items for version 3; both are built side by side and must stay in step. Item
                // indexes below follow order.
                order = new string[23];
                //
                string pOperacion = order[0] = "PP";
                //
                pOperacion += String.Format("{0:00}", iTipoTran);
                order[1] = String.Format("{0:00}", iTipoTran);
                //Selecciona Adquirente
                //
                if (pVersionPP == 3)
                {
                    // Version 3 sends network 2 whatever the purchase type; otherwise purchase
                    // type 0 uses pAdqCor and any other type uses pAdqDif, both set by
                    // LeerTarjeta.
                    pRed = "2";
                }
                else
                {
                    if (iTipoCompra == 0)
                    {
                        pRed = pAdqCor;
                    }
                    else
                    {
                        pRed = pAdqDif;
                    }
                }
                //
                pOperacion += pRed;
                order[2] = pRed;
                //
                pOperacion += String.Format("{0:00}", iTipoCompra);
                order[3] = String.Format("{0:00}", iTipoCompra);
                // For purchase type 0 the legacy frame gets four spaces and order gets 00 and 00;
                // otherwise the legacy frame gets the two-digit instalment count plus two spaces
                // and order the count plus 00. Six instalments give 06.
                if (iTipoCompra == 0)
                {
                    pOperacion = pOperacion + new string(' ', 4); ;
                    order[4] = new string('0', 2);
                    order[5] = new string('0', 2);
                }
                else
                {
                    pOperacion += String.Format("{0:00}", iCuota);
                    order[4] = String.Format("{0:00}", iCuota);
                    order[5] = new string('0', 2);
                    pOperacion = pOperacion + new string(' ', 2);

                }

                //
                pOperacion += new string(' ', 1); ;
                order[6] = new string(' ', 1);
                //
                pOperacion += String.Format("{0:000000000000}", iMontoTotal * 100);
                order[7] = String.Format("{0:000000000000}", iMontoTotal * 100);
                pOperacion += String.Format("{0:000000000000}", iBase12 * 100);
                order[8] = String.Format("{0:000000000000}", iBase12 * 100);
                pOperacion += String.Format("{0:000000000000}", iBase0 * 100);
                order[9] = String.Format("{0:000000000000}", iBase0 * 100);
                pOperacion += String.Format("{0:000000000000}", iIva * 100);
                order[10] = String.Format("{0:000000000000}", iIva * 100);
                // Zero service and zero tip go out as twelve spaces rather than twelve zeros; the
                // same rule applies on the version-2 path.
                if (iServicio == 0)
                {
                    pOperacion = pOperacion + new string(' ', 12); ;
                    order[11] = new string(' ', 12);
                }
                else
                {
                    pOperacion += String.Format("{0:000000000000}", iServicio * 100);
                    order[11] = String.Format("{0:000000000000}", iServicio * 100);
                }
                if (iPropina == 0)
                {
                    pOperacion = pOperacion + new string(' ', 12);
                    order[12] = new string(' ', 12);
                }
                else
                {
                    pOperacion += String.Format("{0:000000000000}", iPropina * 100);
                    order[12] = String.Format("{0:000000000000}", iPropina * 100);
                }

                pOperacion = pOperacion + new string(' ', 12);
                order[13] = new string(' ', 12);
                // For types 1 and 2 the current time and date are sent and returned through
                // iHoraAnul and iFechaAnul, so a later call with type 3 can send them back with
                // iSecuencia and iAprobacion. A numeric format pattern has no effect on a string
                // argument, so the date goes out as eight characters yyyyMMdd.
                if (iTipoTran == 1 || iTipoTran == 2)
                {
                    pOperacion = pOperacion + new string(' ', 6);
                    //
                    order[14] = new string(' ', 6);
                    iHoraAnul = String.Format("{0:000000}", System.DateTime.Now.ToString("HHmmss"));
                    order[15] = String.Format("{0:000000}", System.DateTime.Now.ToString("HHmmss"));
                    pOperacion += String.Format("{0:000000}", System.DateTime.Now.ToString("HHmmss"));
                    iFechaAnul = String.Format("{0:000000}", System.DateTime.Today.ToString("yyyyMMdd"));
                    order[16] = String.Format("{0:000000}", System.DateTime.Today.ToString("yyyyMMdd"));
                    pOperacion += String.Format("{0:000000}", System.DateTime.Today.ToString("yyyyMMdd"));
                    pOperacion = pOperacion + new string(' ', 6);
                    order[17] = new string(' ', 6);
                }
                else
                {
                    if (iTipoTran == 3)
                    {
                        // Type 3 sends the six-digit sequence, then the time and date exactly as
                        // the caller passed them, then the approval code unpadded.
                        pOperacion += String.Format("{0:000000}", iSecuencia);
                        order[14] = String.Format("{0:000000}", iSecuencia);
                        pOperacion += String.Format("{0:000000}", iHoraAnul);
                        order[15] = String.Format("{0:000000}", iHoraAnul);
                        pOperacion += String.Format("{0:000000}", iFechaAnul);
                        order[16] = String.Format("{0:000000}", iFechaAnul);
                        pOperacion += iAprobacion;
                        order[17] = iAprobacion;
                    }
                    else
                    {
                        // Any other type sends blanks for sequence and approval, with the caller's
                        // time and date in between.
                        pOperacion = pOperacion + new string(' ', 6);
                        order[14] = new string(' ', 6);
                        pOperacion += String.Format("{0:000000}", iHoraAnul);
                        order[15] = String.Format("{0:000000}", iHoraAnul);
                        pOperacion += String.Format("{0:000000}", iFechaAnul);
                        order[16] = String.Format("{0:000000}", iFechaAnul);
                        pOperacion = pOperacion + new string(' ', 6);
                        order[17] = new string(' ', 6);

                    }
                }
                // Network "1" sends its trimmed MID padded to 15 and its upper-cased TID padded to
                // 8; any other network value sends network 2's. A trimmed MID longer than 15 or
                // TID longer than 8 throws.
                if (pRed == "1")
                {
                    pOperacion = pOperacion + pMidRed1.Trim() + new string(' ', 15 - pMidRed1.Trim().Length);
                    order[18] = pMidRed1.Trim() + new string(' ', 15 - pMidRed1.Trim().Length);
                    pOperacion = pOperacion + pTidRed1.Trim().ToUpper() + new string(' ', 8 - pTidRed1.Trim().ToUpper().Length);
                    order[19] = pTidRed1.Trim().ToUpper() + new string(' ', 8 - pTidRed1.Trim().ToUpper().Length);
                }
                else
                {
                    pOperacion = pOperacion + pMidRed2.Trim() + new string(' ', 15 - pMidRed2.Trim().Length);
                    order[18] = pMidRed2.Trim() + new string(' ', 15 - pMidRed2.Trim().Length);
                    pOperacion = pOperacion + pTidRed2.Trim().ToUpper() + new string(' ', 8 - pTidRed2.Trim().ToUpper().Length);
                    order[19] = pTidRed2.Trim().ToUpper() + new string(' ', 8 - pTidRed2.Trim().ToUpper().Length);
                }
                // The trimmed, upper-cased station padded to 15 and 20 spaces close the frame.
                pOperacion = pOperacion + pEstacion.Trim().ToUpper() + new string(' ', 15 - pEstacion.Trim().ToUpper().Length);
                order[20] = pEstacion.Trim().ToUpper() + new string(' ', 15 - pEstacion.Trim().ToUpper().Length);
                pOperacion = pOperacion + new string(' ', 20);
                order[21] = new string(' ', 20);
                //
                if (pVersionPP == 3)
                {
                    //

                    order[22] = CajaPinpad.ProcessData.padright(CifradoTrama.getHash(), 32, ' ');
                    byte[] sendingData = ProcessData.getFinalData(order);
                    var sendingDataText = ProcessData.hex2AsciiStr(ProcessData.byte2hex(sendingData));
                    if (pLogEstacion == 1)
                    {
                        GrabarLog("Se Envía Información para Autorización al dispositivo Pinpad");
                        GrabarLog(sendingDataText);
                    }
                    if (Conexion.Connectar(pPinpadIP, pPuertoPP, sendingData, pTimeoutPinpad))
                    {
                        var recivedData = ProcessData.hex2AsciiStr(ProcessData.byte2hex(Conexion.getDataRecived()));
                        if (pLogEstacion == 1)
                        {
                            GrabarLog("Se Recibe Información de solicitud de Autorización del dispositivo Pinpad");
                            GrabarLog(recivedData);
                        }
                        // The last 32 characters of the reply hold its hash; when it fails
                        // validation the fixed failure frame replaces the reply, and that frame's
                        // code at 2-4 is 00, so the pError test below decides what happens next.
                        string hashRecived = recivedData.Substring(recivedData.Length - 32);
                        if (CifradoTrama.validateHash(hashRecived))
                        {
                            pRespuesta = recivedData.Substring(4);
                        }
                        else
                        {
                            pRespuesta = "PP00  99FALLO CONECTION                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                           D0ED6049225AC92207A2C76211E186A9";
                        }
                    }
                    else
                    {
                        // A failed connection is logged only when pLogEstacion is 1, and the same
                        // fixed failure frame becomes the reply.
                        if (pLogEstacion == 1)
                        {
                            GrabarLog("Fallo de la Conexión con el Pinpad");
                            GrabarLog("PP00  99FALLO CONECTION                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                           D0ED6049225AC92207A2C76211E186A9");

                        }
                        pRespuesta = "PP00  99FALLO CONECTION                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                           D0ED6049225AC92207A2C76211E186A9";

                    }


                }
                else
                {
                    if (pVersionPP == 2)
                    {
                        //VERSION 2
                        cfg = new PriveNor.LANConfig(pPinpadIP, pPuertoPP, pTimeoutPinpad, pMidRed1, pTidRed1, pEstacion, pVersionPP, pVersionEnc);
                        PriveNor.LAN Objeto = new PriveNor.LAN(pPinpadIP, pPuertoPP, pTimeoutPinpad, pMidRed1, pTidRed1, pEstacion, pVersionPP, pVersionEnc);

                        PriveNor.RespuestaProcesoPago rpp = null;
                        PriveNor.EnvioProcesoPago epp = new PriveNor.EnvioProcesoPago();
                        epp.TipoTransaccion = Convert.ToString(iTipoTran);
                        epp.RedAdquirente = pRed;
                        epp.MID = pMidRed1;
                        epp.TID = pTidRed1;
                        epp.CodigoDiferido = Convert.ToString(iTipoCompra);
                        epp.PlazoDiferido = Convert.ToString(iCuota);
                        epp.MesesGracia = Convert.ToString(0);
                        //
                        epp.MontoTotal = String.Format("{0:000000000000}", iMontoTotal * 100);
                        epp.Base0 = String.Format("{0:000000000000}", iBase0 * 100);
                        epp.BaseImponible = String.Format("{0:000000000000}", iBase12 * 100);
                        epp.IVA = String.Format("{0:000000000000}", iIva * 100);
                        if (iServicio == 0)
                        {
                            
                            epp.Servicio = new string(' ', 12);
                        }
                        else
                        {
                            epp.Servicio = String.Format("{0:000000000000}", iServicio * 100);
                        }
                        if (iPropina == 0)
                        {
                            epp.Propina = new string(' ', 12);
                        }
                        else
                        {
                            epp.Propina = String.Format("{0:000000000000}", iPropina * 100);
                        }
                        epp.Referencia = Convert.ToString(iSecuencia);
                        epp.Autorizacion = iAprobacion;

                        rpp = Objeto.ProcesoPago(epp);
                        //
                        pRespuesta = "PP";
                        pRespuesta += rpp.CodigoRespuesta; //pCodigo;
                        pRespuesta += rpp.RedAdquirente;  //pRed;
                        pRespuesta += rpp.CodigoRespuestaAut; //pCodRespuesta;
                        pRespuesta += rpp.MensajeRespuestaAut; //pMensaje;
                        pRespuesta += rpp.Referencia; //pSencuencia;
                        pRespuesta += rpp.Lote; //pLote;
                        pRespuesta += rpp.Hora; //pHora;
                        pRespuesta += rpp.Fecha; //pFecha;
                        pRespuesta += rpp.Autorizacion; //pAutorizacion;
                        pRespuesta += rpp.TID; //pTerminal;
                        pRespuesta += rpp.MID; //pComercio;
                        pRespuesta += rpp.Interes; //pInteres
                        pRespuesta += rpp.Publicidad; //pPromocion;
                        pRespuesta += rpp.CodigoAdquirente; //pCodAdq;
                        pRespuesta += rpp.NombreAdquirente; //pAdq;
                        pRespuesta += rpp.Filler1;
                        pRespuesta += rpp.ModoLectura; //pModo;
                        pRespuesta += rpp.TarjetaHabiente; //pNombre;
                        pRespuesta += rpp.MontoFijo;// pMontoFijo;
                        pRespuesta += rpp.AplicacionEMV; //   pEmv1;
                        //
                        pRespuesta += rpp.AID; //   pEmv2;
                        pRespuesta += rpp.Criptograma; //   pEmv3;
                        pRespuesta += rpp.PIN; //   pPin;
                        pRespuesta += rpp.ARQC; //   pArqc;
                        pRespuesta += rpp.TVR;
                        pRespuesta += rpp.TSI;
                        pRespuesta += rpp.NumeroTajeta; //   pTarjeta;
                        pRespuesta += rpp.FechaVencimiento; //   pFecVen;
                        pRespuesta += rpp.NumerTarjetaEncriptado; //   pTrack;
                        pRespuesta += new string(' ', 27);

                    }
                    else
                    {
                        // The legacy path waits three seconds after the call, then takes the two
                        // characters at 6 as iCodigo and 18 characters from 8 as iRespuesta before
                        // the general parsing.
                        pRespuesta = mienvio.Envio_requerimientoPinpad(null, pPuertoPinpad, pTimeoutPinpad, pOperacion, pRutaBines, pLogEstacion);
                        //Esperando tarjeta
                        System.Threading.Thread.Sleep(3000);
                        //
                        iCodigo = pRespuesta.Substring(6, 2);

                        iRespuesta = pRespuesta.Substring(8, 18);
                        if (pLogEstacion == 1)
                        {
                            GrabarLog("Se Recibe Información de solicitud de Autorización del dispositivo Pinpad");
                            GrabarLog(pRespuesta);
                        }
                    }
                }


                // The code at 2-4 decides success, except when the network at 4-6 is 02 and that
                // code is 00; then the authoriser's code at 6-8 decides. A reply starting PP000205
                // gives pError 05, so nothing is recorded.
                if (pRespuesta.Substring(4, 2) == "02" && pRespuesta.Substring(2, 2) == "00")
                {
                    pError = pRespuesta.Substring(6, 2);
                }
                else
                {
                    pError = pRespuesta.Substring(2, 2);
                }
                //

                if (pError == "00")
                {
                    //Procesar  Respuesta String pRespuesta;
                    pResultado = ProcesarRespuesta(pRespuesta,
                     ref iCodigo, ref pCodigoRed, ref pCodRespuesta, ref pMensaje, ref pSencuencia, ref pLote, ref pHora, ref pFecha, ref pAutorizacion,
                    ref pTerminal, ref pComercio, ref pInteres, ref pPromocion, ref pCodAdq, ref pAdq,
                    ref pMarca, ref pModo, ref pNombre, ref pMontoFijo, ref pEmv1, ref pEmv2, ref pEmv3, ref pPin, ref pArqc,
                    ref pTarjeta, ref pFecVen, ref pTrack, ref iRespuesta
                    ,ref pMid2
                    );
                    // pTrx starts as one space; for iTipoTran 4 and above it stays that way, and
                    // that blank statement is still logged and sent below.
                    string pTrx = " ";
                    // Types below 4 insert the transaction into Captura: amounts as 13-digit
                    // cents, the second character of the reading mode, the raw request and reply,
                    // and the literals G and N. Text values pass through LiteralSql, except pModo,
                    // which is placed unquoted, which is why ProcesarRespuesta replaces a blank
                    // mode with " 3".
                    if (iTipoTran < 4)
                    {
                        ///Grabar Base de TRX
                        pTrx = "insert into Captura values ('" + LiteralSql(pComercio) + "','" + LiteralSql(pTerminal) + "','" + LiteralSql(pFecha) + "','" + LiteralSql(pHora) + "','" + LiteralSql(pSencuencia) + "','" + LiteralSql(pAutorizacion) + "','" + LiteralSql(pLote) + "','" + String.Format("{0:0000000000000}", iMontoTotal * 100) + "','" + LiteralSql(pModo.Substring(1, 1)) + "','" + String.Format("{0:00}", iTipoCompra) + "','" + String.Format("{0:00}", iCuota) + "','" + String.Format("{0:0000000000000}", iIva * 100) + "','" + String.Format("{0:0000000000000}", iServicio * 100) + "','" + String.Format("{0:0000000000000}", iPropina * 100) + "','" + String.Format("{0:0000000000000}", pInteres * 100) + "','" + String.Format("{0:0000000000000}", pMontoFijo * 100) + "','" + String.Format("{0:0000000000000}", 0) + "','" + String.Format("{0:0000000000000}", 0) + "','" + String.Format("{0:0000000000000}", 0) + "','" + String.Format("{0:0000000000000}", iBase0 * 100) + "','" + String.Format("{0:0000000000000}", iBase12 * 100) + "','" + LiteralSql(pOperacion) + "','" + LiteralSql(pRespuesta) + "','" + "G','" + String.Format("{0:00}", iTipoTran) + "','" + LiteralSql(pRespuesta.Substring(6, 2)) + "','" + LiteralSql(pSencuencia) + "','" + LiteralSql(pCodigoRed) + "','" + LiteralSql(pCodAdq) + "','" + LiteralSql(pAdq) + "','" + LiteralSql(pMarca) + "'," + pModo + ",'" + LiteralSql(pTarjeta) + "','" + LiteralSql(pFecVen) + "','N','" + LiteralSql(pEstacion.Trim().ToUpper()) + "', NEWID(),NULL)";

                        try
                        {
                            // If the insert cannot reach the service, the statement is appended to
                            // DUMPTRX.DMP so the next Autorizar replays it, and a note plus the
                            // statement go to LogTrx.txt when logging is on.
                            pResultado = p_ServicioRG.SentenciaSQL(pEstacion, pTrx);
                        }
                        catch (Exception ex)
                        {
                            if (pLogEstacion == 1)
                            {
                                GrabarLog("DravetroRutaLog", "ERROR COMM WEBSERVICES Se Graba DUMP", "LogTrx.txt");
                                GrabarLog("DravetroRutaLog", pTrx, "LogTrx.txt");
                            }
                            GrabarLog("DravetroRutaDUMP", pTrx, "DUMPTRX.DMP");
                            GrabarLog(ex.Message);
                        }
                        //
                        if (pVersionPP == 2)
                        {
                            //VERSION 2
                            if (pCodRespuesta == "00")
                            {
                                // Version 2 keeps its counters in the network 1 fields whatever
                                // network answered; after an approved 00 the reply's sequence and
                                // lot replace them, otherwise the stored values are written back
                                // unchanged.
                                pSecRed1 = Convert.ToInt32(pSencuencia);
                                pLoteRed1 = Convert.ToInt32(pLote);
                            }
                            pTrx = "UPDATE EstacionXReddePagos SET Lote = " + pLoteRed1.ToString() + ",Secuencia = " + pSecRed1.ToString() + " where Id_Estacion='" + LiteralSql(pEstacion) + "' and Id_Red=" + pCodigoRed;
                        }
                        else
                        {
                            // A network code of two spaces means a V1 reply with no counters, so
                            // no update is built; 01 updates network 1's counters and any other
                            // code network 2's, in each case only taking new values after an
                            // approved 00.
                            if (pCodigoRed == "  ")
                            {
                                //protocolo V1
                                pTrx = " ";
                            }
                            else
                            {
                                if (pCodigoRed == "01")
                                {
                                    if (pCodRespuesta == "00")
                                    {
                                        pSecRed1 = Convert.ToInt32(pSencuencia);
                                        pLoteRed1 = Convert.ToInt32(pLote);
                                    }
                                    pTrx = "UPDATE EstacionXReddePagos SET Lote = " + pLoteRed1.ToString() + ",Secuencia = " + pSecRed1.ToString() + " where Id_Estacion='" + LiteralSql(pEstacion) + "' and Id_Red=" + pCodigoRed;
                                }
                                else
                                {
                                    if (pCodRespuesta == "00")
                                    {
                                        pSecRed2 = Convert.ToInt32(pSencuencia);
                                        pLoteRed2 = Convert.ToInt32(pLote);
                                    }
                                    pTrx = "UPDATE EstacionXReddePagos SET Lote = " + pLoteRed2.ToString() + ",Secuencia = " + pSecRed2.ToString() + " where Id_Estacion='" + LiteralSql(pEstacion) + "' and Id_Red=" + pCodigoRed;
                                }
                            }
                        }
                    }
                    //
                    if (pLogEstacion == 1)
                    {
                        // The counter update, or the blank statement, is logged to LogTrx.txt when
                        // logging is on.
                        GrabarLog("DravetroRutaLog", pTrx, "LogTrx.txt");
                    }
                    try
                    {
                        // A failure sending the counter update is handled like the insert: the
                        // statement goes to DUMPTRX.DMP for the next replay.
                        pResultado = p_ServicioRG.SentenciaSQL(pEstacion, pTrx);
                    }
                    catch (Exception ex)
                    {
                        GrabarLog("DravetroRutaDUMP", pTrx, "DUMPTRX.DMP");
                        GrabarLog(ex.Message);

                    }
                }
                return pRespuesta;
            }

        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal: it's becomes
        /// it''s. A null stays null, and concatenating null adds no text.
        /// </summary>
        private static string LiteralSql(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Cuts a fixed-width pinpad reply into fields by position and returns the reply unchanged.
        /// Layout: 2-4 code, 4-6 network, 6-8 authoriser code, 8-28 message, 28-34 sequence, 34-40
        /// lot, 40-46 time, 46-54 date, 54-60 approval, 60-68 terminal, 68-83 merchant, then
        /// interest, promotion, acquirer code and name, brand, mode, cardholder, fixed amount, EMV
        /// data, PIN, ARQC, card, expiry and track up to 513. With code 00 the reply must reach 513
        /// characters, or Substring throws.
        /// </summary>
        public string ProcesarRespuesta(string Mensaje, ref string iCodigo, ref string iCodigoRed, ref string iCodRespuesta, ref string iMensaje, ref string iSencuencia, ref string iLote, ref string iHora, ref string iFecha, ref string iAutorizacion,
                                        ref string iTerminal, ref string iComercio, ref double iInteres, ref string iPromocion, ref string iCodAdq, ref string iAdq,
                                        ref string iMarca, ref string iModo, ref string iNombre, ref double iMontoFijo, ref string iEmv, ref string iEmv2, ref string iEmv3, ref string iPin, ref string iArqc,
                                        ref string iTarjeta, ref string iFecVen, ref string iTrack, ref string iRespuesta
                                        , ref string Mid2
           )
        {

            //Codigo de Operacion
            iCodigo = Mensaje.Substring(2, 2);
            // iRespuesta and iCodigoRed are read whatever the code, so every reply passed here
            // must be at least 26 characters long.
            iRespuesta = Mensaje.Substring(8, 18);
            //
            iCodigoRed = Mensaje.Substring(4, 2);
            if (iCodigo == "00")
            {
                //
                iCodRespuesta = Mensaje.Substring(6, 2);
                iMensaje = Mensaje.Substring(8, 20);

                iSencuencia = Mensaje.Substring(28, 6);
                iLote = Mensaje.Substring(34, 6);
                iHora = Mensaje.Substring(40, 6);
                iFecha = Mensaje.Substring(46, 8);
                iAutorizacion = Mensaje.Substring(54, 6);

                // A declined authorisation takes the time and date from the local clock; the date
                // stays eight characters because the numeric pattern does not apply to a string.
                if (iCodRespuesta != "00")
                {
                    iHora = String.Format("{0:000000}", System.DateTime.Now.ToString("HHmmss"));
                    iFecha = String.Format("{0:000000}", System.DateTime.Today.ToString("yyyyMMdd"));
                }

                iTerminal = Mensaje.Substring(60, 8);
                iComercio = Mensaje.Substring(68, 15);
                //

                Mid2 = Mensaje.Substring(68, 15);
                // A blank terminal falls back to the configured TID and MID of pRed's network.
                // Otherwise version 3 keeps the reply's terminal with network 2's MID, and version
                // 2 uses network 1's ids and reports network 01.
                if (iTerminal.Trim() == "")
                {
                    if (pRed == "1")
                    {
                        iTerminal = pTidRed1;
                        iComercio = pMidRed1;
                    }
                    else
                    {
                        iTerminal = pTidRed2;
                        iComercio = pMidRed2;
                    }

                }
                else
                {
                    if (pVersionPP == 3)
                    {
                        iComercio = pMidRed2;
                    }
                    else
                    {
                        if (pVersionPP == 2)
                        {
                            iComercio = pMidRed1;
                            iTerminal = pTidRed1;
                            iCodigoRed = "01";
                        }
                    }
                }
                //
                iInteres = 0.00;
                //Posicion 83 > 83,12
                if (Mensaje.Substring(83, 12).Trim().Length > 0)
                {
                    // Interest is twelve digits of cents: 000000001250 gives 12.5. A field of
                    // spaces leaves it at 0, and any other non-numeric text throws
                    // FormatException.
                    iInteres = Convert.ToDouble(Mensaje.Substring(83, 12)) / 100;
                }
                iPromocion = Mensaje.Substring(95, 80);
                iCodAdq = Mensaje.Substring(175, 3);
                iAdq = Mensaje.Substring(178, 30);
                // For version 3 the acquirer code and 30-character name are replaced with fixed
                // values chosen by network 02, 03 or 01; other versions keep what the reply
                // carries.
                if (iCodigoRed == "02")
                {
                    if (pVersionPP == 3)
                    {
                        iCodAdq = "999";
                        iAdq = "CREDIMATIC01                  ";
                    }
                }
                else
                {
                    if (iCodigoRed == "03")
                    {
                        if (pVersionPP == 3)
                        {
                            iCodAdq = "998";
                            iAdq = "BANCOAUSTRO                   ";
                        }
                    }
                    else
                    {
                        if (iCodigoRed == "01")
                        {
                            if (pVersionPP == 3)
                            {
                                iCodAdq = "997";
                                iAdq = "CREDIMATIC01                  ";
                            }
                        }
                    }
                }
                //
                iMarca = Mensaje.Substring(208, 25);
                iModo = Mensaje.Substring(233, 2);
                // A blank mode becomes " 3", since Autorizar places this value unquoted in the SQL
                // insert and reads its second character.
                if (iModo.Trim() == "") iModo = " 3";
                // Apostrophes in the cardholder name become spaces before the name reaches any SQL
                // text.
                iNombre = Mensaje.Substring(235, 40).Replace("'", " ");
                iMontoFijo = 0.0;
                if (Mensaje.Substring(275, 12).Trim().Length > 0)
                {
                    // The fixed amount at 275-287 is parsed like interest: twelve digits of cents
                    // divided by 100, left at 0 when blank.
                    iMontoFijo = Convert.ToDouble(Mensaje.Substring(275, 12)) / 100;
                }
                // EMV data, PIN and ARQC are taken at their fixed widths; positions 380-394 are
                // skipped and not read.
                iEmv = Mensaje.Substring(287, 20);
                iEmv2 = Mensaje.Substring(307, 20);
                iEmv3 = Mensaje.Substring(327, 22);
                iPin = Mensaje.Substring(349, 15);
                iArqc = Mensaje.Substring(364, 16);
                iTarjeta = Mensaje.Substring(394, 25);
                iFecVen = Mensaje.Substring(419, 4);
                iTrack = Mensaje.Substring(423, 90);
            }
            return Mensaje;
        }


        /// <summary>
        /// Closes the current lot on both networks: sequences and lots are incremented in memory
        /// before anything is sent, the lots from before the increment go back to the caller, and
        /// the new values are written to EstacionXReddePagos at the end. Lot 5 with sequence 120 on
        /// network 1 becomes lot 6 with sequence 121, and iLoteRed1 returns 5. The counters stay
        /// incremented in memory even when the method returns early on a pinpad error.
        /// </summary>
        public string ProcesoControl(ref string iCodigo, ref string iRed, ref string iRespuesta, ref int iLoteRed1, ref int iLoteRed2)
        {
            pEstado = "";

            if (pVersionPP == 0)
            {
                // For the legacy protocol an empty pRutaBines means configuration never ran, so
                // ER97 is returned before any counter changes.
                if (pRutaBines == "")
                {
                    pEstado = "ER97Error No estan configurados los parametros del Equipo";
                    iCodigo = pEstado.Substring(2, 2);
                    iRespuesta = pEstado.Substring(4);
                    return pEstado;
                }
            }

            Trx.Messaging.Envio mienvio = new Trx.Messaging.Envio();

            string pOperacion;
            string[] order;
            order = new string[23];
            // The legacy frame is PC, network 1's lot and sequence, network 2's lot and sequence
            // (six digits each), both MIDs padded to 15, both TIDs to 8 and the station to 15.
            // order holds network 2's lot and sequence at 1-2 and network 1's at 3-4, item 7 is 23
            // spaces, item 9 is "2", and network 1's MID and TID are not in order.
            pOperacion = order[0] = "PC";
            pSecRed1 += 1;
            pSecRed2 += 1;
            iLoteRed1 = pLoteRed1;
            iLoteRed2 = pLoteRed2;
            pLoteRed1 += 1;
            pLoteRed2 += 1;
            //loteRed1
            pOperacion += String.Format("{0:000000}", pLoteRed1);
            order[3] = String.Format("{0:000000}", pLoteRed1);
            //sec1
            pOperacion += String.Format("{0:000000}", pSecRed1);
            order[4] = String.Format("{0:000000}", pSecRed1);
            //lote2
            pOperacion += String.Format("{0:000000}", pLoteRed2);
            order[1] = String.Format("{0:000000}", pLoteRed2);
            //sec2
            pOperacion += String.Format("{0:000000}", pSecRed2);
            order[2] = String.Format("{0:000000}", pSecRed2);
            //
            pOperacion = pOperacion + pMidRed1 + new string(' ', 15 - pMidRed1.Length);
            pOperacion = pOperacion + pTidRed1.ToUpper() + new string(' ', 8 - pTidRed1.Length);
            //
            pOperacion = pOperacion + pMidRed2 + new string(' ', 15 - pMidRed2.Length);
            order[5] = pMidRed2 + new string(' ', 15 - pMidRed2.Length);
            pOperacion = pOperacion + pTidRed2.ToUpper() + new string(' ', 8 - pTidRed2.Length);
            order[6] = pTidRed2.ToUpper() + new string(' ', 8 - pTidRed2.Length);
            //
            pOperacion = pOperacion + pEstacion.ToUpper() + new string(' ', 15 - pEstacion.Length);
            order[7] = new string(' ', 23);
            order[8] = pEstacion.ToUpper() + new string(' ', 15 - pEstacion.Length);
            order[9] = "2";

            if (pVersionPP == 0)
            {
                // In legacy mode a non-empty iCodigo skips the pinpad and reports the close as
                // authorised, and the counters are still saved below.
                if (iCodigo == "")
                {
                    pEstado = mienvio.Envio_requerimientoPinpad(null, pPuertoPinpad, pTimeoutPinpad, pOperacion, pRutaBines, pLogEstacion);
                    if (pEstado.Substring(2, 2) != "00")
                    {
                        iCodigo = pEstado.Substring(2, 2);
                        iRespuesta = pEstado.Substring(6, 20);
                        return pEstado;
                    }
                    else
                    {
                        iCodigo = pEstado.Substring(2, 2);
                        iRespuesta = pEstado.Substring(6, 20);
                        iRed = pEstado.Substring(4, 2);
                    }
                }
                else
                {
                    pEstado = "PC0000AUTORIZADO      ";
                    iCodigo = "00";
                    iRespuesta = "CIERRE DE CONTROL OK";
                    iRed = "00";
                }
            }
            else
            {
                if (pVersionPP == 2)
                {
                    // Version 2 rebuilds cfg and the LAN object and sends network 1's MID, TID,
                    // new lot and new sequence with the station as the cash-box id.
                    cfg = new PriveNor.LANConfig(pPinpadIP, pPuertoPP, pTimeoutPinpad, pMidRed1, pTidRed1, pEstacion, pVersionPP, pVersionEnc);
                    PriveNor.LAN Objeto = new PriveNor.LAN(pPinpadIP, pPuertoPP, pTimeoutPinpad, pMidRed1, pTidRed1, pEstacion, pVersionPP, pVersionEnc);
                    PriveNor.RespuestaProcesoControl rpc;
                    PriveNor.EnvioProcesoControl epc = new PriveNor.EnvioProcesoControl();

                    epc.MID = pMidRed1;
                    epc.TID = pTidRed1;
                    epc.CajaID = pEstacion;
                    epc.Lote = Convert.ToString(pLoteRed1);
                    epc.Referencia = Convert.ToString(pSecRed1);

                    rpc = Objeto.ProcesoControl(epc);
                    if (rpc.CodigoRespuesta == "00")
                    {
                        pEstado = "PC0000AUTORIZADO      ";
                        iCodigo = "00";
                        iRespuesta = "CIERRE DE CONTROL OK";
                        iRed = "00";
                    }
                    else
                    {
                        // A non-00 LAN answer returns code plus message and skips the database
                        // update, while the in-memory counters remain advanced.
                        iCodigo = rpc.CodigoRespuesta;
                        iRespuesta = rpc.MensajeRespuesta;
                        pEstado = iCodigo + iRespuesta;
                        return pEstado;
                    }

                }
                else
                {
                    if (pVersionPP == 3)
                    {
                        order[10] = CajaPinpad.ProcessData.padright(CifradoTrama.getHash(), 32, ' ');

                        byte[] sendingData;
                        sendingData = ProcessData.getFinalData(order);
                        var sendingDataText = ProcessData.hex2AsciiStr(ProcessData.byte2hex(sendingData));
                        if (pLogEstacion == 1)
                        {
                            GrabarLog("Se Envía Proceso de Control al dispositivo Pinpad");
                            GrabarLog(sendingDataText);
                        }
                        if (Conexion.Connectar(pPinpadIP, pPuertoPP, sendingData, pTimeoutPinpad))
                        {
                            var recivedData = ProcessData.hex2AsciiStr(ProcessData.byte2hex(Conexion.getDataRecived()));
                            if (pLogEstacion == 1)
                            {
                                GrabarLog("Se Recibe Proceso de Control al dispositivo Pinpad");
                                GrabarLog(recivedData);
                            }
                            // Version 3 reports success as soon as any reply arrives; the reply is
                            // only logged, not checked.
                            pEstado = "PC0000AUTORIZADO      ";
                            iCodigo = "00";
                            iRespuesta = "CIERRE DE CONTROL OK";
                            iRed = "00";

                        }
                        else
                        {
                            iCodigo = "99";
                            iRespuesta = "FALLO CONECTION";
                            pEstado = iCodigo + iRespuesta;
                            return pEstado;
                        }
                    }
                }
            }
            
            // Version 2 writes network 1's counters to every network row of the station; the other
            // versions update networks 1 and 2 of the station and RUC separately. The status of
            // the last SQL call is what the method returns.
            if (pVersionPP==2)
            {
                string pTrx = "UPDATE EstacionXReddePagos SET Lote = " + pLoteRed1.ToString() + ",secuencia = " + pSecRed1.ToString() + " where Id_Estacion='" + LiteralSql(pEstacion) + "'";
                pRespuesta = p_ServicioRG.SentenciaSQL(pEstacion, pTrx);
            }
            else
            {
                string pTrx = "UPDATE EstacionXReddePagos SET Lote = " + pLoteRed1.ToString() + ",secuencia = " + pSecRed1.ToString() + " where Id_Estacion='" + LiteralSql(pEstacion) + "' and Ruc_Empresa='" + LiteralSql(pRuc) + "' and Id_Red=1";
                pRespuesta = p_ServicioRG.SentenciaSQL(pEstacion, pTrx);
                //
                pTrx = "UPDATE EstacionXReddePagos SET Lote = " + pLoteRed2.ToString() + ",secuencia = " + pSecRed2.ToString() + " where Id_Estacion='" + LiteralSql(pEstacion) + "' and Ruc_Empresa='" + LiteralSql(pRuc) + "' and Id_Red=2";
                pRespuesta = p_ServicioRG.SentenciaSQL(pEstacion, pTrx);
            }

            return pRespuesta;
        }


        public object GenerarLote(string iEstacion, int iRed, int iLote, ref string iCodigo, ref string iRespuesta)
        {
            // The station's RUC is stored in pRuc for the lot query, and pRespuesta is then
            // cleared; the service's message for the lot comes back through iRespuesta.
            pRespuesta = LeerRucEstacion(iEstacion, ref pRuc);
            pRespuesta = null;
            Lotes[] iConjuntoLote = p_ServicioRG.GeneraLote(iEstacion, pRuc, iRed, iLote, ref iRespuesta);
            return iConjuntoLote;
        }


        /// <summary>
        /// Writes a capture file of the station's transactions for one network into the folder from
        /// LeerParametrosEstacion, using the control number from that same call in trailer lines.
        /// Network 1 gets one MMddyyyy.DIF file per day and returns 9909 if it already exists;
        /// other networks get the first free T05DDIFnnnn_yyyyMMdd.TXT. Returns 9908 with the
        /// exception text on failure, and "ok" otherwise, even when the service reports a non-0000
        /// code and no file is written.
        /// </summary>
        public string GenerarCaptura(string iEstacion, int iRed, string iRespuesta)
        {
            string iRuc = null;
            int pnrocontrol = 0;
            string pTargetPathd = null;
            int secuencia = 1;
            string pFullPathFilenamed = null;
            string Filename = "";
            string PIDd = null;
            string PMid = null;
            string pLote = null;
            char pCeros = '0';
            char pEspacios = ' ';
            StreamWriter fileCaptura = null;

            // Holds up to 1000 total rows for networks other than 1: MID, TID, lot, total amount
            // and transaction count.
            string[,] pCaptura = new string[1000, 5];
            int PIndex = 0;

            pRespuesta = LeerRucEstacion(iEstacion, ref iRuc);
            //
            pRespuesta = LeerParametrosEstacion(iEstacion, iRuc, iRed, ref pnrocontrol, ref pTargetPathd);
            if (iRed == 1)
            {//Datafast
                pFullPathFilenamed = pTargetPathd + @"\" + System.DateTime.Now.ToString("MMddyyyy") + ".DIF";
                //
                if (System.IO.File.Exists(pFullPathFilenamed))
                {
                    pRespuesta = "9909 || PROCESO CAPTURA || YA REALIZADO ||";
                    return pRespuesta;
                }
            }
            else
            {
                // The sequence starts at 1 and climbs past existing files: with ..._0001 and
                // ..._0002 present for today, the file name uses 0003.
                while (Filename == "")
                {
                    pFullPathFilenamed = pTargetPathd + @"\" + @"T05DDIF" + String.Format("{0:0000}", secuencia) + "_" + System.DateTime.Now.ToString("yyyyMMdd") + ".TXT";
                    if (System.IO.File.Exists(pFullPathFilenamed))
                    {
                        secuencia++;
                        //
                    }
                    else
                    {
                        //encontre 
                        Filename = pFullPathFilenamed;
                    }
                }
            }
            //
            try
            {
                Captura[] iConjuntoCaptura = p_ServicioRG.GeneraCaptura(iEstacion, iRuc, iRed, ref iRespuesta);
                int nrocaptura = 0;
                int nroregistros = 0;
                // Sets pRspCodigo from the service text; the text must hold three non-empty "||"
                // segments or the split indexing throws, and the catch returns 9908.
                DesarmaMensajeRespuesta(iRespuesta);
                if (this.pRspCodigo == "0000")
                {
                    if (iRed == 1)
                    {
                        // A header line "1" + MID + yyMMdd + 183 spaces starts each run of a new
                        // MID, each transaction gets one line "2" joining the service's fields as
                        // given, and a trailer "9" + yyMMdd + six-digit count closes the file. The
                        // count includes header lines: three transactions under two MIDs give
                        // 000005. Only consecutive rows are compared, so rows must arrive grouped
                        // by MID.
                        fileCaptura = new StreamWriter(pFullPathFilenamed);
                        //
                        foreach (Captura rConjuntoBines in iConjuntoCaptura)
                        {
                            nroregistros++;
                            if (PMid != iConjuntoCaptura[nrocaptura].MID.ToString().Trim())
                            {
                                nroregistros++;
                                fileCaptura.WriteLine("1" + iConjuntoCaptura[nrocaptura].MID.ToString().Trim() + System.DateTime.Now.ToString("yyMMdd") + new string(' ', 183));
                                PMid = iConjuntoCaptura[nrocaptura].MID.ToString().Trim();
                            }

                            fileCaptura.WriteLine("2" + iConjuntoCaptura[nrocaptura].TID.ToString() + iConjuntoCaptura[nrocaptura].FECHA.ToString().Substring(2, 6) +
                                iConjuntoCaptura[nrocaptura].HORA.ToString() + iConjuntoCaptura[nrocaptura].REFERENCIA.ToString() + iConjuntoCaptura[nrocaptura].AUTORIZACION.ToString() +
                                iConjuntoCaptura[nrocaptura].LOTE.ToString() + String.Format("{0:0000000000000}", iConjuntoCaptura[nrocaptura].MONTO) + "1" +
                                iConjuntoCaptura[nrocaptura].TIPOCREDITO.ToString() + iConjuntoCaptura[nrocaptura].CUOTAS.ToString() + iConjuntoCaptura[nrocaptura].IVA.ToString() +
                                iConjuntoCaptura[nrocaptura].SERVICIO.ToString() + iConjuntoCaptura[nrocaptura].PROPINA.ToString() + iConjuntoCaptura[nrocaptura].INTERES.ToString() +
                                iConjuntoCaptura[nrocaptura].MONTOFIJO.ToString() + iConjuntoCaptura[nrocaptura].ICE.ToString() + iConjuntoCaptura[nrocaptura].OTROSIMPUESTOS.ToString() +
                                iConjuntoCaptura[nrocaptura].CASHOVER.ToString() + iConjuntoCaptura[nrocaptura].BASE0.ToString() + iConjuntoCaptura[nrocaptura].BASE12.ToString() + new string(' ', 13)
                                );
                            nrocaptura++;
                        }
                        fileCaptura.WriteLine("9" + System.DateTime.Now.ToString("yyMMdd") + String.Format("{0:000000}", nroregistros) + new string(' ', 187));
                        fileCaptura.Close();
                    }
                    else
                    {
                        // Totals per MID, TID and lot come from a second call and are read into
                        // pCaptura by position, so their order must match the order in which those
                        // groups appear in the transaction list.
                        TCaptura[] iConjuntoTotalCaptura = p_ServicioRG.LeerTotalesCaptura(iEstacion, iRuc, iRed, ref iRespuesta);
                        DesarmaMensajeRespuesta(iRespuesta);
                        if (pRspCodigo == "0000")
                        {
                            fileCaptura = new StreamWriter(pFullPathFilenamed);

                            foreach (TCaptura rConjuntoBines in iConjuntoTotalCaptura)
                            {
                                pCaptura[PIndex, 0] = iConjuntoTotalCaptura[PIndex].MID.ToString();
                                pCaptura[PIndex, 1] = iConjuntoTotalCaptura[PIndex].TID.ToString();
                                pCaptura[PIndex, 2] = iConjuntoTotalCaptura[PIndex].LOTE.ToString();
                                pCaptura[PIndex, 3] = iConjuntoTotalCaptura[PIndex].TOTALMONTO.ToString();
                                pCaptura[PIndex, 4] = iConjuntoTotalCaptura[PIndex].TOTALTRX.ToString();
                                PIndex++;
                            }
                            string cadena;
                            PIndex = 0;
                            foreach (Captura rConjuntoBines in iConjuntoCaptura)
                            {
                                nroregistros++;

                                // A change of MID, TID or lot starts a group: the previous group
                                // is closed with a TN line carrying date, lot, control number and
                                // that group's TOTALTRX plus 2, then a C header with MID, date,
                                // lot, TID, count and amount is written. nroregistros rises twice
                                // per transaction, so it exceeds 1 from the second transaction on
                                // and the first group gets no TN before it.
                                if (PMid != iConjuntoCaptura[nrocaptura].MID.ToString().Trim() || PIDd != iConjuntoCaptura[nrocaptura].TID.ToString().Trim() ||
                                     pLote != iConjuntoCaptura[nrocaptura].LOTE.ToString().Trim())
                                {
                                    if (nroregistros > 1)
                                    {
                                        cadena = "TN" + System.DateTime.Now.ToString("yyyyMMdd") + pLote.PadLeft(6, pCeros) + Convert.ToString(pnrocontrol).PadLeft(6, pCeros) + Convert.ToString(Convert.ToInt32(pCaptura[PIndex, 4]) + 2).PadLeft(6, pCeros);
                                        // Summary lines are padded to 160 characters; content
                                        // longer than that gives a negative pad count and throws.
                                        cadena = cadena + new string(' ', 160 - cadena.Length);
                                        fileCaptura.WriteLine(cadena);
                                        PIndex = PIndex + 1;
                                    }
                                    PMid = iConjuntoCaptura[nrocaptura].MID.ToString().Trim();
                                    PIDd = iConjuntoCaptura[nrocaptura].TID.ToString().Trim();
                                    pLote = iConjuntoCaptura[nrocaptura].LOTE.ToString().Trim();
                                    cadena = "C" + iConjuntoCaptura[nrocaptura].MID.ToString().Trim() + System.DateTime.Now.ToString("yyyyMMdd") + pLote.PadLeft(7, pCeros) + iConjuntoCaptura[nrocaptura].TID.ToString().Trim() + pCaptura[PIndex, 4].PadLeft(6, pCeros) + pCaptura[PIndex, 3].PadLeft(13, pCeros) + "ELTANEX                   GUAYAQUIL   ";
                                    cadena = cadena + new string(' ', 160 - cadena.Length);
                                    fileCaptura.WriteLine(cadena);
                                }
                                //
                                nroregistros++;
                                if (PMid != iConjuntoCaptura[nrocaptura].MID.ToString().Trim())
                                {
                                    nroregistros++;
                                    fileCaptura.WriteLine("1" + iConjuntoCaptura[nrocaptura].TID.ToString().Trim() + System.DateTime.Now.ToString("yyMMdd") + new string(' ', 183));
                                    PMid = iConjuntoCaptura[nrocaptura].MID.ToString().Trim();
                                }
                                // Each D line carries the card number padded to 19, date, time,
                                // reference, approval, the amount left-padded to 13, credit type,
                                // two-digit instalments, reading mode, the fixed text 840 and the
                                // tax, tip, interest and base fields as the service returned them.
                                fileCaptura.WriteLine("D" + iConjuntoCaptura[nrocaptura].NTARJETA.ToString().Trim().PadRight(19, pEspacios) + "000000" + iConjuntoCaptura[nrocaptura].FECHA.ToString() +
                                  iConjuntoCaptura[nrocaptura].HORA.ToString() + iConjuntoCaptura[nrocaptura].REFERENCIA.ToString() + iConjuntoCaptura[nrocaptura].AUTORIZACION.ToString() +
                                  iConjuntoCaptura[nrocaptura].MONTO.ToString().PadLeft(13, pCeros) + "1" + iConjuntoCaptura[nrocaptura].TIPOCREDITO.ToString() +
                                  iConjuntoCaptura[nrocaptura].CUOTAS.ToString().PadLeft(2, pCeros) + iConjuntoCaptura[nrocaptura].TIPOLECTURA.ToString() + "840" +
                                  iConjuntoCaptura[nrocaptura].IVA.ToString() + iConjuntoCaptura[nrocaptura].SERVICIO.ToString() + iConjuntoCaptura[nrocaptura].PROPINA.ToString() +
                                  iConjuntoCaptura[nrocaptura].INTERES.ToString() + iConjuntoCaptura[nrocaptura].MONTOFIJO.ToString() + "00000000O" +
                                  iConjuntoCaptura[nrocaptura].CODRESP.ToString() + "2CREDIMATIC01            " + iConjuntoCaptura[nrocaptura].BASE12.ToString() + iConjuntoCaptura[nrocaptura].BASE0.ToString());
                                nrocaptura = nrocaptura + 1;
                            }
                            // The last group is closed after the loop; with no transactions pLote
                            // is still null, PadLeft throws and the catch returns 9908.
                            cadena = "TN" + System.DateTime.Now.ToString("yyyyMMdd") + pLote.PadLeft(6, pCeros) + Convert.ToString(pnrocontrol).PadLeft(6, pCeros) + Convert.ToString(Convert.ToInt32(pCaptura[PIndex, 4]) + 2).PadLeft(6, pCeros);
                            cadena = cadena + new string(' ', 160 - cadena.Length);
                            fileCaptura.WriteLine(cadena);
                            fileCaptura.Close();
                        }
                    }
                }
                return "ok";
            }
            catch (Exception ex)
            {
                // Closes the partly written file before reporting the error, so the file handle is
                // released.
                if (fileCaptura != null) fileCaptura.Close();
                return "9908 || PROCESO CAPTURA || " + ex.ToString() + "||";
            }
        }



        /// <summary>
        /// Procedimiento Desarma el Mensaje de Respuesta 
        /// </summary>
        /// <param name="iMensaje"></param>
        /// <param name="iRspCodigo"></param>
        /// <param name="iRspMensaje"></param>
        public void DesarmaMensajeRespuesta(string iMensaje, ref string iRspCodigo, ref string iRspMensaje, ref string iRspMsgAdicional)
        {
            // Splits a service reply on "||", dropping empty pieces: "8201||LEER EMPRESA||NO
            // EXISTE PARAMETROS||" gives 8201, LEER EMPRESA and NO EXISTE PARAMETROS. Fewer than
            // three non-empty pieces throws IndexOutOfRangeException, and a missing middle piece
            // shifts the later ones forward.
            string[] Cadenas = { "||" };
            string[] s = iMensaje.Split(Cadenas, StringSplitOptions.RemoveEmptyEntries);
            if (string.IsNullOrEmpty(s[0])) s[0] = "";
            iRspCodigo = s[0];
            if (string.IsNullOrEmpty(s[1])) s[1] = "";
            iRspMensaje = s[1];
            if (string.IsNullOrEmpty(s[2])) s[2] = "";
            iRspMsgAdicional = s[2];
        }
        /// <summary>
        /// Procedimiento Desarma el Mensaje de Respuesta 
        /// </summary>
        /// <param name="iMensaje"></param>
        public void DesarmaMensajeRespuesta(string iMensaje)
        {
            // Same split, but the three parts go to pRspCodigo, pRspMensaje and pRspMsgAdicional,
            // which GenerarCaptura reads right after calling it.
            string[] Cadenas = { "||" };
            string[] s = iMensaje.Split(Cadenas, StringSplitOptions.RemoveEmptyEntries);
            if (string.IsNullOrEmpty(s[0])) s[0] = "";
            pRspCodigo = s[0];
            if (string.IsNullOrEmpty(s[1])) s[1] = "";
            pRspMensaje = s[1];
            if (string.IsNullOrEmpty(s[2])) s[2] = "";
            pRspMsgAdicional = s[2];
        }

    }
}
