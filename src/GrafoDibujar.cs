/*
 * On each primary press, unless Grafomotricidad is loading or paused, a coroutine creates a new
 * child LineRenderer. While the button stays held it adds the pointer's world position each frame
 * and redraws the line, so every press makes a separate stroke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrafoDibujar : MonoBehaviour {
    public Material mat2;
    LineRenderer line;
    float tiempoPrevio = 3.12f;
    public List<Vector3> valores = new List<Vector3>();
    

    void Update()
    {
      
        if (Input.GetMouseButtonDown(0) && !GetComponent<Grafomotricidad>().boolLoading && !GetComponent<Grafomotricidad>().PausaActiva)
        {
            
            StartCoroutine(dibujar());
        }

    }


    public void fin()
    {
        
        StopCoroutine(dibujar());
    }

    IEnumerator dibujar()
    {
        LineRenderer linea = new GameObject().AddComponent<LineRenderer>();
        linea.transform.SetParent(this.transform);
        line = linea.GetComponent<LineRenderer>();
        line.SetWidth(0.1f, 0.1f);
        linea.material = mat2;
        List<Vector3> posiciones = new List<Vector3>();
        
        while (Input.GetMouseButton(0))
        {
            // mousePosition has a z of zero, so the converted point lies on the camera's plane;
            // the added 5 units along +z move it off that plane.
            posiciones.Add(Camera.main.ScreenToWorldPoint(Input.mousePosition) + Vector3.forward * 5f);

            linea.SetVertexCount(posiciones.Count);
            linea.SetPositions(posiciones.ToArray());
            yield return new WaitForSeconds(0f);
        }
    }
} 
