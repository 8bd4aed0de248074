/*
 * Parses one fixed-width PPA line: ID from characters 0-5, initial and final bins from 7-12 and
 * 14-19, and network from character 21. For example, "000001 400000 499999 2" gives network "2"
 * and Diferencia 99999.
 */
namespace PriveNor
{
    public class RegistrosPPA
    {
        public string ID;
        public int BinInicial;
        public int BinFinal;
        public string RedCorriente;
        public int Diferencia;

        public RegistrosPPA(string trama)
        {
            ID = trama.Substring(0,6);
            BinInicial = int.Parse(trama.Substring(7, 6));
            BinFinal = int.Parse(trama.Substring(14, 6));
            RedCorriente = trama.Substring(21, 1);
            Diferencia = BinFinal - BinInicial;
        }
    }
}
