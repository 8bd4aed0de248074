/*
 * Drives RgFunciones end to end for pinpad protocols 0, 2 and 3. Each test prepares a station,
 * sets the simulated card, and checks fixed offsets of the pinpad reply. It then confirms through
 * GenerarLote and LeerSwitch what was stored in ServiciosRG. The ref fields are per test, because
 * xUnit builds a new class instance for each test. Lot and sequence checks compare the values read
 * before and after a call.
 */
using System;
using System.IO;
using System.Linq;
using RenraLia;
using RenraLia.DorvaNor;
using Xunit;

public class PruebasPinpadRg
{
    private const string Est = Entorno.Estacion;
    private string Codigo = "", Fecha = "", Hora = "", Resp = "";
    private string Corr = "", Dif = "", Tarj = "", Venc = "", Track = "", Tipo = "";

    private string Autorizar(RgFunciones rg, int TipoTran, int TipoCompra, int Cuota, int Secuencia = 0, string Aprobacion = "")
    {
        // Every authorization uses the same fixed amounts 11.20, 10.00 and 1.20; only type,
        // purchase type, installments, sequence and approval vary.
        return rg.Autorizar(ref Codigo, TipoTran, TipoCompra, Cuota, 11.20, 10.00, 0, 1.20, 0, 0, Secuencia, Aprobacion, ref Fecha, ref Hora, ref Resp);
    }

    private static Lotes[] Lote(RgFunciones rg, int Red, string Lote)
    {
        string c = "", r = "";
        return (Lotes[])rg.GenerarLote(rg.pEstacion, Red, int.Parse(Lote), ref c, ref r);
    }

    private static int[] LoteYSecuenciaGrabados(RgFunciones rg, int Red)
    {
        // Setting the fields to -1 first makes a LeerSwitch that leaves them untouched show up as
        // -1 rather than as stale values.
        rg.pLoteRed1 = rg.pSecRed1 = rg.pLoteRed2 = rg.pSecRed2 = -1;
        rg.LeerSwitch(rg.pEstacion, Entorno.Ruc);
        return Red == 1 ? new[] { rg.pLoteRed1, rg.pSecRed1 } : new[] { rg.pLoteRed2, rg.pSecRed2 };
    }

    [Fact]
    public void ConfigurarPinpadProtocolo0()
    {
        // Protocols 0 and 3 answer with a "CP00" prefix; protocol 2 uses the "00||" form.
        Assert.StartsWith("CP00IP 127.0.0.1", Terminal.Preparar(0).ConfigurarPinpad());
    }

    [Fact]
    public void ConfigurarPinpadProtocolo2()
    {
        Assert.StartsWith("00||IP 127.0.0.1", Terminal.Preparar(2).ConfigurarPinpad());
    }

    [Fact]
    public void ConfigurarPinpadProtocolo3()
    {
        RgFunciones rg = Terminal.Preparar(3);
        Assert.StartsWith("CP00IP 127.0.0.1", rg.ConfigurarPinpad());

        // Una respuesta con codigo invalido es un fallo, no la respuesta anterior.
        rg.pPuertoPP = Entorno.PinpadFijo("CP00IP 127.0.0.1" + new string('0', 32));
        Assert.Contains("99FALLO CONECTION", rg.ConfigurarPinpad());
    }

    [Fact]
    public void LeerTarjetaProtocolo0()
    {
        RgFunciones rg = Terminal.Preparar(0);
        Entorno.Tarjeta("4111111111111111", 1);
        Assert.StartsWith("LT00", rg.LeerTarjeta(ref Corr, ref Dif, ref Tarj, ref Venc, ref Track, ref Tipo));
        // Corr "1" comes from the 400000–499999 bin range; the card comes back padded to 25
        // characters.
        Assert.Equal(new[] { "1", "2", "C", "4111111111111111".PadRight(25), "2812" }, new[] { Corr, Dif, Tipo, Tarj, Venc });
        Assert.Equal(40, Track.Length);

        // Red corriente "0" (la de los bines) y diferida "3" (la que fija el pinpad).
        rg.pPuertoPinpad = Entorno.PinpadFijo("LT0003" + "4111111111111111".PadRight(25) + "2812" + new string('A', 40) + "APROBADO".PadRight(20) + new string(' ', 27) + new string('0', 32));
        rg.LeerTarjeta(ref Corr, ref Dif, ref Tarj, ref Venc, ref Track, ref Tipo);
        Assert.Equal(new[] { "1", "3" }, new[] { Corr, Dif });
    }

