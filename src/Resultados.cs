 /*
  * Holds one set of test scores as public fields, so they can be passed around as a single object.
  * The constructor copies each argument into the field whose name matches it without the leading
  * underscore. It does no checks and derives no values.
  */
 using UnityEngine.UI;
 using UnityEngine;
 using TMPro;
 
  public class Resultados
 {
     public int omisionesTotal;
     public int comisionesTotal;
     public float TR_puls_total;
     public float errStandardTotal;
     public float variabilidad;
     public float detectabilidad;
     public float estiloResp;
     public int perseveracionesTotal;
     public float TR_puls_cambio_bloque;
     public float SE_puls_cambio_bloque;
     public float TR_puls_cambio_ISI;
     public float SE_puls_cambio_ISI;
     public float omisionesTotalPorcent;
     public float comisionesTotalPorcent;
     public float persevTotalPorcent;
 
     /// <summary>
     /// Parameters come in a different order from the field declarations: each percentage follows
     /// its count, so omisionesTotalPorcent is second and persevTotalPorcent eleventh. Callers
     /// passing arguments by position must follow this order, since swapped ints or floats still
     /// compile.
     /// </summary>
     public Resultados(int _omisionesTotal, float _omisionesTotalPorcent,
         int _comisionesTotal, float _comisionesTotalPorcent,
         float _TR_puls_total, float _errStandardTotal,
         float _variabilidad, float _detectabilidad, float _estiloResp,
         int _perseveracionesTotal, float _persevTotalPorcent,
         float _TR_puls_cambio_bloque, float _SE_puls_cambio_bloque,
         float _TR_puls_cambio_ISI, float _SE_puls_cambio_ISI)
    {
        omisionesTotal = _omisionesTotal;
        omisionesTotalPorcent = _omisionesTotalPorcent;
        comisionesTotal = _comisionesTotal;
        comisionesTotalPorcent = _comisionesTotalPorcent;
        TR_puls_total = _TR_puls_total;
        errStandardTotal = _errStandardTotal;
        variabilidad = _variabilidad;
        detectabilidad = _detectabilidad;
        estiloResp = _estiloResp;
        perseveracionesTotal = _perseveracionesTotal;
        persevTotalPorcent = _persevTotalPorcent;
        TR_puls_cambio_bloque = _TR_puls_cambio_bloque;
        SE_puls_cambio_bloque = _SE_puls_cambio_bloque;
        TR_puls_cambio_ISI = _TR_puls_cambio_ISI;
        SE_puls_cambio_ISI = _SE_puls_cambio_ISI;
    }
}
