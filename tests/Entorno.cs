/*
 * Starts the simulated pinpad and the ServiciosRG service once per test process, on loopback ports
 * picked at run time and over a new SQLite file. Tests get a configured RgFunciones from
 * Funciones, or from Terminal.Preparar, which also stores a full test station and reads it back.
 * PinpadFijo adds throwaway pinpads that give one canned reply, and Tarjeta sets the card that the
 * shared simulator reports.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RenraLia;

/// <summary>
/// Levanta una vez, en este proceso, el pinpad simulado y ServiciosRG sobre una base SQLite nueva,
/// en puertos libres de 127.0.0.1.
/// </summary>
public static class Entorno
{
    /// <summary>
    /// Static initializers run in textual order before the static constructor body, so both ports
    /// and the service URL exist by the time Iniciar uses them.
    /// </summary>
    public static readonly int PuertoLAN = PuertoLibre();
    public static readonly int PuertoCaja = PuertoLibre();
    public static readonly string Servicio = "http://127.0.0.1:" + PuertoLibre() + "/ServiciosRG";
    public const string Estacion = "CAJA01";
    public const string Ruc = "0990000000001";

    static Entorno()
    {
        PinpadSimulado.Programa.Iniciar(PuertoLAN, PuertoCaja);
        // A fresh GUID file name means each process starts from an empty database, never one left
        // by an earlier run.
        string Base = Path.Combine(Path.GetTempPath(), "ServiciosRG-" + Guid.NewGuid().ToString("N") + ".db");
        ServiciosRG.Servicio.Iniciar(Servicio, Base);
    }

    public static int PuertoLibre()
    {
        // Port 0 makes the OS pick a free port. The listener is stopped before returning, so the
        // number is free for the caller to bind later.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    public static RgFunciones Funciones(string Estacion = Estacion)
    {
        // Service and station are set on every call, so a test that changed either gets them back
        // here.
        RgFunciones rg = RgFunciones.Instancia;
        rg.EstablecerServicio(Servicio);
        rg.EstablecerEstacion(Estacion);
        return rg;
    }

    /// <summary>
    /// Pinpad de respuesta fija en 127.0.0.1: a cada conexion lee la trama (largo en 4 digitos hex)
    /// y contesta Respuesta detras de su largo, en dos envios separados. Devuelve el puerto.
    /// </summary>
    public static int PinpadFijo(string Respuesta)
    {
        TcpListener Escucha = new TcpListener(IPAddress.Loopback, 0);
        Escucha.Start();
        new Thread(() =>
        {
            // The loop serves connections one at a time for the life of the process. The listener
            // is never stopped.
            while (true)
                try
                {
                    using (TcpClient Cliente = Escucha.AcceptTcpClient())
                    {
                        NetworkStream s = Cliente.GetStream();
                        // The first four bytes are the length in hex; for example "0010" is
                        // Convert.ToInt32("0010", 16) = 16, so 16 more bytes are read and
                        // discarded.
                        PinpadSimulado.Programa.Leer(s, Convert.ToInt32(PinpadSimulado.Programa.Leer(s, 4), 16));
                        byte[] r = CajaPinpad.ProcessData.getFinalData(new[] { Respuesta });
                        s.Write(r, 0, r.Length / 2);
                        // The pause between the two halves makes the client collect a reply that
                        // arrives in more than one read.
                        Thread.Sleep(300);
                        s.Write(r, r.Length / 2, r.Length - r.Length / 2);
                    }
                }
                catch (Exception) { }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)Escucha.LocalEndpoint).Port;
    }

    public static void Tarjeta(string Numero, int TipoHash)
    {
        PinpadSimulado.RespuestasPinpad.Tarjeta = Numero;
        // An empty number also blanks expiry and holder, which is how tests simulate reading no
        // card.
        PinpadSimulado.RespuestasPinpad.Vencimiento = Numero == "" ? "" : "2812";
        PinpadSimulado.RespuestasPinpad.TarjetaHabiente = Numero == "" ? "" : "JUAN PEREZ";
        PinpadSimulado.RespuestasPinpad.TipoHash = TipoHash;
    }
}

/// <summary>
/// Datos de la estacion de pruebas y los campos de RgFunciones puestos como los pone
/// ConfigurarTerminal detras de la licencia: LeerEstacion, LeerConfiguracion, GenerarBines,
/// LeerSwitch y la LANConfig.
/// </summary>
public static class Terminal
{
    /// <summary>
    /// Created once per process and used as the capture path of both networks in Preparar.
    /// </summary>
    public static readonly string RutaCaptura = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Captura-" + Guid.NewGuid().ToString("N"))).FullName;

    public static RgFunciones Preparar(int Protocolo, string Estacion = Entorno.Estacion)
    {
        RgFunciones rg = Entorno.Funciones(Estacion);
        rg.Version2 = true;
        rg.GrabarEmpresa(Estacion, Entorno.Ruc, "EMPRESA DE PRUEBA SA", "AV. 9 DE OCTUBRE", "042000000", true, true, "LICENCIA", 1);
        // Protocol 3 points the pinpad port at the CajaPinpad listener; the other protocols use
        // the LAN one.
        rg.GrabarEstacion(Estacion, "127.0.0.1", "127.0.0.1", "255.255.255.0", "127.0.0.1", Entorno.PuertoCaja, 5, "", Entorno.Ruc, 0, Protocolo == 3 ? Entorno.PuertoCaja : Entorno.PuertoLAN, Protocolo, 2);
        rg.GrabarRedesEmpresa(Estacion, 1, Entorno.Ruc, "127.1.1.1", 3000, "127.1.1.2", 3001, 11, RutaCaptura);
        rg.GrabarRedesEmpresa(Estacion, 2, Entorno.Ruc, "127.2.2.1", 4000, "127.2.2.2", 4001, 22, RutaCaptura);
        rg.GrabarRedesEstacion(Estacion, 1, Entorno.Ruc, "MID000000000001", "TID00001", 1, 0);
        rg.GrabarRedesEstacion(Estacion, 2, Entorno.Ruc, "MID000000000002", "TID00002", 1, 0);
        // Cards with bins 400000–499999 map to network 1 and 520000–529999 to network 2, so 411111
        // falls in the first range and 521111 in the second.
        rg.GrabarRangoBines(Estacion, 400000, 499999, 1, 2, "VISA", "C");
        rg.GrabarRangoBines(Estacion, 520000, 529999, 2, 2, "MASTERCARD", "C");
        // The reads come after all the writes. cfg is built only after that, from the fields the
        // reads just filled.
        rg.LeerEstacion(Estacion);
        rg.LeerConfiguracion(rg.pRuc);
        rg.GenerarBines();
        rg.LeerSwitch(Estacion, rg.pRuc);
        rg.cfg = new PriveNor.LANConfig(rg.pPinpadIP, rg.pPuertoPP, rg.pTimeoutPinpad, rg.pMidRed1, rg.pTidRed1, rg.pEstacion, rg.pVersionPP, rg.pVersionEnc);
        return rg;
    }
}
