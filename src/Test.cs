using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


 public class Test : MonoBehaviour
 {
     public RectTransform canvasTr; //es la referencia al canvas padre de los botones
     private float offsetX;
     private float offsetY;
     public GameObject VentanaPAusa;
 
     public GameObject botonSiguiente; //boton que te llevara a la siguiente prueba
     public GameObject boton1; // boton para el primer dedo del par de dedos
     public GameObject boton2; // boton para el segundo dedo del par de dedos

     public UnityEngine.UI.Button[] botonesDedos; //es el conjunto de botones que serviran para elegir los dedos en los que se realizara la prueba

     public Text tDistanciaMax; //es el campo de texto que te diran la distancia maxima recorrida entre los dedos
     public Text tDistanciaMin; // es el campo de texto que te dira la distancia minima entre los dedos

     public Text[] tTextos;

     private string sMax;
     private string sMin;

 
     public float distancia = 0; //variable que indica la distancia entre los dedos
     public float mag = 0;   //variable que indica la distancia entre los dedos de una manera diferente, estas son una medida para que la medida
                             //resulte mas exacta
 
     float dpi; //variable que contendra los puntos por pulgada de la pantalla
     float distanciaMaxima = 0; // variable que contendra la distancia maxima alcanzada por el dedo
     float distanciaMinima = 100; //variable que contendra la distancia minima alcanzada por el dedo
     int dedoActual = -1;

     int falsosPositivosPinza = 0;
     int tapCountAnterior = 0;

    
     bool firstTime = true;
 
     /// <summary>
     /// Canvas-to-screen ratios convert touch pixels into canvas units; they are taken once here,
     /// so a later resolution change leaves them stale.
     /// </summary>
     void Start()
    {
        //dentro del start se recoge el tamaño del canvas y el de la pantalla y se calcula cual es el "offset" para el que los botones 
        //se puedan mover por el canvas de manera correcta
        //tambien se inician los campos de texto

        offsetX = canvasTr.rect.width / Screen.width;
        offsetY = canvasTr.rect.height / Screen.height;

        CambiarTextos();
       
    }
 
    public void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape)) VentanaPAusa.SetActive(!VentanaPAusa.activeSelf);

        int tapCount = Input.touchCount; //este es el numero de toques que hay en la pantalla en un momento determinado
        ArrayList inputs = new ArrayList(); // es la "lista" de toques que hay en la pantalla en un momento determinado
        for (int i = 0; i < tapCount; i++)
        {
            inputs.Add(Input.GetTouch(i)); //aqui se recogen los toques que hay en pantalla y se añaden a la lista
        }

        // despues de añadir los toques lo primero que se comprueba si hay un numero justo de toques que nos interesa en ese caso son 2.
        // tambien entrara si anteriormente hubo mas o menos toques de dos

        if (tapCountAnterior == 2 && tapCount != 2 && dedoActual >= 0)
        {
            falsosPositivosPinza++;
            GameObject.Find("Datos").GetComponent<DatosQueGuardar>().falsosPositivosPinza[dedoActual] = falsosPositivosPinza;
        }

        // Needs exactly two touches; with three or more the markers hide and no distance is taken.
        if ( tapCount == 2 && dedoActual >= 0) //si hay 2 toques en la pantalla se procede a realizar el test, siempre y cuando se haya seleccionado un dedo anteriormente
        {

            if (firstTime) //el "firstTime" es una variable booleana que solo entrara cuando tengamos nuestros 2 toques, sirve para setear bien los campos de texto.
            {
                tDistanciaMax.text = sMax+"\n -";
                distanciaMaxima = 0;
                tDistanciaMin.text = sMin + "\n -";
                distanciaMinima = 100;
                falsosPositivosPinza = 0;

                firstTime = false;
            }

            Touch t1 = (Touch)inputs[0]; //Este es el primer toque que se ha recogido de la pantalla
            float x1 = t1.position.x * offsetX; //las coordenadas X e Y de la pantalla y se multiplican por nuestro offset para pasarlo a 
            float y1 = t1.position.y * offsetY; //coordenadas de nuestro canvas
            boton1.SetActive(true);
            // Canvas origin is centred while touch origin is bottom-left, so half the canvas size
            // is subtracted.
            boton1.transform.localPosition = new Vector3(x1 - canvasTr.rect.width / 2, y1 - canvasTr.rect.height / 2, 0); //Aqui se asigna dicho valor a la posicion del boton

            t1 = (Touch)inputs[1]; //despues pasa lo mismo que antes con el primer boton
            float x2 = t1.position.x * offsetX;
            float y2 = t1.position.y * offsetY;
            boton2.SetActive(true);
            boton2.transform.localPosition = new Vector3(x2 - canvasTr.rect.width / 2, y2 - canvasTr.rect.height / 2, 0);

            // Measured between world positions of the markers, so the result depends on canvas
            // scale as well as the stored value.
            distancia = Vector3.Distance(boton1.transform.position, boton2.transform.position); //calculo de la distancia utilizando el modulo del valor de la resta de las posiciones de los botones
            mag = Vector3.Magnitude(boton2.transform.position - boton1.transform.position); //calculo de la distancia de una manera diferente basandose en la magnitud (no acaba de funcionar correctamente)
            Debug.Log("La magnitud es: " + mag);
            
                                    

            // 0.3937 is inches per centimetre, so this turns the stored per-inch value into
            // per-centimetre; e.g. 81.6 gives about 32.1 per cm.
            float dpCm = GetDPI() * 0.3937f; // retornamos el valor del ppp para la resolucion actual del dispositivo * la distancia en milimetros en centimetros

            float distanciaDedos = distancia / dpCm; //utilizamos el valor del ppp para la resolucion actual del dispositivo para obtener los valores en milimtro de la distancia entre dedos

            if (distanciaDedos > distanciaMaxima) //comprobarmos que la distancia calculada es mayo que la maxima guardada
            {
                distanciaMaxima = distanciaDedos;
                tDistanciaMax.text = sMax + "\n" + distanciaMaxima.ToString("F1") + " cm";
                // Datos keeps a one-decimal truncated copy while the label shows a rounded one, so
                // the two can differ by 0.1.
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().maximos[dedoActual] = DatosQueGuardar.Truncate1(distanciaMaxima);
            }

            if (distanciaDedos < distanciaMinima) //comprobarmos que la distancia calculada es menor que la minima guardada
            {
                distanciaMinima = distanciaDedos;
                tDistanciaMin.text = sMin + "\n" + distanciaMinima.ToString("F1") + " cm";
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().minimos[dedoActual] = DatosQueGuardar.Truncate1(distanciaMinima);
            }

        }
        else
        {
            boton1.SetActive(false);
            boton2.SetActive(false);
        }

        tapCountAnterior = tapCount;
    }

    public void CountRep()
    {
        for (int i = 0; i < 4; i ++)
        {
            float max = GameObject.Find("Datos").GetComponent<DatosQueGuardar>().maximos[i];
            float min= GameObject.Find("Datos").GetComponent<DatosQueGuardar>().minimos[i];
            // A pair counts as repeated only when both max and min were recorded; a real zero
            // reading is treated as not measured.
            if(max != 0 && min != 0)
            {
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().repetitions[i]++;
            }
        }
        
    }

    private float GetDPI()
    {
        return PlayerPrefs.GetFloat("dpi");
    }


    /// <summary>
    /// b indexes both botonesDedos and the Datos arrays, so it must be below the length of each.
    /// </summary>
    public void dedosIdentificar(int b) //le mandaremos un entero del cual comprobaremos unas condiciones
    {
        
        
        dedoActual = b; // el entero b es el indice que identifica el par de dedos del que realizaremos la prueba llegados a este punto
        firstTime = true;

        for (int i = 0; i < botonesDedos.Length; i++)
        {
            if (i == b) //en este caso identificamos si es el indice del boton que es el mismo que corresponde a el mismo indice del par de dedo 
            {
                botonesDedos[i].interactable = false; // si es correcto desactivaremos la posibilidad de coger este par de dedos ya que anteriormente ya habran sido utilizados
            }
            else
            {
                botonesDedos[i].interactable = true; // reactivamos el resto de botones para que estos puedan ser elegidos
            }
            
        }
        boton1.SetActive(false);
        boton2.SetActive(false);
        //Reiniciar diferentes valores

        if (GameObject.Find("Datos").GetComponent<DatosQueGuardar>().maximos[dedoActual] == 0)
        {
            tDistanciaMax.text = sMax + "\n -";
            distanciaMaxima = 0;
            tDistanciaMin.text = sMin + "\n -";
            distanciaMinima = 100;
            falsosPositivosPinza = 0;

            firstTime = false;
            return;
        }
        tDistanciaMax.text = sMax + "\n" + GameObject.Find("Datos").GetComponent<DatosQueGuardar>().maximos[dedoActual].ToString("F2") + " cm";
        distanciaMaxima = GameObject.Find("Datos").GetComponent<DatosQueGuardar>().maximos[dedoActual];
        tDistanciaMin.text = sMin + "\n" + GameObject.Find("Datos").GetComponent<DatosQueGuardar>().minimos[dedoActual].ToString("F2") + " cm";
        distanciaMinima = GameObject.Find("Datos").GetComponent<DatosQueGuardar>().minimos[dedoActual];
        falsosPositivosPinza = GameObject.Find("Datos").GetComponent<DatosQueGuardar>().falsosPositivosPinza[dedoActual];
        // Saved values are restored, but firstTime stays true so the first new two-finger contact
        // clears them again.
        firstTime = true;
    }

    private void CambiarTextos()
    {
        // The localized string is split on ';'; entry 0 is skipped and the last four hold the max
        // label, min label, next-button text and result text, so it needs at least tTextos.Length
        // + 1 entries.
        string[] textos = EstadoJuego.estadoJuego.sPinza.Split(';');

        for (int i = 0; i < tTextos.Length; i++)
        {
            tTextos[i].text = textos[i + 1];
        }
        result.text = textos[textos.Length - 1];
        sMax = textos[textos.Length - 4];
        sMin = textos[textos.Length - 3];
        botonSiguiente.GetComponentInChildren<Text>().text = textos[textos.Length - 2];
    }

    [SerializeField] private Text result;

 }
