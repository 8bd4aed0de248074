namespace PriveNor
{
    public class EnvioConsultaTarjeta
    {
#region "Propiedades"

        private LANConfig Config;
        private string TramaPinPad;
        public readonly string TipoMensaje = "CT";

#endregion

#region "Constructor"
        public EnvioConsultaTarjeta()
        {
        }

        public EnvioConsultaTarjeta(LANConfig cfg)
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
