/*
 * Holds one exercise's result for a session, both as the semicolon-separated string stored in the
 * database and as parsed floats. The three-argument constructor and setResultados parse the same
 * way: every field but the last becomes a float, except for exercise 4, whose four entries before
 * the last are file paths.
 */
using System;
using UnityEngine;

public class Ejercicio
{

    public int idEjercicio;
    public int idSesion;
    public string stringResultados;
    public float[] resultados;
    public string pathM, path3, pathS, pathEspira;
           
    public Ejercicio(int _idEjercicio, int _idSesion)
    {
        idEjercicio = _idEjercicio;
        idSesion = _idSesion;
    }


    public Ejercicio(int _idEjercicio, int _idSesion, string _resultados)
    {
        idEjercicio = _idEjercicio;
        idSesion = _idSesion;
        stringResultados = _resultados;
        string[] aux = _resultados.Split(';');
        int dim = aux.Length;
        // For exercise 4, for example, 7 entries give paths from entries 5, 4, 3 and 2, dim 3, and
        // floats from entries 0 and 1.
        if (idEjercicio == 4)
        {
            pathEspira = aux[aux.Length - 2];
            pathS = aux[aux.Length - 3];
            path3 = aux[aux.Length - 4];
            pathM = aux[aux.Length - 5];
            dim = aux.Length - 4;
        }
        // For example, "1.5;2;3;" splits into four entries, so dim is 4 and resultados gets 1.5, 2
        // and 3; the last entry, which is empty after a trailing ';', is dropped.
        resultados = new float[dim - 1];
        for (int i = 0; i < dim - 1; i++)
        {
            // float.Parse uses the current culture, so the decimal separator must match it; a
            // non-numeric field throws.
            resultados[i] = float.Parse(aux[i]);
        }
    }

    /// <summary>
    /// Same parsing as the three-argument constructor, for an Ejercicio built with ids only.
    /// </summary>
    public void setResultados(string _resultados)
    {
        string[] aux = _resultados.Split(';');
		stringResultados = _resultados;
        int dim = aux.Length;
        if (idEjercicio == 4)
        {
            pathEspira = aux[aux.Length - 2];
            pathS = aux[aux.Length - 3];
            path3 = aux[aux.Length - 4];
            pathM = aux[aux.Length - 5];
            dim = aux.Length - 4;
        }
        resultados = new float[dim - 1];
        for (int i = 0; i < dim - 1; i++)
        {
            resultados[i] = float.Parse(aux[i]);
        }
    }
    
}
