/*
 * Tests RgFunciones, the station, company, network and BIN store, against data that Entorno and
 * Terminal prepare. Most calls return a status string of the form "code||operation||message||":
 * "0000" for success, "9001" when no record exists, and a separate 82xx code for each method that
 * is missing a required parameter. Reads hand back their data through ref parameters, through
 * object results cast to typed arrays, or through p-prefixed properties on the instance. The tests
 * usually write, read back, delete, and then read again to see 9001.
 */
using System;
using System.IO;
using System.Linq;
using RenraLia;
using RenraLia.DorvaNor;
using Xunit;

public class PruebasRgFunciones
{
    private const string Est = Entorno.Estacion;
    private const string Ruc = Entorno.Ruc;

    [Fact]
    public void EstableceServicioYEstacion()
    {
        // Instancia is a shared instance, so values set here, such as the station, remain visible
        // to later tests that use it.
        RgFunciones rg = RgFunciones.Instancia;
        Assert.Equal("ok", rg.EstablecerServicio(Entorno.Servicio));
        rg.EstablecerEstacion("CAJA09");
        Assert.Equal("CAJA09", rg.pEstacion);
        Assert.StartsWith("0000", rg.GrabarRangoBines("CAJA09", 300000, 300999, 1, 1, "AMEX", "C"));
    }

    [Fact]
    public void RangoBines()
    {
        RgFunciones rg = Entorno.Funciones();
        rg.GrabarRangoBines(Est, 600000, 600999, 2, 1, "DISCOVER", "C");
        rg.GrabarRangoBines(Est, 360000, 360999, 1, 1, "DINERS", "C");
        string Resp = "";
        // LeerRangoBines returns an object that must be cast to ListarBines[]. Its status comes
        // back through Resp.
        ListarBines[] Bines = (ListarBines[])rg.LeerRangoBines(Est, ref Resp);
        Assert.StartsWith("0000", Resp);
        // The ranges must come back in ascending BinInicial order.
        Assert.Equal(Bines.Select(b => b.BinInicial).OrderBy(b => b), Bines.Select(b => b.BinInicial));
        Assert.Contains(Bines, b => b.BinInicial == 600000 && b.Marca == "DISCOVER" && b.RedCorriente == 2);

        Assert.StartsWith("0000", rg.EliminarRangoBines(Est, 600000, 600999, 2, 1, "DISCOVER"));
        // Deleting the same range twice gives 9001 the second time, so a delete reports when
        // nothing matched.
        Assert.StartsWith("9001", rg.EliminarRangoBines(Est, 600000, 600999, 2, 1, "DISCOVER"));
        Assert.DoesNotContain((ListarBines[])rg.LeerRangoBines(Est, ref Resp), b => b.BinInicial == 600000);
    }

    [Fact]
    public void Empresas()
    {
        RgFunciones rg = Entorno.Funciones();
        Assert.StartsWith("0000", rg.GrabarEmpresa(Est, "0991111111001", "OTRA SA", "CALLE 1", "04111", false, true, "TEXTO", 2));
        // The flags start opposite to the written values (true and false versus false and true),
        // so the comparison proves that LeerEmpresa overwrote them.
        string Razon = "", Dir = "", Tel = "", Lic = ""; bool Tc = true, Log = false; int Red = 0;
        Assert.StartsWith("0000", rg.LeerEmpresa(Est, "0991111111001", ref Razon, ref Dir, ref Tel, ref Tc, ref Log, ref Lic, ref Red));
        Assert.Equal(new object[] { "OTRA SA", "CALLE 1", "04111", false, true, "TEXTO", 2 }, new object[] { Razon, Dir, Tel, Tc, Log, Lic, Red });

        Assert.StartsWith("0000", rg.EliminarEmpresa(Est, "0991111111001"));
        Assert.StartsWith("9001", rg.LeerEmpresa(Est, "0991111111001", ref Razon, ref Dir, ref Tel, ref Tc, ref Log, ref Lic, ref Red));
    }

