/*
 * Animates an Image by showing each sprite for duration seconds and wrapping back to the first
 * after the last; the loop runs until the object stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gif : MonoBehaviour
{

    public Sprite[] textures;
    public float duration = 0.5f;

    private void Start()
    {
        StartCoroutine(DoTextureLoop());
    }

    public IEnumerator DoTextureLoop()
    {
        int i = 0;

        while (true)
        {
            if (textures.Length != 0)
            {
                GetComponent<Image>().sprite = textures[i];

                i = (i + 1) % textures.Length;
                yield return new WaitForSeconds(duration);
            }
            else
            {
                // With no sprites it spins the object around z instead, at duration degrees per
                // second, which is 0.5 by default.
                transform.Rotate(0f, 0f, 1f * duration * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
