using System;
using System.Reflection;
using System.ComponentModel;


namespace PriveNor
{
    public static class General
    {
        public static String ObtenerRed(int index)
        {
            switch ((Red)index)
            {
                case Red.Datafast:
                    return "1";
                case Red.Medianet:
                    return "2";
                case Red.Austro:
                    return "3";
                default:
                    return "1";
            }
        }

        public static String ObtenerTipoCredito(int index)
        {
            switch ((TipoCredito)index)
            {
                case TipoCredito.Corriente:
                    return "00";
                case TipoCredito.DiferidoCorriente:
                    return "01";
                case TipoCredito.DiferidoConIntereses:
                    return "02";
                case TipoCredito.DiferidoSinIntereses:
                    return "03";
                case TipoCredito.DiferidoConInteresesConMesesDeGracia:
                    return "07";
                case TipoCredito.DiferidoSinInteresesConMesesDeGracia:
                    return "09";
                case TipoCredito.DiferidoPlus:
                    return "21";
                case TipoCredito.DiferidoPlusCuotas:
                    return "22";
                default:
                    return "00";
            }
        }

        public static String ObtenerTipoTrx(int index)
        {
            switch ((TipoTrx)index)
            {
                case TipoTrx.Corriente:
                    return "1";
                case TipoTrx.Diferido:
                    return "2";
                case TipoTrx.Anulacion:
                    return "3";
                default:
                    return "1";
            }
        }

        public static string GetDescription<T>(this T enumValue)
             where T : struct, IConvertible
        {
            if (!typeof(T).IsEnum)
                return null;

            var description = enumValue.ToString();
            var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());

            if (fieldInfo != null)
            {
                var attrs = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), true);
                if (attrs != null && attrs.Length > 0)
                    description = ((DescriptionAttribute)attrs[0]).Description;
            }

            return description;
        }

    }
}
