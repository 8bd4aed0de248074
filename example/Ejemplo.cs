// Ejemplo corto de lo que hace una caja con estas librerias, contra los sustitutos de stubs/:
//   Ejemplo.exe <direccion de ServiciosRG> <puerto LAN del pinpad simulado>
using System;
using System.IO;
using ClsRgDbConn;
using RenraLia;

public class Ejemplo
{
    /// <summary>
    /// Reads args[0] as the service address and args[1] as the simulated pinpad's LAN port; with
    /// fewer than two arguments the indexing throws IndexOutOfRangeException, and a non-numeric
    /// args[1] makes int.Parse throw FormatException.
    /// </summary>
    public static void Main(string[] args)
    {
        // The same Estacion and Ruc are passed to every write and read below, so the later reads
        // look up the rows these calls store.
        string Estacion = "CAJA01", Ruc = "0990000000001";
        RgFunciones rg = RgFunciones.Instancia;
        Console.WriteLine("EstablecerServicio: " + rg.EstablecerServicio(args[0]));
        rg.EstablecerEstacion(Estacion);
        Console.WriteLine("GrabarEmpresa: " + rg.GrabarEmpresa(Estacion, Ruc, "EMPRESA DE EJEMPLO SA", "AV. 9 DE OCTUBRE", "042000000", true, false, "", 1));
        // The eleventh argument carries the simulated pinpad's LAN port taken from args[1].
        Console.WriteLine("GrabarEstacion: " + rg.GrabarEstacion(Estacion, "127.0.0.1", "127.0.0.1", "255.255.255.0", "127.0.0.1", 1, 5, "", Ruc, 0, int.Parse(args[1]), 2, 2));
        Console.WriteLine("GrabarRedesEmpresa: " + rg.GrabarRedesEmpresa(Estacion, 1, Ruc, "127.1.1.1", 3000, "127.1.1.2", 3001, 11, "."));
        Console.WriteLine("GrabarRedesEstacion: " + rg.GrabarRedesEstacion(Estacion, 1, Ruc, "MID000000000001", "TID00001", 1, 0));
        Console.WriteLine("GrabarRedesEstacion: " + rg.GrabarRedesEstacion(Estacion, 2, Ruc, "MID000000000002", "TID00002", 1, 0));
        // One BIN range, 400000 to 499999, with 1 in both network arguments.
        Console.WriteLine("GrabarRangoBines: " + rg.GrabarRangoBines(Estacion, 400000, 499999, 1, 1, "VISA", "C"));

        // La licencia sigue en vigor: sin una valida, ConfigurarTerminal se detiene en ella.
        try { Console.WriteLine("ConfigurarTerminal: " + rg.ConfigurarTerminal(Estacion)); }
        catch (Exception ex) { Console.WriteLine("ConfigurarTerminal: se detiene en la licencia (" + ex.Message + ")"); }

        // Lo que sigue se prueba detras de la licencia, con los datos que ConfigurarTerminal carga.
        Console.WriteLine("LeerEstacion: " + rg.LeerEstacion(Estacion));
        Console.WriteLine("GenerarBines: " + rg.GenerarBines());
        Console.WriteLine("LeerSwitch: " + rg.LeerSwitch(Estacion, Ruc));
        rg.cfg = new PriveNor.LANConfig(rg.pPinpadIP, rg.pPuertoPP, rg.pTimeoutPinpad, rg.pMidRed1, rg.pTidRed1, rg.pEstacion, rg.pVersionPP, rg.pVersionEnc);

        // ref arguments must be assigned before the call, hence the empty strings; Tarjeta.Trim()
        // throws if LeerTarjeta leaves Tarjeta null.
        string Corr = "", Dif = "", Tarjeta = "", Vence = "", Track = "", Tipo = "";
        Console.WriteLine("LeerTarjeta: " + rg.LeerTarjeta(ref Corr, ref Dif, ref Tarjeta, ref Vence, ref Track, ref Tipo) + " red " + Corr + " tarjeta " + Tarjeta.Trim());
        string Codigo = "", Fecha = "", Hora = "", Respuesta = "";
        // Substring(0, 60) throws ArgumentOutOfRangeException when Autorizar returns fewer than 60
        // characters.
        Console.WriteLine("Autorizar: " + rg.Autorizar(ref Codigo, 1, 0, 0, 11.20, 10.00, 0, 1.20, 0, 0, 0, "", ref Fecha, ref Hora, ref Respuesta).Substring(0, 60));
        string Red = "", Mensaje = "";
        int Lote1 = 0, Lote2 = 0;
        // Autorizar may have filled Codigo through ref, so it is emptied before being passed to
        // ProcesoControl.
        Codigo = "";
        Console.WriteLine("ProcesoControl: " + rg.ProcesoControl(ref Codigo, ref Red, ref Mensaje, ref Lote1, ref Lote2) + " " + Mensaje + " lote " + Lote1);

        // GetFullPath resolves the name against the current directory, and WriteAllText overwrites
        // any existing file there, so GrabaDatabase always starts from an empty configuration
        // element.
        string Config = Path.GetFullPath("Ejemplo.config");
        File.WriteAllText(Config, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration></configuration>");
        RgDbConn Db = new RgDbConn();
        Console.WriteLine("GrabaDatabase: " + Db.GrabaDatabase(Config, "srv01", "Neptuno", "usuario", "clave"));
        string Server = "", Base = "", Usuario = "";
        // Server, Base and Usuario are filled through ref by LeerDatabase from the file written
        // just above.
        Console.WriteLine("LeerDatabase: " + Db.LeerDatabase(Config, ref Server, ref Base, ref Usuario) + " " + Server + " " + Base + " " + Usuario);
    }
}
