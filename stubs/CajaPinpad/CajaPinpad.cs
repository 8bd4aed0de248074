// Reemplazo pequeno de CajaPinpad, la libreria del proveedor del pinpad que ningun registro sirve.
// Solo tiene los miembros que llama RgFunciones. Trama: largo en 4 digitos hex, el cuerpo y un
// codigo de 32 caracteres que genera getHash y comprueba validateHash.
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace CajaPinpad
{
    public static class ProcessData
    {
        public static string padright(string Dato, int Largo, char Relleno)
        {
            return Dato.PadRight(Largo, Relleno);
        }

        /// <summary>
        /// Une los textos no nulos del arreglo en orden de indice, detras del largo en 4 digitos hex.
        /// </summary>
        public static byte[] getFinalData(string[] order)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string campo in order)
            {
                if (campo != null) sb.Append(campo);
            }
            return Encoding.ASCII.GetBytes(sb.Length.ToString("X").PadLeft(4, '0') + sb.ToString());
        }

        public static string byte2hex(byte[] Datos)
        {
            return BitConverter.ToString(Datos).Replace("-", "");
        }

        public static string hex2AsciiStr(string Hex)
        {
            byte[] bytes = new byte[Hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(Hex.Substring(i * 2, 2), 16);
            return Encoding.ASCII.GetString(bytes);
        }
    }

    public static class CifradoTrama
    {
        /// <summary>
        /// 16 caracteres hex al azar y los 16 primeros del MD5 de ellos.
        /// </summary>
        public static string getHash()
        {
            byte[] semilla = new byte[8];
            RandomNumberGenerator.Create().GetBytes(semilla);
            string s = ProcessData.byte2hex(semilla);
            return s + Sello(s);
        }

        public static bool validateHash(string Codigo)
        {
            Codigo = Codigo.Trim();
            return Codigo.Length == 32 && Codigo.Substring(16) == Sello(Codigo.Substring(0, 16));
        }

        private static string Sello(string Semilla)
        {
            return ProcessData.byte2hex(MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(Semilla))).Substring(0, 16);
        }
    }

    public static class Conexion
    {
        private static byte[] DatosRecibidos = new byte[0];

        /// <summary>
        /// Un intercambio TCP: envia la trama y lee la respuesta hasta que el pinpad cierra. Falso si
        /// no conecta o no responde dentro del tiempo (milisegundos).
        /// </summary>
        public static bool Connectar(string IP, int Puerto, byte[] Datos, int TimeOut)
        {
            try
            {
                using (TcpClient Cliente = new TcpClient())
                {
                    if (!Cliente.ConnectAsync(IP, Puerto).Wait(TimeOut)) return false;
                    NetworkStream NStream = Cliente.GetStream();
                    NStream.ReadTimeout = TimeOut;
                    NStream.Write(Datos, 0, Datos.Length);
                    MemoryStream Recibido = new MemoryStream();
                    NStream.CopyTo(Recibido);
                    DatosRecibidos = Recibido.ToArray();
                    return DatosRecibidos.Length > 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static byte[] getDataRecived()
        {
            return DatosRecibidos;
        }
    }
}
