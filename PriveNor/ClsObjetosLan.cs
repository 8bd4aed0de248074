namespace PriveNor
{
    class clsObjetosEnvio
    {
        public clsObjetosEnvio() { }
    }

    class ClsObjetosRespuesta
    {
        public ClsObjetosRespuesta() { }
    }
}
