// Reemplazo pequeno de ServiciosRG, el servicio web del fabricante, que no se puede tener aqui.
// Atiende el contrato IServiciosRG de RenraLia con ServiceHost y BasicHttpBinding en 127.0.0.1 y
// guarda sus datos en SQLite (Mono.Data.Sqlite). Respuestas CODIGO||OPERACION||MENSAJE||: 0000 es
// exito, 9001 registro inexistente (al leer o eliminar; no empieza con "00", que RgFunciones
// toma como exito), 9999 error de SQL.
//   ServiciosRG.exe http://127.0.0.1:<puerto>/ServiciosRG <archivo.db>
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using Mono.Data.Sqlite;
using RenraLia.DorvaNor;

namespace ServiciosRG
{
    [SqliteFunction(Name = "NEWID", Arguments = 0, FuncType = FunctionType.Scalar)]
    public class FuncionNewId : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return Guid.NewGuid().ToString().ToUpper();
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class Servicio : IServiciosRG
    {
        private readonly SqliteConnection Conexion;

        // Columnas de Captura en el orden de los valores del INSERT de RgFunciones.Autorizar.
        private const string ColumnasCaptura = "MID, TID, FECHA, HORA, REFERENCIA, AUTORIZACION, LOTE, MONTO, FORMAAUTORIZA, TIPOCREDITO, CUOTAS, IVA, SERVICIO, PROPINA, INTERES, MONTOFIJO, ICE, OTROSIMPUESTOS, CASHOVER, BASE0, BASE12, TRAMAENVIO, TRAMARESPUESTA, ESTADOTRX, CODPROCESO, CODRESP, SECUENCIA, ADQSRV, ADQTRJ, NOMBREADQUIRENTE, MARCA, TIPOLECTURA, NTARJETA, FECHAVENCIMIENTO, INDICADOR, ES, ID, FECHAENVIO";

        public static void Main(string[] args)
        {
            Iniciar(args[0], args[1]);
            Console.WriteLine("ServiciosRG en " + args[0] + " con datos en " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Iniciar(string Direccion, string Archivo)
        {
            ServiceHost Host = new ServiceHost(new Servicio(Archivo));
            Host.AddServiceEndpoint(typeof(IServiciosRG), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, Direccion);
            Host.Open();
            return Host;
        }

        public Servicio(string Archivo)
        {
            SqliteFunction.RegisterFunction(typeof(FuncionNewId));
            Conexion = new SqliteConnection("Data Source=" + Archivo);
            Conexion.Open();
            Ejecutar("CREATE TABLE IF NOT EXISTS Empresa (Ruc TEXT PRIMARY KEY, RazonSocial TEXT, Direccion TEXT, Telefono TEXT, ProcesadorTC INTEGER, LogEmpresa INTEGER, Licencia TEXT, CodigoRed INTEGER)");
            Ejecutar("CREATE TABLE IF NOT EXISTS Estacion (Id_Estacion TEXT PRIMARY KEY, Ruc_Empresa TEXT, IpLocal TEXT, IpPinpad TEXT, SNPinpad TEXT, GwPinpad TEXT, Puerto INTEGER, Timeout INTEGER, ParamSerial TEXT, Log INTEGER, PuertoPP INTEGER, VersionPP INTEGER, VersionEnc INTEGER)");
            Ejecutar("CREATE TABLE IF NOT EXISTS RedesEmpresa (Ruc_Empresa TEXT, Id_Red INTEGER, Ip_Host_Primario TEXT, Puerto_Host_Primario INTEGER, Ip_Host_Secundario TEXT, Puerto_Host_Secundario INTEGER, CodigoAsignado INTEGER, RutaCaptura TEXT, PRIMARY KEY (Ruc_Empresa, Id_Red))");
            Ejecutar("CREATE TABLE IF NOT EXISTS EstacionXReddePagos (Id_Estacion TEXT, Ruc_Empresa TEXT, Id_Red INTEGER, Mid TEXT, Tid TEXT, Lote INTEGER, Secuencia INTEGER, PRIMARY KEY (Id_Estacion, Id_Red))");
            Ejecutar("CREATE TABLE IF NOT EXISTS Bines (BinInicial INTEGER, BinFinal INTEGER, RedCorriente INTEGER, RedDiferido INTEGER, Marca TEXT, TTarjeta TEXT, PRIMARY KEY (BinInicial, BinFinal))");
            Ejecutar("CREATE TABLE IF NOT EXISTS Captura (" + ColumnasCaptura + ")");
        }

        private static string Respuesta(string Codigo, string Operacion, string Mensaje)
        {
            return Codigo + "||" + Operacion + "||" + Mensaje + "||";
        }

        private int Ejecutar(string Sql, params object[] Valores)
        {
            using (SqliteCommand Comando = Preparar(Sql, Valores))
                return Comando.ExecuteNonQuery();
        }

        private SqliteCommand Preparar(string Sql, object[] Valores)
        {
            SqliteCommand Comando = new SqliteCommand(Sql, Conexion);
            for (int i = 0; i < Valores.Length; i++)
                Comando.Parameters.AddWithValue("@p" + i, Valores[i]);
            return Comando;
        }

        /// <summary>
        /// Lee las filas de una consulta; cada fila va a Armar, que recibe el lector.
        /// </summary>
        private T[] Consultar<T>(string Sql, Func<SqliteDataReader, T> Armar, params object[] Valores)
        {
            List<T> Filas = new List<T>();
            using (SqliteCommand Comando = Preparar(Sql, Valores))
            using (SqliteDataReader Lector = Comando.ExecuteReader())
                while (Lector.Read()) Filas.Add(Armar(Lector));
            return Filas.ToArray();
        }

        private string Grabar(string Operacion, string Sql, params object[] Valores)
        {
            Ejecutar(Sql, Valores);
            return Respuesta("0000", Operacion, "REGISTRO GRABADO");
        }

        private string Eliminar(string Operacion, string Sql, params object[] Valores)
        {
            return Ejecutar(Sql, Valores) > 0 ? Respuesta("0000", Operacion, "REGISTRO ELIMINADO") : Leido(Operacion, 0);
        }

        private static string Leido(string Operacion, int Filas)
        {
            return Filas > 0 ? Respuesta("0000", Operacion, "EJECUCION EXITOSA") : Respuesta("9001", Operacion, "NO EXISTE REGISTRO");
        }

        public string GrabarBines(string iEstacion, int iBinInicial, int iBinFinal, int iRedC, int iRedD, string iMarca, string iTipoTarjeta)
        {
            return Grabar("GrabarBines", "INSERT OR REPLACE INTO Bines VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", iBinInicial, iBinFinal, iRedC, iRedD, iMarca, iTipoTarjeta);
        }

        public string EliminarBines(string iEstacion, int iBinInicial, int iBinFinal, int iRedC, int iRedD, string iMarca)
        {
            return Eliminar("EliminarBines", "DELETE FROM Bines WHERE BinInicial = @p0 AND BinFinal = @p1 AND RedCorriente = @p2 AND RedDiferido = @p3 AND Marca = @p4", iBinInicial, iBinFinal, iRedC, iRedD, iMarca);
        }

        public ListarBines[] LeerBines(string iEstacion, ref string iRespuesta)
        {
            ListarBines[] Bines = Consultar("SELECT BinInicial, BinFinal, RedCorriente, RedDiferido, Marca, TTarjeta FROM Bines ORDER BY BinInicial", l => new ListarBines
            {
                BinInicial = l.GetInt32(0), BinFinal = l.GetInt32(1), RedCorriente = l.GetInt32(2), RedDiferido = l.GetInt32(3), Marca = l.GetString(4), TTarjeta = l.GetString(5)
            });
            iRespuesta = Leido("LeerBines", Bines.Length);
            return Bines;
        }

        public string LeerEmpresa(string iEstacion, string iRuc, ref string iRazonSocial, ref string iDireccion, ref string iTelefono, ref bool iProcesadorTC, ref bool iLogEmpresa, ref string iLicencia, ref int IcodigoRed)
        {
            object[][] Filas = Consultar("SELECT RazonSocial, Direccion, Telefono, ProcesadorTC, LogEmpresa, Licencia, CodigoRed FROM Empresa WHERE Ruc = @p0", Fila, iRuc);
            if (Filas.Length == 0) return Leido("LeerEmpresa", 0);
            object[] f = Filas[0];
            iRazonSocial = (string)f[0]; iDireccion = (string)f[1]; iTelefono = (string)f[2];
            iProcesadorTC = Convert.ToBoolean(f[3]); iLogEmpresa = Convert.ToBoolean(f[4]); iLicencia = (string)f[5]; IcodigoRed = Convert.ToInt32(f[6]);
            return Leido("LeerEmpresa", 1);
        }

        private static object[] Fila(SqliteDataReader Lector)
        {
            object[] Valores = new object[Lector.FieldCount];
            Lector.GetValues(Valores);
            return Valores;
        }

        public string GrabarEmpresa(string iEstacion, string iRuc, string iRazonSocial, string iDireccion, string iTelefono, bool iProcesadorTC, bool iLogEmpresa, string iLicencia, int iCodigoRed)
        {
            return Grabar("GrabarEmpresa", "INSERT OR REPLACE INTO Empresa VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", iRuc, iRazonSocial, iDireccion, iTelefono, iProcesadorTC ? 1 : 0, iLogEmpresa ? 1 : 0, iLicencia, iCodigoRed);
        }

        public string EliminarEmpresa(string iEstacion, string iRuc)
        {
            return Eliminar("EliminarEmpresa", "DELETE FROM Empresa WHERE Ruc = @p0", iRuc);
        }

        private static RedesEmpresa RedEmpresa(SqliteDataReader l)
        {
            return new RedesEmpresa { Id_Red = l.GetInt32(0), Ip_Host_Primario = l.GetString(1), Puerto_Host_Primario = l.GetInt32(2), Ip_Host_Secundario = l.GetString(3), Puerto_Host_Secundario = l.GetInt32(4) };
        }

        private const string SelectRedesEmpresa = "SELECT Id_Red, Ip_Host_Primario, Puerto_Host_Primario, Ip_Host_Secundario, Puerto_Host_Secundario FROM RedesEmpresa WHERE Ruc_Empresa = @p0";

        public RedesEmpresa[] LeerRedesEmpresa(string iEstacion, string iRuc, int iRed, ref string iRespuesta)
        {
            RedesEmpresa[] Redes = Consultar(SelectRedesEmpresa + " AND Id_Red = @p1", RedEmpresa, iRuc, iRed);
            iRespuesta = Leido("LeerRedesEmpresa", Redes.Length);
            return Redes;
        }

        public string GrabarRedesEmpresa(string iEstacion, int iRed, string iRuc, string iIpHostP, int iPHostP, string iIpHostS, int iPHostS, int iCodigoAsignado, string iRutaC)
        {
            return Grabar("GrabarRedesEmpresa", "INSERT OR REPLACE INTO RedesEmpresa VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", iRuc, iRed, iIpHostP, iPHostP, iIpHostS, iPHostS, iCodigoAsignado, iRutaC);
        }

        public string EliminarRedesEmpresa(string iEstacion, int iRed, string iRuc)
        {
            return Eliminar("EliminarRedesEmpresa", "DELETE FROM RedesEmpresa WHERE Ruc_Empresa = @p0 AND Id_Red = @p1", iRuc, iRed);
        }

        public string LeerRucEstacion(string iEstacion, ref string iRuc)
        {
            string[] Rucs = Consultar("SELECT Ruc_Empresa FROM Estacion WHERE Id_Estacion = @p0", l => l.GetString(0), iEstacion);
            if (Rucs.Length > 0) iRuc = Rucs[0];
            return Leido("LeerRucEstacion", Rucs.Length);
        }

        public RedesEstacion[] LeerRedesEstacion(string iEstacion, string iRuc, ref string iRespuesta)
        {
            RedesEstacion[] Redes = Consultar("SELECT Id_Red, Mid, Tid, Lote, Secuencia FROM EstacionXReddePagos WHERE Id_Estacion = @p0 AND Ruc_Empresa = @p1 ORDER BY Id_Red", l => new RedesEstacion
            {
                Id_Red = l.GetInt32(0), Mid = l.GetString(1), Tid = l.GetString(2), Lote = l.GetInt32(3), Secuencia = l.GetInt32(4)
            }, iEstacion, iRuc);
            iRespuesta = Leido("LeerRedesEstacion", Redes.Length);
            return Redes;
        }

        public string LeerEstacionV2(string iEstacion, ref string iRuc, ref string iIpLocal, ref string iIpPinpad, ref string iSNPinpad, ref string iGwPinpad, ref int iPuerto, ref int iTimeout, ref string iParamSerial, ref int iLog, ref int iPuertoPP, ref int iVersionPP, ref int iVersionEnc)
        {
            object[][] Filas = Consultar("SELECT Ruc_Empresa, IpLocal, IpPinpad, SNPinpad, GwPinpad, Puerto, Timeout, ParamSerial, Log, PuertoPP, VersionPP, VersionEnc FROM Estacion WHERE Id_Estacion = @p0", Fila, iEstacion);
            if (Filas.Length == 0) return Leido("LeerEstacion", 0);
            object[] f = Filas[0];
            iRuc = (string)f[0]; iIpLocal = (string)f[1]; iIpPinpad = (string)f[2]; iSNPinpad = (string)f[3]; iGwPinpad = (string)f[4];
            iPuerto = Convert.ToInt32(f[5]); iTimeout = Convert.ToInt32(f[6]); iParamSerial = (string)f[7]; iLog = Convert.ToInt32(f[8]);
            iPuertoPP = Convert.ToInt32(f[9]); iVersionPP = Convert.ToInt32(f[10]); iVersionEnc = Convert.ToInt32(f[11]);
            return Leido("LeerEstacion", 1);
        }

        public string GrabarEstacionV2(string iEstacion, string iIpLocal, string iIpPinpad, string iSNPinpad, string iGwPinpad, int iPuerto, int iTimeout, string iParamSerial, string iRuc, int iLog, int iPuertoPP, int iVersionPP, int iVersionEnc)
        {
            return Grabar("GrabarEstacion", "INSERT OR REPLACE INTO Estacion VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)", iEstacion, iRuc, iIpLocal, iIpPinpad, iSNPinpad, iGwPinpad, iPuerto, iTimeout, iParamSerial, iLog, iPuertoPP, iVersionPP, iVersionEnc);
        }

        public string LeerEstacion(string iEstacion, ref string iRuc, ref string iIpLocal, ref string iIpPinpad, ref string iSNPinpad, ref string iGwPinpad, ref int iPuerto, ref int iTimeout, ref string iParamSerial, ref int iLog)
        {
            int PuertoPP = 0, VersionPP = 0, VersionEnc = 0;
            return LeerEstacionV2(iEstacion, ref iRuc, ref iIpLocal, ref iIpPinpad, ref iSNPinpad, ref iGwPinpad, ref iPuerto, ref iTimeout, ref iParamSerial, ref iLog, ref PuertoPP, ref VersionPP, ref VersionEnc);
        }

        public string GrabarEstacion(string iEstacion, string iIpLocal, string iIpPinpad, string iSNPinpad, string iGwPinpad, int iPuerto, int iTimeout, string iParamSerial, string iRuc, int iLog)
        {
            return GrabarEstacionV2(iEstacion, iIpLocal, iIpPinpad, iSNPinpad, iGwPinpad, iPuerto, iTimeout, iParamSerial, iRuc, iLog, 0, 0, 0);
        }

        public string EliminarEstacion(string iEstacion, string iRuc)
        {
            return Eliminar("EliminarEstacion", "DELETE FROM Estacion WHERE Id_Estacion = @p0 AND Ruc_Empresa = @p1", iEstacion, iRuc);
        }

        public string GrabarRedesEstacion(string iEstacion, int iRed, string iRuc, string iMid, string iTid, int iLote, int iSecuencia)
        {
            return Grabar("GrabarRedesEstacion", "INSERT OR REPLACE INTO EstacionXReddePagos VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", iEstacion, iRuc, iRed, iMid, iTid, iLote, iSecuencia);
        }

        public string EliminarRedesEstacion(string iEstacion, string iRuc, int iRed)
        {
            return Eliminar("EliminarRedesEstacion", "DELETE FROM EstacionXReddePagos WHERE Id_Estacion = @p0 AND Ruc_Empresa = @p1 AND Id_Red = @p2", iEstacion, iRuc, iRed);
        }

        /// <summary>
        /// Una fila por transaccion del lote: CodigoRespuesta es el codigo del autorizador y
        /// MensajeRespuesta la referencia.
        /// </summary>
        public Lotes[] GeneraLote(string iEstacion, string iRuc, int iRed, int iLote, ref string iRespuesta)
        {
            Lotes[] Filas = Consultar("SELECT CODRESP, REFERENCIA FROM Captura WHERE ES = UPPER(@p0) AND CAST(ADQSRV AS INTEGER) = @p1 AND CAST(LOTE AS INTEGER) = @p2 ORDER BY REFERENCIA", l => new Lotes
            {
                CodigoRespuesta = Convert.ToInt32(l.GetValue(0)), MensajeRespuesta = Convert.ToString(l.GetValue(1))
            }, iEstacion, iRed, iLote);
            iRespuesta = Leido("GeneraLote", Filas.Length);
            return Filas;
        }

        public Captura[] GeneraCaptura(string iEstacion, string iRuc, int iRed, ref string iRespuesta)
        {
            Captura[] Filas = Consultar("SELECT * FROM Captura WHERE ES = UPPER(@p0) AND CAST(ADQSRV AS INTEGER) = @p1 ORDER BY MID, TID, LOTE", l =>
            {
                Captura c = new Captura();
                for (int i = 0; i < l.FieldCount; i++)
                {
                    System.Reflection.PropertyInfo Miembro = typeof(Captura).GetProperty(l.GetName(i));
                    if (Miembro != null && !l.IsDBNull(i))
                        Miembro.SetValue(c, Miembro.PropertyType == typeof(int) ? (object)Convert.ToInt32(l.GetValue(i)) : Convert.ToString(l.GetValue(i)));
                }
                return c;
            }, iEstacion, iRed);
            iRespuesta = Leido("GeneraCaptura", Filas.Length);
            return Filas;
        }

        public TCaptura[] LeerTotalesCaptura(string iEstacion, string iRuc, int iRed, ref string iRespuesta)
        {
            TCaptura[] Filas = Consultar("SELECT MID, TID, LOTE, COUNT(*), SUM(CAST(MONTO AS INTEGER)) FROM Captura WHERE ES = UPPER(@p0) AND CAST(ADQSRV AS INTEGER) = @p1 GROUP BY MID, TID, LOTE ORDER BY MID, TID, LOTE", l => new TCaptura
            {
                MID = l.GetString(0), TID = l.GetString(1), LOTE = l.GetString(2), TOTALTRX = l.GetInt32(3), TOTALMONTO = l.GetInt32(4)
            }, iEstacion, iRed);
            iRespuesta = Leido("LeerTotalesCaptura", Filas.Length);
            return Filas;
        }

        public RedesEmpresa[] LeerSwitch(string iEstacion, string iRuc, ref string iRespuesta)
        {
            RedesEmpresa[] Redes = Consultar(SelectRedesEmpresa + " ORDER BY Id_Red", RedEmpresa, iRuc);
            iRespuesta = Leido("LeerSwitch", Redes.Length);
            return Redes;
        }

        public string LeerConfiguracion(string iOperacion, string iEstacion, string iRuc, ref string iEmpresa, ref string iLicencia, ref int Log)
        {
            object[][] Filas = Consultar("SELECT RazonSocial, Licencia, LogEmpresa FROM Empresa WHERE Ruc = @p0", Fila, iRuc);
            if (Filas.Length == 0) return Leido("LeerConfiguracion", 0);
            iEmpresa = (string)Filas[0][0]; iLicencia = (string)Filas[0][1]; Log = Convert.ToInt32(Filas[0][2]);
            return Leido("LeerConfiguracion", 1);
        }

        public string SentenciaSQL(string iEstacion, string iSentencia)
        {
            // RgFunciones manda " " cuando no hay nada que grabar: como un lote vacio, no hace nada.
            if (iSentencia.Trim() == "") return Respuesta("0000", "SentenciaSQL", "0 FILAS");
            try
            {
                return Respuesta("0000", "SentenciaSQL", Ejecutar(iSentencia) + " FILAS");
            }
            catch (SqliteException ex)
            {
                return Respuesta("9999", "SentenciaSQL", ex.Message);
            }
        }

        public string LeerParametrosEstacion(string iEstacion, string iRuc, int iRed, ref int iCodigoAsignado, ref string iRutaCaptura)
        {
            object[][] Filas = Consultar("SELECT CodigoAsignado, RutaCaptura FROM RedesEmpresa WHERE Ruc_Empresa = @p0 AND Id_Red = @p1", Fila, iRuc, iRed);
            if (Filas.Length == 0) return Leido("LeerParametrosEstacion", 0);
            iCodigoAsignado = Convert.ToInt32(Filas[0][0]); iRutaCaptura = (string)Filas[0][1];
            return Leido("LeerParametrosEstacion", 1);
        }

        // Operaciones que RgFunciones no llama.
        public string GestionarEstacion(string iEstacion, string iIpLocal, string iComputer, string iIpPinpad, string iSNPinpad, string iGwPinpad, string iMidDtf, string iTidDtf, int iLoteDtf, int iSecuenciaDtf, string iMidMNet, string iTidMNet, int iLoteMNet, int iSecuenciaMNet, int iPuerto, int iTimeout, string iParamSerial, string iRuc, int iLog) { throw new NotSupportedException(); }
        public Totales[] LeerTotales(string iEstacion, string Sentencia, ref string iRespuesta) { throw new NotSupportedException(); }
        public Captura[] LeerCaptura(string iOperacion, string iEstacion, string Sentencia, ref string iRespuesta) { throw new NotSupportedException(); }
        public string GestionarSwitch(string iOperacion, int iHPPuerto1, int iHSPuerto1, int iHPPuerto2, int iHSPuerto2, string iHPIp1, string iHSIp1, string iHPIp2, string iHSIp2) { throw new NotSupportedException(); }
        public string MultiSentenciaSQL(string iOperacion, string iEstacion, string iSql1, string iSql2, string iSql3, string iSql4, string iSql5, string iSql6, string iSql7, string iSql8, string iSql9, string iSql10, string iSql11, string iSql12) { throw new NotSupportedException(); }
    }
}