    [Fact]
    public void CodigosPorParametrosFaltantes()
    {
        RgFunciones rg = Entorno.Funciones();
        string s = ""; bool b = false; int i = 0;
        // Each method has its own 82xx code. A blank " " counts as missing just as "" and null do.
        Assert.StartsWith("8201||", rg.LeerEmpresa(Est, " ", ref s, ref s, ref s, ref b, ref b, ref s, ref i));
        Assert.StartsWith("8202||", rg.GrabarEmpresa("", Ruc, "", "", "", false, false, "", 1));
        Assert.StartsWith("8203||", rg.EliminarEmpresa(Est, null));
        Assert.StartsWith("8204||", rg.GrabarRedesEmpresa(Est, 1, "", "", 0, "", 0, 0, ""));
        Assert.StartsWith("8205||", rg.EliminarRedesEmpresa(null, 1, Ruc));
        Assert.StartsWith("8206||", rg.GrabarEstacion(Est, "", "", "", "", 0, 0, "", "", 0, 0, 0, 0));
        Assert.StartsWith("8207||", rg.EliminarEstacion("", Ruc));
        Assert.StartsWith("8208||", rg.GrabarRedesEstacion("", 1, Ruc, "", "", 0, 0));
        Assert.StartsWith("8209||", rg.EliminarRedesEstacion(null, Ruc, 1));
    }

    [Fact]
    public void RedesEmpresa()
    {
        RgFunciones rg = Entorno.Funciones();
        Assert.StartsWith("0000", rg.GrabarRedesEmpresa(Est, 3, "0992222222001", "127.3.3.1", 5000, "127.3.3.2", 5001, 33, "C:\\Captura"));
        string Resp = "";
        RedesEmpresa[] Redes = (RedesEmpresa[])rg.LeerRedesEmpresa(Est, "0992222222001", 3, ref Resp);
        Assert.StartsWith("0000", Resp);
        Assert.Equal("127.3.3.2", Redes.Single().Ip_Host_Secundario);
        Assert.Equal(5001, Redes.Single().Puerto_Host_Secundario);

        Assert.StartsWith("0000", rg.EliminarRedesEmpresa(Est, 3, "0992222222001"));
        // After the delete the result is an empty array, not null, and Resp carries 9001.
        Assert.Empty((RedesEmpresa[])rg.LeerRedesEmpresa(Est, "0992222222001", 3, ref Resp));
        Assert.StartsWith("9001", Resp);
    }

    [Fact]
    public void EstacionesVersion2YVersion1()
    {
        RgFunciones rg = Entorno.Funciones();
        rg.Version2 = true;
        Assert.StartsWith("0000", rg.GrabarEstacion("CAJA02", "127.0.0.5", "127.0.0.6", "255.255.255.0", "127.0.0.1", 3, 30, "9600", Ruc, 1, 9999, 2, 2));
        Assert.StartsWith("0000", rg.LeerEstacion("CAJA02"));
        // The timeout written as 30 is read back as 30000, scaled by 1000 on this Version2 path.
        Assert.Equal(new object[] { Ruc, "127.0.0.6", 9999, 2, 30000 }, new object[] { rg.pRuc, rg.pPinpadIP, rg.pPuertoPP, rg.pVersionPP, rg.pTimeoutPinpad });

        rg.Version2 = false;
        try
        {
            Assert.StartsWith("0000", rg.GrabarEstacion("CAJA02", "127.0.0.5", "127.0.0.7", "255.255.255.0", "127.0.0.1", 3, 30, "9600", Ruc, 1, 9999, 2, 2));
            // PuertoPP, VerPP and VerEnc start at 5, so the zeros expected afterwards show that
            // the version 1 read sets them. Its timeout stays unscaled at 30.
            string R = "", Ip = "", IpPP = "", Sn = "", Gw = "", Param = ""; int Puerto = 0, Tiempo = 0, Log = 0, PuertoPP = 5, VerPP = 5, VerEnc = 5;
            Assert.StartsWith("0000", rg.LeerEstacion("CAJA02", ref R, ref Ip, ref IpPP, ref Sn, ref Gw, ref Puerto, ref Tiempo, ref Param, ref Log, ref PuertoPP, ref VerPP, ref VerEnc));
            Assert.Equal(new object[] { "127.0.0.7", 30, 0, 0, 0 }, new object[] { IpPP, Tiempo, PuertoPP, VerPP, VerEnc });
        }
        finally { rg.Version2 = true; }

        string RucLeido = "";
        Assert.StartsWith("0000", rg.LeerRucEstacion("CAJA02", ref RucLeido));
        Assert.Equal(Ruc, RucLeido);
        Assert.StartsWith("0000", rg.EliminarEstacion("CAJA02", Ruc));
        Assert.StartsWith("9001", rg.LeerRucEstacion("CAJA02", ref RucLeido));
    }