    [Fact]
    public void LeerTarjetaProtocolo2()
    {
        RgFunciones rg = Terminal.Preparar(2);
        Entorno.Tarjeta("5211111111111111", 2);
        Assert.StartsWith("00APROBADO", rg.LeerTarjeta(ref Corr, ref Dif, ref Tarj, ref Venc, ref Track, ref Tipo));
        // In protocol 2 Track holds only the six-digit bin, and the 52xxxx card maps to network 2.
        Assert.Equal(new[] { "2", "2", "521111", "2812" }, new[] { Corr, Dif, Track, Venc });
    }

    [Fact]
    public void LeerTarjetaProtocolo3()
    {
        RgFunciones rg = Terminal.Preparar(3);
        Entorno.Tarjeta("4111111111111111", 1);
        // The response code sits at offset 6 here, and Corr and Dif both come back "2" even for a
        // 41xxxx card.
        Assert.Equal("00", rg.LeerTarjeta(ref Corr, ref Dif, ref Tarj, ref Venc, ref Track, ref Tipo).Substring(6, 2));
        Assert.Equal(new[] { "2", "2", "4111111111111111".PadRight(25), "2812" }, new[] { Corr, Dif, Tarj, Venc });
    }

    [Fact]
    public void ConsultarTarjetaProtocolo0()
    {
        RgFunciones rg = Terminal.Preparar(0);
        Entorno.Tarjeta("4111111111111111", 1);
        string Bin = "";
        Assert.StartsWith("CT00", rg.ConsultarTarjeta(ref Track, ref Bin, ref Venc));
        Assert.Equal(new[] { "411111", "2812" }, new[] { Bin, Venc });
        Assert.Equal(40, Track.Length);
    }

    [Fact]
    public void ConsultarTarjetaProtocolo2()
    {
        RgFunciones rg = Terminal.Preparar(2);
        Entorno.Tarjeta("4111111111111111", 2);
        string Bin = "";
        Assert.StartsWith("00APROBADO", rg.ConsultarTarjeta(ref Track, ref Bin, ref Venc));
        Assert.Equal(new[] { "411111", "2812" }, new[] { Bin, Venc });
        // Protocol 2 returns a 64-character track, against 40 for protocol 0.
        Assert.Equal(64, Track.Length);
    }

    [Fact]
    public void ConsultarTarjetaProtocolo3()
    {
        RgFunciones rg = Terminal.Preparar(3);
        Entorno.Tarjeta("4111111111111111", 1);
        string Bin = "";
        Assert.StartsWith("CT00", rg.ConsultarTarjeta(ref Track, ref Bin, ref Venc));
    }

    [Fact]
    public void AutorizarProtocolo0VentaDiferidaYAnulacion()
    {
        RgFunciones rg = Terminal.Preparar(0);
        Entorno.Tarjeta("4111111111111111", 1);
        rg.LeerTarjeta(ref Corr, ref Dif, ref Tarj, ref Venc, ref Track, ref Tipo);
        string Diferida = Autorizar(rg, 2, 2, 6);
        Assert.StartsWith("PP0002", Diferida);
        Assert.Equal("00", Codigo);
        // Reply offsets: reference at 28, lot at 34 and approval at 54, each 6 characters.
        string Referencia = Diferida.Substring(28, 6), Lote_ = Diferida.Substring(34, 6), Aprobacion = Diferida.Substring(54, 6);
        Assert.Contains(Lote(rg, 2, Lote_), l => l.MensajeRespuesta == Referencia);
        // The lot and sequence stored for network 2 must equal the lot and reference in the reply.
        Assert.Equal(new[] { int.Parse(Lote_), int.Parse(Referencia) }, LoteYSecuenciaGrabados(rg, 2));

        // Transaction type 3 voids by passing the sale's reference as sequence and its approval;
        // the void must echo the same approval.
        string Anulacion = Autorizar(rg, 3, 2, 6, int.Parse(Referencia), Aprobacion);
        Assert.StartsWith("PP0002", Anulacion);
        Assert.Equal(Aprobacion, Anulacion.Substring(54, 6));
    }

