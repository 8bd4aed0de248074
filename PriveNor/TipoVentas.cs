/*
 * Enumerations for credit type, transaction type and payment network. The Description attributes
 * hold readable text that can be read through reflection, for example to show to a user.
 */
using System.ComponentModel;

namespace PriveNor
{
    /// <summary>
    /// The members are numbered explicitly from 0 to 7, so the numeric values do not depend on the
    /// order of declaration.
    /// </summary>
    public enum TipoCredito
    {
        [Description("Corriente")]
        Corriente = 0,          
        [Description("Diferido Corriente")]
        DiferidoCorriente = 1,              
        [Description("Diferido Con Intereses")]
        DiferidoConIntereses = 2,           
        [Description("Diferido Sin Intereses")]
        DiferidoSinIntereses = 3,           
        [Description("Diferido Con Intereses Con Meses de Gracia")]
        DiferidoConInteresesConMesesDeGracia = 4,
        [Description("Diferido Sin Intereses Con Meses de Gracia")]
        DiferidoSinInteresesConMesesDeGracia = 5,
        [Description("Diferido Plus")]
        DiferidoPlus = 6,                  
        [Description("Diferido Plus Cuotas")]
        DiferidoPlusCuotas = 7,             
    }

    public enum TipoTrx
    {
        [Description("Corriente")]
        Corriente = 0,
        [Description("Diferido")]
        Diferido = 1,
        [Description("Anulación")]
        Anulacion = 2,        
    }

    /// <summary>
    /// Numbering starts at 1, so default(Red), which is 0, matches none of the named members.
    /// </summary>
    public enum Red
    {
        Datafast = 1,
        Medianet = 2,
        Austro = 3,
    }
}