    [Fact]
    public void RedesEstacionYParametros()
    {
        RgFunciones rg = Entorno.Funciones();
        // The code 44 and the capture path are stored on the company network.
        // LeerParametrosEstacion reaches them through the station's network link.
        rg.GrabarRedesEmpresa(Est, 4, "0993333333001", "127.4.4.1", 6000, "127.4.4.2", 6001, 44, "/captura");
        Assert.StartsWith("0000", rg.GrabarRedesEstacion("CAJA03", 4, "0993333333001", "MID000000000004", "TID00004", 7, 15));
        string Resp = "";
        RedesEstacion Red = ((RedesEstacion[])rg.LeerRedesEstacion("CAJA03", "0993333333001", ref Resp)).Single();
        Assert.Equal(new object[] { 4, "MID000000000004", "TID00004", 7, 15 }, new object[] { Red.Id_Red, Red.Mid, Red.Tid, Red.Lote, Red.Secuencia });
        int Codigo = 0; string Ruta = "";
        Assert.StartsWith("0000", rg.LeerParametrosEstacion("CAJA03", "0993333333001", 4, ref Codigo, ref Ruta));
        Assert.Equal(44, Codigo);
        Assert.Equal("/captura", Ruta);

        Assert.StartsWith("0000", rg.EliminarRedesEstacion("CAJA03", "0993333333001", 4));
        Assert.Empty((RedesEstacion[])rg.LeerRedesEstacion("CAJA03", "0993333333001", ref Resp));
    }

    [Fact]
    public void ConfigurarTerminalLeeEstacionYConfiguracionYSeDetieneEnLaLicencia()
    {
        RgFunciones rg = Terminal.Preparar(2);
        // Both fields are cleared first, so the asserts prove that ConfigurarTerminal filled them
        // before it threw at the licence step. The station name is passed in lower case and is
        // still found.
        rg.pRuc = null;
        rg.pEmpresa = null;
        Assert.ThrowsAny<Exception>(() => rg.ConfigurarTerminal(Est.ToLower()));
        Assert.Equal(Ruc, rg.pRuc);
        Assert.Equal("EMPRESA DE PRUEBA SA", rg.pEmpresa);
        Assert.Equal("LICENCIA", rg.pLicenciaEnc);
        Assert.StartsWith("0000", rg.LeerConfiguracion(Ruc));

        // An unknown station stops at LeerEstacion.
        Assert.StartsWith("9001||LeerEstacion||", rg.ConfigurarTerminal("CAJA99"));
        rg.GrabarEstacion("CAJA98", "127.0.0.1", "127.0.0.1", "255.255.255.0", "127.0.0.1", 1, 5, "", "0994444444001", 0, 9999, 2, 2);
        // A known station whose RUC has no configuration stops at LeerConfiguracion, which shows
        // the order of the lookups.
        Assert.StartsWith("9001||LeerConfiguracion||", rg.ConfigurarTerminal("CAJA98"));
    }

    [Fact]
    public void GenerarBinesYRedPorBin()
    {
        // Preparar(0) writes BINES.TXT in the working directory and a second BIN file at
        // pRutaBines.
        RgFunciones rg = Terminal.Preparar(0);
        string[] Lineas = File.ReadAllLines(Path.Combine(".", "BINES.TXT"));
        Assert.Contains("4000004999990102C", Lineas);
        Assert.Contains("iBaudios=115200", File.ReadAllLines(rg.pRutaBines));

        string Corr = "", Dif = "", Tarj = "", Venc = "", Track = "", Tipo = "";
        Entorno.Tarjeta("5211111111111111", 1);
        rg.LeerTarjeta(ref Corr, ref Dif, ref Tarj, ref Venc, ref Track, ref Tipo);
        Assert.Equal(new[] { "2", "2", "C" }, new[] { Corr, Dif, Tipo });
        Entorno.Tarjeta("9011111111111111", 1);
        rg.LeerTarjeta(ref Corr, ref Dif, ref Tarj, ref Venc, ref Track, ref Tipo);
        Assert.Equal(new[] { "1", "1" }, new[] { Corr, Dif });
    }

