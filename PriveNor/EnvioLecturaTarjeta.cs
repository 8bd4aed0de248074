namespace PriveNor
{
    public class EnvioLecturaTarjeta
    {
#region "Propiedades"

        private LANConfig Config;
        private string TramaPinPad;
        public readonly string TipoMensaje = "LT";

#endregion

#region "Constructor"
        public EnvioLecturaTarjeta()
        {
        }

        public EnvioLecturaTarjeta(LANConfig cfg)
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
