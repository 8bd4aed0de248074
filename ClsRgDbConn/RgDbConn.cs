using System;
using System.Collections.Generic;
using System.Configuration;
using ClsRgSecurity;

namespace ClsRgDbConn
{
    public class RgDbConn
    {
        #region Locales Privadas de Solo DB Config

        public string pRutaConfigDB;
        private Configuration myDllConfigExt;
        private AppSettingsSection myDllConfigAppSettings = null;
        private AppSettingsSection myDllConfigAppSettingsExt = null;
        private ConnectionStringsSection myDllConfigConnectionSettings = null;
        private ConnectionStringsSection myDllConfigConnectionSettingsExt = null;

        private String ObtenerRutaConexion(String iRutaEncriptada)
        {
            // Decrypts with the same ClsSecurity instance that GrabaDatabase uses for EncryptKey.
            return FuncionesSecurity.DecryptKey(iRutaEncriptada);
        }

        public String RutaConexion
        {
            get
            {
                // Reads the application's own configuration, not the file given by iRuta, and
                // decrypts the named connection string.
                return ObtenerRutaConexion(ConfigurationManager.ConnectionStrings["DravetroCadenaConexion"].ConnectionString);
            }
        }
        #endregion

        ClsRgSecurity.ClsSecurity FuncionesSecurity= new ClsRgSecurity.ClsSecurity();
        /// <summary>
        /// Permite extraer parametro de la conexion (Server, Database y Uid)
        /// segun la ruta establecida en el archivo de COnfiguracion, devulve estado y parametors del 
        /// archivo de configuracion 
        /// </summary>
        public String LeerDatabase(String iRuta, ref String iServer,ref String iDatabase, ref String iUsuario)
        {
            String CadenaConexion="";
            // pEstado is overwritten here, so after this call it holds the status of the read, not
            // that of an earlier call.
            pEstado = LeerConfigAplicacion(iRuta, "APP", "DravetroCadenaConexion", ref CadenaConexion); 
            
            // Only the first two characters of the status are compared; "0000" passes, while
            // "ER01" and "ER02" are returned to the caller unchanged.
            if (pEstado.Substring(0, 2) != "00") return pEstado;
            
            CadenaConexion= FuncionesSecurity.DecryptKey(CadenaConexion);
            // Offsets 7, 9 and 4 are the lengths of "Server=", "Database=" and "Uid=". Each value
            // ends at the next ';', so every key must be present and followed by ';' in the
            // decrypted text, or IndexOf returns -1 and Substring throws.
            int j = CadenaConexion.IndexOf("Server=");
            int k = CadenaConexion.IndexOf(";",j);
            // Worked example: in "Server=abc;Database=db;..." j is 0 and k is 10, so 10-7 = 3
            // characters give "abc".
            iServer = CadenaConexion.Substring(j+7,k-(j+7));
            j = CadenaConexion.IndexOf("Database=");
            k = CadenaConexion.IndexOf(";", j);
            iDatabase = CadenaConexion.Substring(j+9, k - (j+9));
            j = CadenaConexion.IndexOf("Uid=");
            k = CadenaConexion.IndexOf(";", j);
            iUsuario = CadenaConexion.Substring(j+4, k - (j+4));
            
            return "0000||LeerDatabase||EJECUCION EXITOSA||";

        }
        /// <summary>
        /// Permite Grabar eparametro de la conexion en el archivo de configuraion '
        /// (Server, Database, Uid y Pwd)
        /// segun la ruta establecida en el archivo de COnfiguracion, devulve estado
        /// </summary>
        public String GrabaDatabase(String iRuta, String iServer, String iDatabase, String iUsuario, String iPassword)
        {
            String CadenaConexion = "";
            // The trailing ';' after Pwd keeps the format LeerDatabase expects, where every value,
            // the last one included, is closed by ';'.
            CadenaConexion= "Server="+iServer+";Database="+iDatabase+";Uid="+iUsuario+";Pwd="+iPassword+";";
            CadenaConexion = FuncionesSecurity.EncryptKey(CadenaConexion);
            // The whole encrypted text is written as one appSettings entry, not into
            // connectionStrings, so LeerDatabase must read it back from "APP".
            pEstado = GrabarConfigAplicacion(iRuta, "APP", "DravetroCadenaConexion",ref CadenaConexion);

            if (pEstado.Substring(0, 2) != "00") return pEstado;

            return "0000||GrabarDatabase||EJECUCION EXITOSA||";

        }

