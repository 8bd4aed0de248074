using System;
using System.Text;
using System.Security.Cryptography;

namespace PriveNor
{
    public class clsComponenteSeguridad
    {
        public clsComponenteSeguridad() { }

        public static string Byte2Hex(byte[] formatterContext)
        {
            string tStr = "";
            for (int i = 0; i < formatterContext.Length; i++)
            {
                byte b = formatterContext[i];
                tStr = tStr + String.Format("{0:X}", b).PadLeft(2, '0');
            }
            return tStr;
        }
        public static byte[] Hex2Byte(string formatterContext)
        {
            int count = formatterContext.Length;
            int cBytes = count / 2;
            byte[] bytes = new byte[cBytes];
            for (int i = 1; i <= cBytes; i++)
                bytes[cBytes - i] = (Byte)Convert.ToInt32(formatterContext.Substring(count - (i * 2), 2), 16);
            return bytes;
        }


        public static string F3DESDencriptar(string Data, string Key_izquierda, string key_derecha)
        {
            byte[] keysHex = Hex2Byte(Key_izquierda + key_derecha);
            TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider();
            tripleDes.KeySize = 128;
            tripleDes.Key = keysHex;
            tripleDes.Mode = CipherMode.ECB;
            tripleDes.Padding = PaddingMode.None;
            ICryptoTransform cTransform = tripleDes.CreateDecryptor();
            byte[] dataHex = Hex2Byte(Data);
            using (tripleDes) using (cTransform)
            return (Byte2Hex(cTransform.TransformFinalBlock(dataHex, 0, 8)).Replace("\0", "").Trim());
        }

        public static string F3DESEncriptar(string Data, string Key_izquirda, string key_derecha)
        {
            byte[] keysHex = Hex2Byte(Key_izquirda + key_derecha);
            TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider();
            tripleDes.KeySize = 128;
            tripleDes.Key = keysHex;
            tripleDes.Mode = CipherMode.ECB;
            tripleDes.Padding = PaddingMode.None;
            ICryptoTransform cTransform = tripleDes.CreateEncryptor();
            byte[] dataHex = Hex2Byte(Data);
            using (tripleDes) using (cTransform)
            return (Byte2Hex((cTransform.TransformFinalBlock(dataHex, 0, 8))).Replace("\0", "").Trim());

        }

        public static string F3DESDencriptarBloque(string sBloqueEncriptado, string keyIzquierda, string keyDerecha)
        {
            string sTextoDesEncriptadoBloque = "";
            int cantBloques = sBloqueEncriptado.Length / 16;
            for (int i = 0; i < cantBloques; i++)
            {
                sTextoDesEncriptadoBloque = sTextoDesEncriptadoBloque + F3DESDencriptar
                    (sBloqueEncriptado.Substring(i * 16, 16), keyIzquierda, keyDerecha);
            }
            return unPad(sTextoDesEncriptadoBloque, "1C");
        }

        public static string F3DESEncriptarBloque(string sBloqueNoEncriptado, string keyIzquierda, string keyDerecha)
        {
            int cantBloques;
            string sTextoEncriptadoBloque = "";
            int lenBloqueMensajeNoEncriptado = sBloqueNoEncriptado.Length;
            if (lenBloqueMensajeNoEncriptado % 16 == 0)
                cantBloques = lenBloqueMensajeNoEncriptado / 16;
            else
            {
                cantBloques = lenBloqueMensajeNoEncriptado / 16 + 1;
                sBloqueNoEncriptado = padMultiplo(sBloqueNoEncriptado, 16, "1C");
            }
            for (int i = 0; i < cantBloques; i++)
            {
                sTextoEncriptadoBloque = sTextoEncriptadoBloque + F3DESEncriptar(sBloqueNoEncriptado.Substring(i * 16, 16), keyIzquierda, keyDerecha);

            }
            return sTextoEncriptadoBloque;
        }

        public static string padMultiplo(string data, Int32 mult, string c)
        {
            String pad = data;
            while (pad.Length % mult != 0)
            {
                pad += c;
            }
            return pad;
        }
        public static string unPad(string sCadenaPad, string Padeo)
        {
            int tamPad;
            int tamCadenaPad;
            string sCadenaPadTemp = sCadenaPad;
            tamPad = Padeo.Length;
            tamCadenaPad = sCadenaPadTemp.Length;
            while (tamCadenaPad != 0)
            {
                if (sCadenaPadTemp.Substring(tamCadenaPad - tamPad, tamPad).CompareTo(Padeo) == 0)
                {
                    sCadenaPadTemp = sCadenaPadTemp.Substring(0, tamCadenaPad - tamPad);
                    tamCadenaPad = sCadenaPadTemp.Length;
                }
                else
                    break;
            }
            return sCadenaPadTemp;
        }

        public string GenerarComponente()
        {
            string tMasterComponente1 = "0000000000000000";
            string tMasterComponente2 = "1111111111111111";
            //Generar el componente (Bloque 1)
            string tComponente1 = GenerarDato();
            //Generar el componente (Bloque 2)
            string tComponente2 = F3DESEncriptarBloque(padMultiplo(tMasterComponente1, 16, "1C"), tComponente1, tMasterComponente2);
            return tComponente1 + tComponente2;
        }


        public string GenerarDato()
        {
            string rt = "";
            byte[] semilla = new byte[8];
            RandomNumberGenerator calcularAleatorio = RandomNumberGenerator.Create();
            calcularAleatorio.GetBytes(semilla);
            string s1 = Convert.ToString(BitConverter.ToUInt64(semilla, 0));
            System.Security.Cryptography.SHA1 dSA1 = System.Security.Cryptography.SHA1.Create();
            ASCIIEncoding encoding = new ASCIIEncoding();
            StringBuilder sb = new StringBuilder();
            byte[] hashBA = dSA1.ComputeHash(encoding.GetBytes(s1));
            for (int i = 0; i < hashBA.Length; i++)
            {
                sb.AppendFormat("{0:x2}", hashBA[i]);
            }
            rt = sb.ToString().Substring(0, 16);
            return rt.ToUpper();
        }  

    } 
}