    [Fact]
    public void AutorizarProtocolo2VentaConApostrofoEnLaEstacion()
    {
        // An apostrophe in the station name must get through every stored statement.
        RgFunciones rg = Terminal.Preparar(2, "CAJA D'ORO");
        Entorno.Tarjeta("4111111111111111", 2);
        rg.LeerTarjeta(ref Corr, ref Dif, ref Tarj, ref Venc, ref Track, ref Tipo);
        string Venta = Autorizar(rg, 1, 0, 0);
        Assert.StartsWith("PP0001", Venta);
        string Referencia = Venta.Substring(28, 6), Lote_ = Venta.Substring(34, 6);
        // Protocol 2 sends the sale to network 1 (PP0001), and the network 1 MID appears at offset
        // 68.
        Assert.Equal("MID000000000001", Venta.Substring(68, 15));
        Assert.Contains(Lote(rg, 1, Lote_), l => l.MensajeRespuesta == Referencia);
        Assert.Equal(new[] { int.Parse(Lote_), int.Parse(Referencia) }, LoteYSecuenciaGrabados(rg, 1));
    }

    [Fact]
    public void AutorizarProtocolo3VentaYAnulacion()
    {
        RgFunciones rg = Terminal.Preparar(3);
        Entorno.Tarjeta("4111111111111111", 1);
        string Venta = Autorizar(rg, 1, 0, 0);
        Assert.StartsWith("PP0002", Venta);
        string Referencia = Venta.Substring(28, 6), Lote_ = Venta.Substring(34, 6), Aprobacion = Venta.Substring(54, 6);
        Assert.Contains(Lote(rg, 2, Lote_), l => l.MensajeRespuesta == Referencia);
        Assert.Equal(new[] { int.Parse(Lote_), int.Parse(Referencia) }, LoteYSecuenciaGrabados(rg, 2));

        string Anulacion = Autorizar(rg, 3, 0, 0, int.Parse(Referencia), Aprobacion);
        Assert.Equal(Aprobacion, Anulacion.Substring(54, 6));
    }

    [Fact]
    public void AutorizarProtocolo3SinPinpadOConCodigoInvalidoFallaConUnaSolaFila()
    {
        RgFunciones rg = Terminal.Preparar(3);
        // Two failing cases: a free port with nothing listening, and a pinpad whose final
        // 32-character code is rejected.
        foreach (int Puerto in new[] { Entorno.PuertoLibre(), Entorno.PinpadFijo("PP000200APROBADO" + new string('0', 32)) })
        {
            rg.pPuertoPP = Puerto;
            int Antes = Lote(rg, 0, "0").Length;
            Assert.Equal("99FALLO CONECTION", Autorizar(rg, 1, 0, 0).Substring(6, 17));
            // Each failure stores exactly one row under network 0, lot 0.
            Assert.Equal(Antes + 1, Lote(rg, 0, "0").Length);
        }
    }

    [Fact]
    public void AutorizarSinParametrosDeTerminalDa8308()
    {
        RgFunciones rg = Terminal.Preparar(3);
        rg.pRutaBines = "";
        // With no bin path the call stops with 8308.
        Assert.StartsWith("8308", Autorizar(rg, 1, 0, 0));
    }

    [Fact]
    public void AutorizarNoAprobadoSinTarjetaNoGrabaCaptura()
    {
        RgFunciones rg = Terminal.Preparar(3);
        Entorno.Tarjeta("", 1);
        int[] Antes = LoteYSecuenciaGrabados(rg, 2);
        // With no card the code at offset 2 is "01", and neither lot nor sequence moves.
        Assert.Equal("01", Autorizar(rg, 1, 0, 0).Substring(2, 2));
        Assert.Equal(Antes, LoteYSecuenciaGrabados(rg, 2));
    }

    [Fact]
    public void AutorizarConServicioCaidoGrabaElDumpQueProcesarTrxReproduce()
    {
        RgFunciones rg = Terminal.Preparar(3);
        Entorno.Tarjeta("4111111111111111", 1);
        string Dump = Path.Combine("Dump", "DUMPTRX.DMP");
        // Deleted first, so lines left by an earlier run cannot satisfy the asserts; the path is
        // relative to the working directory.
        File.Delete(Dump);
        // Pointing at an unused port makes every service call fail, so the statements land in the
        // dump file instead.
        rg.EstablecerServicio("http://127.0.0.1:" + Entorno.PuertoLibre() + "/ServiciosRG");
        string Venta = Autorizar(rg, 1, 0, 0);
        string[] Lineas = File.ReadAllLines(Dump);
        Assert.StartsWith("insert into Captura values (", Lineas[0]);
        Assert.StartsWith("UPDATE EstacionXReddePagos SET Lote = ", Lineas[1]);

        rg.EstablecerServicio(Entorno.Servicio);
        // Replaying the dump stores the sale and removes the file.
        rg.ProcesarTrx("DUMPTRX.DMP");
        Assert.False(File.Exists(Dump));
        Assert.Contains(Lote(rg, 2, Venta.Substring(34, 6)), l => l.MensajeRespuesta == Venta.Substring(28, 6));
    }

