/*
 * Lays a 16 by 12 grid of text labels over the screen. Each label shows the on-screen length of
 * the displacement stored at its cell in the main camera's Grafomotricidad matrices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Grid : MonoBehaviour {

	private Grafomotricidad grafo;
	public GameObject textGrid;
	public float[,] matrizX;
	public float[,] matrizY;

	void Start(){
		grafo = Camera.main.GetComponent<Grafomotricidad>();
		matrizX = grafo.matrizX;
		matrizY = grafo.matrizY;

		StartCoroutine(GridATope());

	}

	IEnumerator GridATope(){
		// Maps a 160 by 120 cell space to the screen: at 1600x1200 one cell is 10 pixels, so cell
		// i=20 sits at x=200.
		float restaWidth = Screen.width / 160f;
		float restaHeight = Screen.height / 120f;

		for (int i = 0; i < 160; i+=10)
		{		
			for (int j = 0; j < 120; j+=10)
			{
				GameObject TextClon = Instantiate(textGrid, new Vector3(restaWidth*i, restaHeight*j, 0), Quaternion.identity);
				TextClon.transform.parent = transform;

				float multiX = matrizX[i,j]*restaWidth;
				float multiY = matrizY[i,j]*restaHeight;

				TextClon.GetComponent<Text>().text = Mathf.Sqrt(multiY * multiY + multiX * multiX).ToString("f2");
			}
		}	
		// Every label is built before the single yield, so the whole grid appears in one frame.
		yield return 0;
	}

	void Update(){

	}
}