    [Fact]
    public void LeerSwitch()
    {
        RgFunciones rg = Terminal.Preparar(2);
        rg.GrabarRedesEstacion(Est, 2, Ruc, "MID000000000002", "TID00002", 8, 41);
        // LeerSwitch fills the host and port properties from the company networks and the MID,
        // TID, batch and sequence from the station networks. Network 2's batch 8 and sequence 41
        // are the values written just above.
        Assert.Equal("0000||LeerSwitch||ok||", rg.LeerSwitch(Est, Ruc));
        Assert.Equal(new object[] { "127.1.1.1", 3000, "127.1.1.2", 3001, "127.2.2.1", 4001 }, new object[] { rg.pHostPRed1, rg.pPortPRed1, rg.pHostSRed1, rg.pPortSRed1, rg.pHostPRed2, rg.pPortSRed2 });
        Assert.Equal(new object[] { "MID000000000001", "TID00001", "MID000000000002", "TID00002", 8, 41 }, new object[] { rg.pMidRed1, rg.pTidRed1, rg.pMidRed2, rg.pTidRed2, rg.pLoteRed2, rg.pSecRed2 });
    }

    [Fact]
    public void GrabarLogYProcesarTrxReproduceElDump()
    {
        RgFunciones rg = Terminal.Preparar(2);
        // A fresh GUID in "N" form is used so that text left in the same log files by earlier runs
        // cannot satisfy the checks.
        string Marca = Guid.NewGuid().ToString("N");
        rg.GrabarLog(Marca);
        // Without a file name, the log goes to Log/yyyyMMdd.TXT for the current date.
        Assert.Contains(Marca, File.ReadAllText(Path.Combine("Log", DateTime.Now.ToString("yyyyMMdd") + ".TXT")));
        rg.GrabarLog(Marca, "Prueba.txt");
        Assert.Contains(Marca, File.ReadAllLines(Path.Combine("Log", "Prueba.txt")));

        // With "DravetroRutaDUMP" as the first argument, the SQL text is written to
        // Dump/DUMPTRX.DMP. ProcesarTrx then runs it and deletes the file, and the new batch 77
        // becomes visible through LeerSwitch.
        rg.GrabarLog("DravetroRutaDUMP", "UPDATE EstacionXReddePagos SET Lote = 77, Secuencia = 5 where Id_Estacion='" + Est + "' and Id_Red=2", "DUMPTRX.DMP");
        Assert.True(File.Exists(Path.Combine("Dump", "DUMPTRX.DMP")));
        rg.ProcesarTrx("DUMPTRX.DMP");
        Assert.False(File.Exists(Path.Combine("Dump", "DUMPTRX.DMP")));
        rg.LeerSwitch(Est, Ruc);
        Assert.Equal(77, rg.pLoteRed2);
    }

    [Fact]
    public void DesarmaMensajeRespuesta()
    {
        RgFunciones rg = RgFunciones.Instancia;
        // The string is split on "||" into code, operation and additional message. This overload
        // stores them in the pRsp properties, and the next overload returns them through ref
        // parameters.
        rg.DesarmaMensajeRespuesta("9001||LeerEmpresa||NO EXISTE REGISTRO||");
        Assert.Equal(new[] { "9001", "LeerEmpresa", "NO EXISTE REGISTRO" }, new[] { rg.pRspCodigo, rg.pRspMensaje, rg.pRspMsgAdicional });
        string Codigo = "", Mensaje = "", Adicional = "";
        rg.DesarmaMensajeRespuesta("8201||LEER EMPRESA||NO EXISTE PARAMETROS||", ref Codigo, ref Mensaje, ref Adicional);
        Assert.Equal(new[] { "8201", "LEER EMPRESA", "NO EXISTE PARAMETROS" }, new[] { Codigo, Mensaje, Adicional });
    }
}
