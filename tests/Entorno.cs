using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using RenraLia;

/// <summary>
/// Levanta una vez, en este proceso, el pinpad simulado y ServiciosRG sobre una base SQLite nueva,
/// en puertos libres de 127.0.0.1.
/// </summary>
public static class Entorno
{
    public static readonly int PuertoLAN = PuertoLibre();
    public static readonly int PuertoCaja = PuertoLibre();
    public static readonly string Servicio = "http://127.0.0.1:" + PuertoLibre() + "/ServiciosRG";
    public const string Estacion = "CAJA01";
    public const string Ruc = "0990000000001";

    static Entorno()
    {
        PinpadSimulado.Programa.Iniciar(PuertoLAN, PuertoCaja);
        string Base = Path.Combine(Path.GetTempPath(), "ServiciosRG-" + Guid.NewGuid().ToString("N") + ".db");
        ServiciosRG.Servicio.Iniciar(Servicio, Base);
    }

    public static int PuertoLibre()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    public static RgFunciones Funciones()
    {
        RgFunciones rg = RgFunciones.Instancia;
        rg.EstablecerServicio(Servicio);
        rg.EstablecerEstacion(Estacion);
        return rg;
    }

    public static void Tarjeta(string Numero, int TipoHash)
    {
        PinpadSimulado.RespuestasPinpad.Tarjeta = Numero;
        PinpadSimulado.RespuestasPinpad.Vencimiento = Numero == "" ? "" : "2812";
        PinpadSimulado.RespuestasPinpad.TarjetaHabiente = Numero == "" ? "" : "JUAN PEREZ";
        PinpadSimulado.RespuestasPinpad.TipoHash = TipoHash;
    }
}
