/*
 * Collects log events in a static list shared by all instances and, when file writing is on,
 * appends each event as a line to a daily file. The folder comes from the RutaLog app setting,
 * re-read on every write; when that setting is empty, a PPLog folder under the application base
 * directory is used. Constructing an instance resets the shared list and creates the folder and
 * the day's file even when file writing is off.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace PriveNor
{
    public class LogEventos
    {
        /// <summary>
        /// Counts the events added since the last LogEventos was constructed. Throws
        /// NullReferenceException if none has been constructed yet, because the static list is
        /// created only by the constructor.
        /// </summary>
        public static int getCantidadEventos
        {
            get
            {
                return _eventos.Count;
            }
        }
        private static List<Evento> _eventos;

        public enum ETipoEvento
        {
            Informativo = 1,
            Advertencia = 2,
            Error = 3
        }

        string dirLog;
        string dirFile;
        bool _grabaFile;

        public LogEventos(bool grabaFile)
        {
            _eventos = new List<Evento>();
            VerificarArchivo();
            _grabaFile = grabaFile;
        }

        /// <summary>
        /// Every event goes to the in-memory list; only instances built with grabaFile true also
        /// write it to disk.
        /// </summary>
        public void agregarEvento(Evento evt)
        {
            _eventos.Add(evt);
            if (_grabaFile == true)
            {
                EscribirArchivo(evt);
            }
        }

        /// <summary>
        /// Write failures are swallowed, so logging never throws to the caller. Each line is the
        /// short date, "_", the long time, ": ", the typed message, four spaces, then "USUARIO: "
        /// and the user.
        /// </summary>
        private void EscribirArchivo(Evento evt)
        {
            if (VerificarArchivo())
            {
                try
                {
                    using (StreamWriter sw = File.AppendText(dirFile))
                    {
                        sw.WriteLine(evt._Fecha.ToShortDateString() + "_" + evt._Fecha.ToLongTimeString() + ": " + evt.Mensaje() + "    USUARIO: " + evt._Usuario);
                    }
                }
                catch (Exception){ }
            }
        }

        /// <summary>
        /// Recomputes the paths from configuration and today's date on every call, so writes move
        /// to a new file when the date changes. Returns false if the folder or file cannot be
        /// created.
        /// </summary>
        private bool VerificarArchivo()
        {
            bool Verificar;
            string PathLog = "";
            
            PathLog = ConfigurationManager.OpenExeConfiguration(this.GetType().Assembly.Location).AppSettings.Settings["RutaLog"].Value;
            
            if (PathLog != "")
            {
                dirLog = PathLog + "\\PPLog"; // C:\PPLog\
            }
            else
            {
                dirLog = AppDomain.CurrentDomain.BaseDirectory + "PPLog";
            }

            dirFile = dirLog + "\\PP_" + DateTime.Now.Year + DateTime.Now.Month.ToString().PadLeft(2, '0') + DateTime.Now.Day.ToString().PadLeft(2, '0') + ".log";// C:\PPLog\PP_20131104.log

            try
            {
                if (!Directory.Exists(dirLog))
                {
                    Directory.CreateDirectory(dirLog);
                }
                if (!File.Exists(dirFile))
                {
                    // Dispose releases the handle that File.Create opens, so File.AppendText can
                    // open the file afterwards.
                    File.Create(dirFile).Dispose();
                }
                Verificar = true;
            }
            catch (Exception) { Verificar = false; }

            return Verificar;
        }

        public class Evento
        {            
            public ETipoEvento _Tipo;
            public string _Mensaje;
            public DateTime _Fecha;
            public string _Usuario;

            public Evento()
            {
            }

            public Evento(ETipoEvento tipo, string mensaje, DateTime fecha, string usuario="")
            {
                _Tipo = tipo;
                _Mensaje = mensaje;
                _Fecha = fecha;
                _Usuario = usuario;
            }

            /// <summary>
            /// Maps the type to its name. Values outside 1 to 3, such as the 0 left by the
            /// parameterless constructor, print as "Otro".
            /// </summary>
            public string Mensaje()
            {
                string tipo;

                switch (_Tipo)
                {
                    case ETipoEvento.Informativo:
                        tipo = "Informativo";
                        break;
                    case ETipoEvento.Advertencia:
                        tipo = "Advertencia";
                        break;
                    case ETipoEvento.Error:
                        tipo = "Error";
                        break;
                    default:
                        tipo = "Otro";
                        break;
                }
                return tipo + ": " + _Mensaje;
            }
        }
    }
}