    private void ProcesoControl(int Protocolo, string Estacion = Est)
    {
        RgFunciones rg = Terminal.Preparar(Protocolo, Estacion);
        int Lote1 = LoteYSecuenciaGrabados(rg, 1)[0];
        string Red = "", Respuesta = "";
        int LoteRed1 = 0, LoteRed2 = 0;
        string c = "";
        // The control process returns the old network 1 lot and advances the stored one by one: a
        // stored lot of 5 comes back as 5 and is saved as 6.
        Assert.StartsWith("0000||SentenciaSQL||", rg.ProcesoControl(ref c, ref Red, ref Respuesta, ref LoteRed1, ref LoteRed2));
        Assert.Equal("00", c);
        Assert.Equal(Lote1, LoteRed1);
        Assert.Equal(Lote1 + 1, LoteYSecuenciaGrabados(rg, 1)[0]);
    }

    [Fact]
    public void ProcesoControlProtocolo0()
    {
        ProcesoControl(0);
    }

    [Fact]
    public void ProcesoControlProtocolo2()
    {
        ProcesoControl(2);
    }

    [Fact]
    public void ProcesoControlProtocolo3()
    {
        ProcesoControl(3, "CAJA D'ORO");

        // Sin pinpad no hay cierre: el lote grabado no avanza.
        RgFunciones rg = Terminal.Preparar(3);
        // With nothing listening, c is "99" and the stored lot stays put.
        rg.pPuertoPP = Entorno.PuertoLibre();
        int[] Antes = LoteYSecuenciaGrabados(rg, 1);
        string c = "", Red = "", Respuesta = "";
        int LoteRed1 = 0, LoteRed2 = 0;
        rg.ProcesoControl(ref c, ref Red, ref Respuesta, ref LoteRed1, ref LoteRed2);
        Assert.Equal("99", c);
        Assert.Equal(Antes, LoteYSecuenciaGrabados(rg, 1));
    }

    [Fact]
    public void GenerarCapturaRed1YRed2()
    {
        RgFunciones rg = Terminal.Preparar(2);
        Entorno.Tarjeta("4111111111111111", 2);
        rg.LeerTarjeta(ref Corr, ref Dif, ref Tarj, ref Venc, ref Track, ref Tipo);
        Autorizar(rg, 1, 0, 0);
        rg = Terminal.Preparar(3);
        // One sale goes to network 1 (protocol 2) and one to network 2 (protocol 3), so each
        // capture has data.
        Autorizar(rg, 1, 0, 0);

        Assert.Equal("ok", rg.GenerarCaptura(Est, 1, ""));
        // The network 1 file is named MMddyyyy.DIF. It opens with the MID and TID lines and ends
        // with a line starting "9".
        string[] Dif1 = File.ReadAllLines(Path.Combine(Terminal.RutaCaptura, DateTime.Now.ToString("MMddyyyy") + ".DIF"));
        Assert.StartsWith("1MID000000000001", Dif1[0]);
        Assert.StartsWith("2TID00001", Dif1[1]);
        Assert.StartsWith("9", Dif1.Last());
        // A second capture of network 1 in the same run returns a code starting 9909 instead of
        // "ok".
        Assert.StartsWith("9909", rg.GenerarCaptura(Est, 1, ""));

        Assert.Equal("ok", rg.GenerarCaptura(Est, 2, ""));
        // The network 2 file is T05DDIF0001_yyyyMMdd.TXT. Its third line is a detail "D" line with
        // the card number, and its last line starts with "TN".
        string[] Dif2 = File.ReadAllLines(Path.Combine(Terminal.RutaCaptura, "T05DDIF0001_" + DateTime.Now.ToString("yyyyMMdd") + ".TXT"));
        Assert.StartsWith("CMID000000000002", Dif2[0]);
        Assert.StartsWith("D4111111111111111", Dif2[2]);
        Assert.StartsWith("TN", Dif2.Last());
    }
}
