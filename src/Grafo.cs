/*
 * Reads the matrizX and matrizY grids and their sizes from the Grafomotricidad component on Main
 * Camera. It finds the bounding box of every cell where both grids are zero, in this object's
 * RectTransform coordinates. It then shows the imagen entry for the current escena and sizes and
 * centres it on that box.
 */
using UnityEngine;

public class Grafo : MonoBehaviour
{
    public GameObject imagenModelo;
    float[,] matrizX;
    float[,] matrizY;
    Canvas canv;
    public float[] maxPoints;
    public GameObject[] imagen;

    void Start()
    {
        // Order is minimum X, maximum X, minimum Y, maximum Y.
        maxPoints = new float[] { float.MaxValue, float.MinValue, float.MaxValue, float.MinValue };
        matrizX = GameObject.Find("Main Camera").GetComponent<Grafomotricidad>().matrizX;
        matrizY = GameObject.Find("Main Camera").GetComponent<Grafomotricidad>().matrizY;
        int tamX = GameObject.Find("Main Camera").GetComponent<Grafomotricidad>().tamX;
        int tamY = GameObject.Find("Main Camera").GetComponent<Grafomotricidad>().tamY;

   
        // Bounds start beyond every cell, so the first zero cell sets them and the box holds only
        // the cells.
        for (int i = 0; i < tamX; i++)
        {
            for (int j = 0; j < tamY; j++)
            {
                if (matrizX[i, j] == 0 && matrizY[i, j] == 0)
                {
                    Vector2 rect = gameObject.GetComponent<RectTransform>().sizeDelta;
                    // Maps the cell index to a centre-origin position: with a width of 400 and
                    // tamX 100, i = 25 gives 25 × 400 / 100 = 100, and 100 − 200 = −100.
                    float correccionX = i * rect.x / tamX;
                    float correccionY = j * rect.y / tamY;
                    float valorX = correccionX - (rect.x / 2);
                    float valorY = correccionY - (rect.y / 2);
                    if (valorX < maxPoints[0])
                    {
                        maxPoints[0] = valorX;
                    }
                    if (valorX > maxPoints[1])
                    {
                        maxPoints[1] = valorX;
                    }
                    if (valorY < maxPoints[2])
                    {
                        maxPoints[2] = valorY;
                    }
                    if (valorY > maxPoints[3])
                    {
                        maxPoints[3] = valorY;
                    }
                }
            }
        }

        int juego = EstadoJuego.estadoJuego.escena;
        // With no zero cell the bounds keep their start values, so width and height overflow to
        // negative infinity.
        float ancho = maxPoints[1] - maxPoints[0];
        float profundidad = maxPoints[3] - maxPoints[2];
        imagen[juego].SetActive(true);
        imagen[juego].GetComponent<RectTransform>().sizeDelta = new Vector2(ancho, profundidad);
        float mitadAncho = ancho / 2;
        float mitadProfundidad = profundidad / 2;
        // The centre is the maximum minus half the size: X from −100 to 60 gives width 160 and
        // centre 60 − 80 = −20.
        imagen[juego].GetComponent<RectTransform>().localPosition = new Vector3(maxPoints[1] - mitadAncho, maxPoints[3] - mitadProfundidad,0);
    }
}
