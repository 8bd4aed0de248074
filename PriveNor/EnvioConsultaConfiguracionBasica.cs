namespace PriveNor
{
    public class EnvioConsultaConfiguracionBasica
    {
#region "Propiedades"

        private LANConfig Config;
        private string TramaPinPad;
        public readonly string TipoMensaje = "CB";

#endregion

#region "Constructor"
        public EnvioConsultaConfiguracionBasica()
        {
        }

        public EnvioConsultaConfiguracionBasica(LANConfig cfg)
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
