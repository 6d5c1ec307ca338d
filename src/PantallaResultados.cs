/*
 * Declares the state of a results screen for a test scored in a direct pass and an inverse pass.
 * It holds integer and float totals for each pass, Text fields for the values and for the table
 * labels of each pass, an info image, share controls and percentile and rating labels.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PantallaResultados : MonoBehaviour
{
	private int persevTotal;
	private float TR_total;
	private int omisionesTotal;
	private int erroresTotal;
	private int secMaxAbs;
	private int aciertosTotal;
	private int contestaciones;

	/// <summary>
	/// Same measures as the block above, kept for the inverse movement.
	/// </summary>
	private int persevTotalInv;
	private float TR_totalInv;
	private int omisionesTotalInv;
	private int erroresTotalInv;
	private int secMaxAbsInv;
	private int aciertosTotalInv;
	private int contestacionesInv;
    
	/// <summary>
	/// CultureInfo for eu-ES, the Basque (Spain) culture, created once per instance when the field
	/// is initialized; with the general "G" specifier it forms a provider and format pair for
	/// turning numbers into text.
	/// </summary>
	private IFormatProvider culture = System.Globalization.CultureInfo.CreateSpecificCulture("eu-ES");
	private string specifier = "G";

	//TEXTOS DE RESULTADOS
	public Text longSecMax;
    public Text secAcertadas;
    public Text TR;
    public Text secErroneas;
    public Text omisiones;
    public Text perseveraciones;

    //TEXTOS DEL MOVIMIENTO INVERSO
    public Text longSecMaxInv;
    public Text secAcertadasInv;
    public Text TRInv;
    public Text secErroneasInv;
    public Text omisionesInv;
    public Text perseveracionesInv;

    //TEXTOS DE LA TABLA DE LA DERECHA
    public Text resultadosT;
    public Text medidasT;
    public Text valorT;
    public Text secMaxT;
    public Text acertadasT;
	public Text TR_T;
    public Text erroneasT;
    public Text omisionesT;
    public Text persevT;
    public Text infoT;

    public Text DirectoT;
    public Text InversoT;

    //TEXTOS DE LA TABLA INVERSA 
    public Text secMaxT_Inv;
    public Text acertadasT_Inv;
	public Text TR_T_Inv;
	public Text erroneasT_Inv;
    public Text omisionesT_Inv;
    public Text persevT_Inv;

    //IMAGEN DE LAS TABLAS DEL BOTON INFO
    public RawImage imagenInfo;

	public Texture tablaEN;

	//VENTANA EMERGENTE
	public Text ventanaEmerg;
	/// <summary>
	/// Static, so one path is shared by every instance and outlives scene loads.
	/// </summary>
	public static string sharePath;
	public GameObject share;
	
	public Text percentil;
	public Text valoracion;

	public Text percDir;
	public Text valDir;

	public Text percInv;
	public Text valInv;
	
	
	void Start()
    {
    }
    
	void Update ()
    {	
	}

	private void GuardarCSV()
	{
	}

}
