/*
 * Exercises the PriveNor pinpad client against a local simulator that Entorno provides, and the
 * static helpers General, LogEventos and clsComponenteSeguridad. Each test builds a LAN through
 * Pinpad, sometimes after Entorno.Tarjeta has chosen the card the simulator reports, then checks
 * the parsed response fields and the frame that was sent. Several tests share outside state: the
 * card set in the simulator, the GrabaLog setting in the library's config file, the CLT.PPA table
 * beside the assembly, the daily log file and the static event counter. For that reason the
 * assembly attribute turns off parallel test runs.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PriveNor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PruebasPriveNor
{
    /// <summary>
    /// Points every LAN at the local simulator with the same MID, TID and box ID, so tests can
    /// compare responses against these values. Sha picks the card-number hash, which the SHA test
    /// maps as 1 to SHA1 and 2 to SHA256.
    /// </summary>
    private static LAN Pinpad(int Sha)
    {
        return new LAN("127.0.0.1", Entorno.PuertoLAN, 3000, "MID000000000001", "TID00001", "CAJA01", 0, Sha);
    }

    private static void GrabaLog(string Valor)
    {
        // Writes GrabaLog into the config file of the LAN assembly and saves it. The key must
        // already exist there, since the indexer yields null for a missing key and the assignment
        // would throw.
        Configuration c = ConfigurationManager.OpenExeConfiguration(typeof(LAN).Assembly.Location);
        c.AppSettings.Settings["GrabaLog"].Value = Valor;
        c.Save();
    }

    [Fact]
    public void ConsultaConfiguracionBasica()
    {
        RespuestaConfiguracionBasica r = Pinpad(1).ConsultaConfiguracionBasica();
        Assert.Equal("CB", r.TipoMensaje);
        Assert.Equal("00", r.CodigoRespuesta);
        Assert.Equal("PINPAD SIMULADO 1.0", r.MensajeRespuesta);

        // La misma respuesta llegando en dos segmentos TCP.
        int Puerto = Entorno.PinpadFijo(PinpadSimulado.RespuestasPinpad.Responder("CB") + new string('0', 28));
        r = new LAN("127.0.0.1", Puerto, 3000, "MID000000000001", "TID00001", "CAJA01", 0, 1).ConsultaConfiguracionBasica();
        Assert.Equal("PINPAD SIMULADO 1.0", r.MensajeRespuesta);
    }

    [Theory]
    [InlineData(1, "SHA1")]
    [InlineData(2, "SHA256")]
    public void ConsultaTarjetaConHashSegunSHA(int Sha, string Algoritmo)
    {
        Entorno.Tarjeta("4111111111111111", Sha);
        RespuestaConsultaTarjeta r = Pinpad(Sha).ConsultaTarjeta();
        // The expected value is the hash of the ASCII card digits as uppercase hex with
        // BitConverter's dashes removed: 40 characters for SHA1 and 64 for SHA256. The BIN is
        // still the clear first six digits.
        string Esperado = BitConverter.ToString(HashAlgorithm.Create(Algoritmo).ComputeHash(Encoding.ASCII.GetBytes("4111111111111111"))).Replace("-", "");
        Assert.Equal(Esperado, r.NumeroTarjeta);
        Assert.Equal("411111", r.BinTarjeta);
        Assert.Equal("2812", r.FechaVencimiento);
    }

    [Fact]
    public void LecturaTarjetaSinTablaYConTablaCLT()
    {
        Entorno.Tarjeta("4111111111111111", 1);
        RespuestaLecturaTarjeta r = Pinpad(1).LecturaTarjeta();
        // With no CLT.PPA present, the card number comes back in clear, right-padded to 25, and
        // the network is "0".
        Assert.Equal("4111111111111111".PadRight(25), r.NumeroTarjeta);
        Assert.Equal("0", r.RedAdquirienteCorriente);

        string Tabla = Path.Combine(Path.GetDirectoryName(typeof(LAN).Assembly.Location), "CLT.PPA");
        // The card 411111 falls in both ranges, and the test expects network 3 from the second
        // line. With the table present, the number is masked to six digits plus X's and the first
        // line comes back in Filler.
        File.WriteAllLines(Tabla, new[] { "V0001", "VISA01=400000-499999*2", "VISA02=411000-411999*3" });
        try
        {
            r = Pinpad(1).LecturaTarjeta();
            Assert.Equal("3", r.RedAdquirienteCorriente);
            Assert.Equal("411111XXXXXXXXXX", r.NumeroTarjeta);
            Assert.Equal("V0001", r.Filler);
        }
        finally { File.Delete(Tabla); }
    }

    [Fact]
    public void ProcesoPagoUsaLaConfiguracionYPagoCorrienteLoDado()
    {
        Entorno.Tarjeta("4111111111111111", 1);
        // MID and TID sent here differ from the constructor's, yet the asserts expect the
        // constructor's values, so ProcesoPago takes them from the LAN configuration. Network "1"
        // comes back as "01".
        EnvioProcesoPago Venta = new EnvioProcesoPago { TipoTransaccion = "1", RedAdquirente = "1", MontoTotal = "10.00", BaseImponible = "8.93", IVA = "1.07", MID = "OTRO", TID = "OTROTID1" };
        RespuestaProcesoPago r = Pinpad(1).ProcesoPago(Venta);
        Assert.Equal("00", r.CodigoRespuesta);
        Assert.Equal("01", r.RedAdquirente);
        Assert.Equal("MID000000000001", r.MID);
        Assert.Equal("TID00001", r.TID);

        // The void refers to the sale by its Referencia and Autorizacion, and it uses a different
        // network and MID. PagoCorriente keeps these given values, as the asserts on "02" and
        // MID000000000002 show.
        EnvioProcesoPago Anulacion = new EnvioProcesoPago { TipoTransaccion = "3", RedAdquirente = "2", MontoTotal = "10.00", Referencia = r.Referencia, Autorizacion = r.Autorizacion, MID = "MID000000000002", TID = "TID00002" };
        LAN l = Pinpad(1);
        Assert.Equal("00", l.PagoCorriente(new EnvioProcesoPago { TipoTransaccion = "2", RedAdquirente = "1", CodigoDiferido = "2", PlazoDiferido = "6", MontoTotal = "10.00", MID = "MID000000000001", TID = "TID00001" }).CodigoRespuesta);
        // Only the first 11 characters of the frame PagoCorriente sent for the deferred sale are
        // compared.
        Assert.Equal("PP0210206  ", l.ObtenerTramaEnviada().Substring(0, 11));
        RespuestaProcesoPago a = l.PagoCorriente(Anulacion);
        Assert.Equal("00", a.CodigoRespuesta);
        Assert.Equal("02", a.RedAdquirente);
        Assert.Equal(r.Autorizacion, a.Autorizacion);
        Assert.Equal("MID000000000002", a.MID);

        // Un TID corto va relleno a 8 y no corre los campos que le siguen.
        Assert.Equal("TID2    ", l.PagoCorriente(new EnvioProcesoPago { TipoTransaccion = "1", RedAdquirente = "2", MontoTotal = "1.00", MID = "MID000000000002", TID = "TID2", CID = "CAJA01" }).TID);
    }

    [Fact]
    public void ProcesoActualizacion()
    {
        RespuestaProcesoActualizacion r = Pinpad(1).ProcesoActualizacion();
        Assert.Equal("PA", r.TipoMensaje);
        Assert.Equal("00", r.CodigoRespuesta);
    }

    [Fact]
    public void ProcesoConfigPinPad()
    {
        RespuestaProcesoConfigPinPad r = Pinpad(1).ProcesoConfigPinPad(new EnvioProcesoConfigPinPad { DireccionIP = "127.0.0.50" });
        Assert.Equal("00", r.CodigoRespuesta);
        // The message is padded, so it is trimmed before it is compared with the echoed IP.
        Assert.Equal("IP 127.0.0.50", r.MensajeRespuesta.Trim());
    }

    [Fact]
    public void ProcesoControlAbreLoteNuevo()
    {
        Entorno.Tarjeta("4111111111111111", 1);
        LAN l = Pinpad(1);
        // Records the batch number of a sale before the close, so the close message and the next
        // sale's batch can be compared with it.
        string Lote = l.ProcesoPago(new EnvioProcesoPago { TipoTransaccion = "1", RedAdquirente = "1", MontoTotal = "1.00" }).Lote;
        RespuestaProcesoControl r = l.ProcesoControl(new EnvioProcesoControl { Lote = "1", MID = "MID000000000001", TID = "TID00001", CajaID = "CAJA01" });
        Assert.Equal("00", r.CodigoRespuesta);
        Assert.Equal("CIERRE LOTE " + Lote, r.MensajeRespuesta.Trim());
        // Lote is parsed as an int, so leading zeros do not matter. The sale after the close must
        // carry the next batch number.
        Assert.Equal(int.Parse(Lote) + 1, int.Parse(l.ProcesoPago(new EnvioProcesoPago { TipoTransaccion = "1", RedAdquirente = "1", MontoTotal = "1.00" }).Lote));
    }

    [Fact]
    public void LogEventosYTramaEnviada()
    {
        LAN l = Pinpad(1);
        // The counter is static and shared across tests, so the check is relative to the value
        // before the call, not an exact count.
        int Antes = LogEventos.getCantidadEventos;
        l.ProcesoActualizacion();
        // The frame for an update request is just its two-letter type.
        Assert.Equal("PA", l.ObtenerTramaEnviada());
        Assert.True(LogEventos.getCantidadEventos > Antes);
    }

    [Fact]
    public void ArchivoDeLogSoloConGrabaLogUnoYErrorSiElPinpadNoResponde()
    {
        // Con RutaLog vacio la carpeta es BaseDirectory + "PPLog", tal como la arma LogEventos.
        string Archivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "PPLog", "PP_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
        File.Delete(Archivo);
        Pinpad(1).ConsultaConfiguracionBasica();
        // FileInfo.Length throws if the file is absent, so this asserts that the file exists but
        // stays empty while GrabaLog is off.
        Assert.Equal(0, new FileInfo(Archivo).Length);

        GrabaLog("1");
        try
        {
            // A free port with no listener makes the call fail, and it returns null instead of
            // throwing. GrabaLog is reset to "0" in finally so that later tests write no log.
            Assert.Null(new LAN("127.0.0.1", Entorno.PuertoLibre(), 1000, "M", "T", "C", 0, 1).ConsultaConfiguracionBasica());
        }
        finally { GrabaLog("0"); }
        string Texto = File.ReadAllText(Archivo);
        Assert.Contains("Error: Error en escritura/lectura TCP", Texto);
        Assert.Contains("Error: CB: Error en proceso", Texto);
    }

    [Fact]
    public void CodigosDeGeneral()
    {
        Assert.Equal("1", General.ObtenerRed((int)Red.Datafast));
        Assert.Equal("3", General.ObtenerRed((int)Red.Austro));
        // Code 0 maps to the same network code as Datafast.
        Assert.Equal("1", General.ObtenerRed(0));
        Assert.Equal("07", General.ObtenerTipoCredito((int)TipoCredito.DiferidoConInteresesConMesesDeGracia));
        Assert.Equal("3", General.ObtenerTipoTrx((int)TipoTrx.Anulacion));
        Assert.Equal("Diferido Plus Cuotas", TipoCredito.DiferidoPlusCuotas.GetDescription());
    }

    [Fact]
    public void ComponenteSeguridad3DES()
    {
        // The 20-character input comes back as 32 characters, a whole number of 16-hex blocks.
        // Decrypting gives back the 20 characters, so the padding is removed again.
        string Cifrado = clsComponenteSeguridad.F3DESEncriptarBloque("0123456789ABCDEF0123", "0123456789ABCDEF", "FEDCBA9876543210");
        Assert.Equal(32, Cifrado.Length);
        Assert.Equal("0123456789ABCDEF0123", clsComponenteSeguridad.F3DESDencriptarBloque(Cifrado, "0123456789ABCDEF", "FEDCBA9876543210"));
        // padMultiplo appends the filler until the length is a multiple of 6: "AB" becomes
        // "AB1C1C". unPad strips the filler again.
        Assert.Equal("AB1C1C", clsComponenteSeguridad.padMultiplo("AB", 6, "1C"));
        Assert.Equal("AB", clsComponenteSeguridad.unPad("AB1C1C", "1C"));

        string Componente = new clsComponenteSeguridad().GenerarComponente();
        // The first 16 characters of the component are half a key. The rest must equal the
        // encryption of a zero block under that half and "1111111111111111", which works as a
        // check value.
        Assert.Equal(clsComponenteSeguridad.F3DESEncriptarBloque("0000000000000000", Componente.Substring(0, 16), "1111111111111111"), Componente.Substring(16));

        // La mitad de llave sale de 64 bits al azar: 5000 seguidas no se repiten.
        clsComponenteSeguridad c = new clsComponenteSeguridad();
        Assert.Equal(5000, Enumerable.Range(0, 5000).Select(i => c.GenerarDato()).Distinct().Count());
    }
}
