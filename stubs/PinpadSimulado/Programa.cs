// Pinpad simulado: el pinpad es un dispositivo que estas maquinas no tienen. Servidor TCP en
// 127.0.0.1 que contesta la trama de PriveNor.LAN en un puerto y la de CajaPinpad en otro, con los
// cuerpos de RespuestasPinpad.
//   PinpadSimulado.exe <puertoLAN> <puertoCajaPinpad> [tarjeta vencimiento titular tipoHash]
// Sin tarjeta, las lecturas, consultas y pagos contestan error, como un pinpad sin tarjeta.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PriveNor;

namespace PinpadSimulado
{
    public class Programa
    {
        public static void Main(string[] args)
        {
            if (args.Length > 2) RespuestasPinpad.Tarjeta = args[2];
            if (args.Length > 3) RespuestasPinpad.Vencimiento = args[3];
            if (args.Length > 4) RespuestasPinpad.TarjetaHabiente = args[4];
            if (args.Length > 5) RespuestasPinpad.TipoHash = int.Parse(args[5]);
            Iniciar(int.Parse(args[0]), int.Parse(args[1]));
            Console.WriteLine("Pinpad simulado en 127.0.0.1:" + args[0] + " (LAN) y 127.0.0.1:" + args[1] + " (CajaPinpad)");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Abre los dos puertos y atiende en hilos de fondo; devuelve los escuchas para detenerlos.
        /// Las dos tramas y sus respuestas van detras de su largo en 4 digitos hex.
        /// </summary>
        public static TcpListener[] Iniciar(int PuertoLAN, int PuertoCaja)
        {
            return new TcpListener[] { Escuchar(PuertoLAN, AtenderLAN), Escuchar(PuertoCaja, AtenderCaja) };
        }

        private static TcpListener Escuchar(int Puerto, Func<string, string> Atender)
        {
            TcpListener Escucha = new TcpListener(IPAddress.Loopback, Puerto);
            Escucha.Start();
            Thread Hilo = new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        using (TcpClient Cliente = Escucha.AcceptTcpClient())
                        {
                            NetworkStream NStream = Cliente.GetStream();
                            NStream.ReadTimeout = 5000;
                            int Largo = Convert.ToInt32(Leer(NStream, 4), 16);
                            byte[] Respuesta = CajaPinpad.ProcessData.getFinalData(new string[] { Atender(Leer(NStream, Largo)) });
                            NStream.Write(Respuesta, 0, Respuesta.Length);
                        }
                    }
                    catch (ObjectDisposedException) { return; }
                    catch (SocketException) { if (!Escucha.Server.IsBound) return; }
                    catch (Exception) { }
                }
            });
            Hilo.IsBackground = true;
            Hilo.Start();
            return Escucha;
        }

        public static string Leer(NetworkStream NStream, int Largo)
        {
            byte[] Datos = new byte[Largo];
            int Leidos = 0;
            while (Leidos < Largo)
            {
                int n = NStream.Read(Datos, Leidos, Largo - Leidos);
                if (n == 0) throw new System.IO.EndOfStreamException();
                Leidos += n;
            }
            return Encoding.ASCII.GetString(Datos);
        }

        /// <summary>
        /// Trama LAN: cuerpo y componente de seguridad de 32 (el segundo bloque es el primero
        /// cifrado como lo arma clsComponenteSeguridad). Respuesta: cuerpo y 28 caracteres.
        /// </summary>
        private static string AtenderLAN(string Trama)
        {
            string Cuerpo = Trama.Substring(0, Trama.Length - 32);
            string Componente = Trama.Substring(Trama.Length - 32);
            string Bloque2 = clsComponenteSeguridad.F3DESEncriptarBloque(clsComponenteSeguridad.padMultiplo("0000000000000000", 16, "1C"), Componente.Substring(0, 16), "1111111111111111");
            string Respuesta = Bloque2 == Componente.Substring(16) ? RespuestasPinpad.Responder(Cuerpo) : Cuerpo.Substring(0, 2) + "96COMPONENTE INVALIDO";
            return Respuesta + new clsComponenteSeguridad().GenerarComponente().Substring(0, 28);
        }

        /// <summary>
        /// Trama CajaPinpad: cuerpo y codigo de 32. Respuesta: cuerpo y un codigo nuevo.
        /// </summary>
        private static string AtenderCaja(string Trama)
        {
            string Cuerpo = Trama.Substring(0, Trama.Length - 32);
            string Respuesta = CajaPinpad.CifradoTrama.validateHash(Trama.Substring(Trama.Length - 32)) ? RespuestasPinpad.Responder(Cuerpo) : Cuerpo.Substring(0, 2) + "96CODIGO INVALIDO";
            return Respuesta + CajaPinpad.CifradoTrama.getHash();
        }
    }
}
