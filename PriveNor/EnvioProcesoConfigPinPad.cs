namespace PriveNor
{
    public class EnvioProcesoConfigPinPad
    {
#region "Propiedades"

        private LANConfig Config;
        private string TramaPinPad;
        public readonly string TipoMensaje = "CP";
        public string DireccionIP = "0.0.0.0";
        public string Mascara = "255.255.255.0";
        public string Gateway = "";
        public string PrincipalHost = "192.168.61.250";
        public string PrincipalPuerto = "3000";
        public string AlternoHost = "";
        public string AlternoPuerto = "";
        public string Filler = "";
        public string PuertoEscucha = "9999";
       
#endregion

#region "Constructor"

        public EnvioProcesoConfigPinPad()
        {
        }

        public EnvioProcesoConfigPinPad(LANConfig cfg)
        {
            Config = cfg;
        }
#endregion

        public string ObtenerTrama()
        {
            if (AlternoHost == "")
            {
                AlternoHost = PrincipalHost;
            }

            if (AlternoPuerto == "")
            {
                AlternoPuerto = PrincipalPuerto;
            }

            return TipoMensaje +
                DireccionIP.PadRight(15, ' ') +
                Mascara.PadRight(15, ' ') +
                Gateway.PadRight(15, ' ') +
                PrincipalHost.PadRight(15, ' ') +
                PrincipalPuerto.PadRight(6, ' ') +
                AlternoHost.PadRight(15, ' ') +
                AlternoPuerto.PadRight(6, ' ') +
                Filler.PadRight(42, ' ') +
                PuertoEscucha.PadLeft(6, '0');
        }

    }
}
