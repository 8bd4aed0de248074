/*
 * Holds the connection settings used by LAN and the LogEventos instance they share. The settings
 * are fixed at construction and read through accessor methods; the log is the exception, set
 * afterwards by LAN through SetLogEventos.
 */
using System;

namespace PriveNor
{
    public class LANConfig
    {
        public enum ELANVersion
        {
            V4_2,
            V4_4,
            VFastTrack,
        }

        /// <summary>
        /// Default enum values are NoSha = 0, SHA1 = 1 and SHA2 = 2. The response parsers compare
        /// the integer SHA setting against them.
        /// </summary>
        public enum ESHA
        { 
            NoSha,
            SHA1,
            SHA2
        }

        private string _IP;
        private int _Puerto;
        private int _TimeOut;
        private int _Version;
        private int _SHA;
        private string _CajaID;
        private string _MID;
        private string _TID;
        private LogEventos _Log;
        
        public LANConfig(string IP, int Puerto, int TimeOut, string MID, string TID, string CajaID, int Version, int SHA)
        {
            _IP = IP;
            _Puerto = Puerto;
            _TimeOut = TimeOut;
            _Version = Version;
            _SHA = SHA;
            _MID = MID;
            _TID = TID;
            _CajaID = CajaID;
        }

        public string CajaID()
        {
            return _CajaID;
        }

        public string IP()
        {
            return _IP;
        }

        /// <summary>
        /// Returns null until SetLogEventos has been called.
        /// </summary>
        public LogEventos Log()
        {
            return _Log;
        }

        public string MID()
        {
            return _MID;
        }

        public int Puerto()
        {
            return _Puerto;
        }

        internal void SetLogEventos(LogEventos Log)
        {
            _Log = Log;
        }

        public int SHA()
        {
            return _SHA;
        }

        public string TID()
        {
            return _TID;
        }

        /// <summary>
        /// LAN uses this as the socket read timeout, in milliseconds.
        /// </summary>
        public int TimeOut()
        {
            return _TimeOut;
        }

        public int Version()
        {
            return _Version;
        }
    }
}