        /// <summary>
        /// Permite leer la informacion de un config en particular del archivo de configuracion indicado,
        /// en la seccion appSettings (APP) o en la seccion connectionStrings
        /// </summary>
        /// <param name="config">el parametro config indica que seccion se solicita 
        /// si es APP  o  si es ConfigApp</param>
        public String LeerConfigAplicacion(String iRuta, String config, String key, ref String dato)
        {
            String Respuesta = "0000||LeerConfigAplicacion||OK||";

            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = iRuta;
            
            // The file is read fresh on every call, so edits saved by GrabarConfigAplicacion are
            // seen by the next read.
            myDllConfigExt = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            if (config == "APP")
            {
                myDllConfigAppSettingsExt = (AppSettingsSection)myDllConfigExt.GetSection("appSettings");
                try
                {
                    // A missing key makes Settings[key] null, and the NullReferenceException is
                    // turned into status ER01; dato then keeps its previous value.
                    dato = myDllConfigAppSettingsExt.Settings[key].Value;
                }
                catch (Exception ex)
                {
                    Respuesta="ER01||Error en archivo de configuracion [ "
                        +"||"+config+ " ] - [ " + key + " ] Puede ser que el archivo de configuracion no exista o no este bien configurado [ " +
                        ex.Source + " ] - [ " + ex.Message + " ] - [ " + ex.StackTrace + " ]||";
                }
            }
            else
            {
                myDllConfigConnectionSettingsExt = (ConnectionStringsSection)myDllConfigExt.GetSection("connectionStrings");
                try
                {
                    // In this branch the whole ConnectionStringSettings is converted with
                    // ToString, and a missing key gives ER02.
                    dato = myDllConfigConnectionSettingsExt.ConnectionStrings[key].ToString();
                }
                catch (Exception ex)
                {

                    Respuesta = "ER02||Error en archivo de configuracion ||"
                        + "[ " + config + " ] - [ " + key + " ] Puede ser que el archivo de configuracion no exista o no este bien configurado [ " +
                        ex.Source + " ] - [ " + ex.Message + " ] - [ " + ex.StackTrace + " ]||";
                }
            }
            return Respuesta;
        }

        /// <summary>
        /// Permite grabar la informacion de un config en particular en el archivo de configuracion indicado,
        /// en la seccion appSettings (APP) o en la seccion connectionStrings
        /// </summary>
        /// <param name="config">el parametro config indica que seccion se solicita 
        /// si es APP  o  si es ConfigApp</param>
        /// <param name="dato">Dato que se desea actualizar</param>
        public String GrabarConfigAplicacion(String iRuta, String config, String key, ref String dato)
        {
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = iRuta;
            Configuration myDllConfig = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            myDllConfigExt = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            if (config == "APP")
            {
                myDllConfigAppSettings = (AppSettingsSection)myDllConfigExt.GetSection("appSettings");
                try
                {
                    // Remove followed by Add replaces the entry whether or not it existed, so new
                    // keys are created as well.
                    myDllConfigAppSettings.Settings.Remove(key);
                    myDllConfigAppSettings.Settings.Add(key, dato);
                    // Minimal mode writes only the properties that changed.
                    myDllConfigExt.Save(ConfigurationSaveMode.Minimal);
                }
                catch (Exception ex)
                {
                    pEstado = "Error en archivo de configuracion [ " + config + " ] - [ " + key + " ] Puede ser que el archivo de configuracion no exista o no este bien configurado [ " +
                        ex.Source + " ] - [ " + ex.Message + " ] - [ " + ex.StackTrace + " ]";
                    return "8102||GrabarConfigAplicacion||" + pEstado + "||";
                }
            }
            else
            {
                // This branch works on myDllConfig, not myDllConfigExt, and it saves that object.
                // The entry must already exist, because the indexer returns null for an unknown
                // key and the error comes back as 8102.
                myDllConfigConnectionSettings = (ConnectionStringsSection)myDllConfig.GetSection("connectionStrings");
                try
                {
                    myDllConfigConnectionSettings.ConnectionStrings[key].ConnectionString = dato;
                    myDllConfig.Save();
                }
                catch (Exception ex)
                {
                    pEstado = "Error en archivo de configuracion" +
                        "\n" + config + "\n" + key + "Puede ser que el archivo de configuracion no exista o no este bien configurado" +
                        "\n" + ex.Source +
                        "\n" + ex.Message +
                        "\n" + ex.StackTrace;
                    return "8102||GrabarConfigAplicacion||" + pEstado + "||";
                }
            }
            // On success the status is "0000OK", which is not in the "||" format, but callers that
            // check only the first two characters still treat it as success.
            return "0000OK";
        }

        #region Locales Privadas de Solo DB Config

    public string pEstado = null;
    private Configuration myDllConfig = null;
    

        #endregion
    }
}
