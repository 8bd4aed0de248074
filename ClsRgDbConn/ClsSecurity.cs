using System;
using System.Text;
using System.Security.Cryptography;

namespace ClsRgSecurity
{
    /// <summary>
    /// Cifrado de textos de configuracion con TripleDES. La llave de 16 bytes sale del MD5 de un
    /// texto: el interno de la clase, o el que recibe DecryptKey. El resultado va en Base64.
    /// </summary>
    public class ClsSecurity
    {
        private const string LlaveInterna = "ClsRgSecurity.ClsSecurity";

        public ClsSecurity() { }

        public string EncryptKey(string Dato)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(Dato);
            return Convert.ToBase64String(Transformar(LlaveInterna, true).TransformFinalBlock(bytes, 0, bytes.Length));
        }

        public string DecryptKey(string Dato)
        {
            return DecryptKey(Dato, LlaveInterna);
        }

        /// <summary>
        /// Descifra con la llave dada en lugar de la interna. Un texto que no es Base64, o que no fue
        /// cifrado con esa llave, lanza la excepcion del descifrado.
        /// </summary>
        public string DecryptKey(string Dato, string Llave)
        {
            byte[] bytes = Convert.FromBase64String(Dato);
            return Encoding.UTF8.GetString(Transformar(Llave, false).TransformFinalBlock(bytes, 0, bytes.Length));
        }

        private ICryptoTransform Transformar(string Llave, bool Cifrar)
        {
            TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider();
            tripleDes.Key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Llave));
            tripleDes.Mode = CipherMode.ECB;
            tripleDes.Padding = PaddingMode.PKCS7;
            return Cifrar ? tripleDes.CreateEncryptor() : tripleDes.CreateDecryptor();
        }
    }
}
