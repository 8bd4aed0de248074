using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Configuration;


namespace PriveNor
{
    public class clsLeerPPA
    {
        public List<RegistrosPPA> Bines = new List<RegistrosPPA>();
        public String Ver = "";

        public clsLeerPPA()
        {

        }


        public void CargarArchivo()
        {
            string pathArchivo = System.IO.Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(GetType().Assembly.Location).FilePath) + "\\CLT.PPA";
       

            if (VerificarArchivo(pathArchivo))
            {
                Int32 NumeroLinea = 0;
                foreach (string li in File.ReadAllLines(pathArchivo))
                {
                    if (NumeroLinea != 0)
                    {
                        Bines.Add(new RegistrosPPA(li));
                    }
                    else
                    {
                        Ver = li;
                    }
                    NumeroLinea++;
                }
            }
        }


        public RegistrosPPA getRedPPA(int bin)
        {
            List<RegistrosPPA> Rangos = Bines.Where(b => ((bin >= b.BinInicial) && (bin <= b.BinFinal))).OrderBy(b => b.Diferencia).ToList();

            if (Rangos.Count > 0)
            {
                return Rangos.First();
            }
            else
            {
                return new RegistrosPPA("DFAULT=999999.999999*1");
            }
        }

        private bool VerificarArchivo(string RutaPPA)
        {
            try
            {
                if (File.Exists(RutaPPA) == false)
                    return false;
                else
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

}
