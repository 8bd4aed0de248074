/*
 * Tests RgDbConn against throwaway .config files: database credentials written encrypted and read
 * back, and application settings and connection strings read and written. They also pin down its
 * error codes and check that RutaConexion decrypts the test program's own configuration.
 */
using System.Configuration;
using System.IO;
using ClsRgDbConn;
using Xunit;

public class PruebasClsRgDbConn
{
    private static string Archivo(string Contenido)
    {
        // GetTempFileName creates an empty file. The .config path next to it is a separate file,
        // and it is the one written and used.
        string Ruta = Path.GetTempFileName() + ".config";
        File.WriteAllText(Ruta, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration>" + Contenido + "</configuration>");
        return Ruta;
    }

    [Fact]
    public void GrabaYLeeDatabaseCifrada()
    {
        string Ruta = Archivo("");
        RgDbConn Db = new RgDbConn();
        Assert.StartsWith("0000", Db.GrabaDatabase(Ruta, "srv01", "Neptuno", "usuario", "clave"));
        // The user name must not appear in plain text, so it is stored encrypted.
        Assert.DoesNotContain("usuario", File.ReadAllText(Ruta));
        string Server = "", Database = "", Usuario = "";
        Assert.StartsWith("0000", new RgDbConn().LeerDatabase(Ruta, ref Server, ref Database, ref Usuario));
        Assert.Equal(new[] { "srv01", "Neptuno", "usuario" }, new[] { Server, Database, Usuario });
    }

    [Fact]
    public void LeeYGrabaConfigAplicacion()
    {
        string Ruta = Archivo("<connectionStrings><add name=\"Base\" connectionString=\"vieja\" /></connectionStrings>");
        RgDbConn Db = new RgDbConn();
        string Dato = "valor";
        // The file has no appSettings entry "Clave", yet the write succeeds, so the APP branch
        // adds missing keys.
        Assert.Equal("0000OK", Db.GrabarConfigAplicacion(Ruta, "APP", "Clave", ref Dato));
        Dato = "nueva";
        Assert.Equal("0000OK", Db.GrabarConfigAplicacion(Ruta, "CONN", "Base", ref Dato));
        string Leido = "";
        Assert.StartsWith("0000", Db.LeerConfigAplicacion(Ruta, "APP", "Clave", ref Leido));
        Assert.Equal("valor", Leido);
        Assert.StartsWith("0000", Db.LeerConfigAplicacion(Ruta, "CONN", "Base", ref Leido));
        Assert.Equal("nueva", Leido);
    }

    [Fact]
    public void CodigosDeErrorDeConfigAplicacion()
    {
        string Ruta = Archivo("");
        RgDbConn Db = new RgDbConn();
        string Dato = "sin cambio";
        // A missing app key gives ER01 and a missing connection string gives ER02. The ref value
        // keeps its old content in both cases.
        Assert.StartsWith("ER01||", Db.LeerConfigAplicacion(Ruta, "APP", "NoExiste", ref Dato));
        Assert.StartsWith("ER02||", Db.LeerConfigAplicacion(Ruta, "CONN", "NoExiste", ref Dato));
        Assert.Equal("sin cambio", Dato);
        // Unlike APP, writing a connection string that does not exist fails, with 8102 and the
        // method name.
        Assert.StartsWith("8102||GrabarConfigAplicacion||", Db.GrabarConfigAplicacion(Ruta, "CONN", "NoExiste", ref Dato));
        string x = "", y = "", z = "";
        // With no stored database entry, LeerDatabase also answers ER01.
        Assert.StartsWith("ER01||", Db.LeerDatabase(Ruta, ref x, ref y, ref z));
    }

    [Fact]
    public void RutaConexionDescifraLaDelPrograma()
    {
        // La cadena cifrada esta en App.config de las pruebas, la configuracion del programa.
        Assert.Equal("Server=srv01;Database=Neptuno;Uid=usuario;Pwd=clave;", new RgDbConn().RutaConexion);
    }
}
