namespace PriveNor
{
    public class EnvioProcesoActualizacion
    {
#region "Propiedades"

        private LANConfig Config;
        private string TramaPinPad;
        public readonly string TipoMensaje = "PA";

#endregion

#region "Constructor"
        public EnvioProcesoActualizacion()
        {
        }

        public EnvioProcesoActualizacion(LANConfig cfg)
        {
            Config = cfg;
        }
#endregion

        public string ObtenerTrama()
        {
            return TipoMensaje;
        }
    }
}
