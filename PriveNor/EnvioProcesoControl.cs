namespace PriveNor
{
    public class EnvioProcesoControl
    {
#region "Propiedades"

        private LANConfig Config;
        private string TramaPinPad;
        public readonly string TipoMensaje = "PC";
        public string Lote = "";
        public string Referencia = "";
        public string Filler = "";
        public string MID = "";
        public string TID = "";
        public string Filler2 = "";
        public string CajaID = "";
        public string Filler3 = "";

#endregion

#region "Constructor"

        public EnvioProcesoControl()
        {
        }

        public EnvioProcesoControl(LANConfig cfg)
        {
            Config = cfg;
        }
#endregion

        public string ObtenerTrama()
        {
            return TipoMensaje +
                   Lote.PadLeft(6, '0') +
                   Referencia.PadLeft(6, '0') +
                   Filler.PadLeft(12, '0') +
                   MID.PadRight(15, ' ') +
                   TID.PadRight(8, ' ') +
                   Filler2.PadLeft(23, ' ') +
                   CajaID.PadRight(15, ' ') +
                   Filler3.PadRight(1,'1');
        }

       
    }
}
