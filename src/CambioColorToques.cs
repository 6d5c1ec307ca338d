/*
 * Switches a button's sprite from constante to cambio when it is pressed after a start-up delay,
 * then disables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CambioColorToques : MonoBehaviour
{
    Image myImageComponent;
    public Sprite constante;
    public Sprite cambio;
    float tiempoPrevio = 3.12f;
    // Start is called before the first frame update
    void Start()
    {
        myImageComponent = GetComponent<Image>();       
    }

    // Update is called once per frame
    void Update()
    {
        tiempoPrevio -= Time.deltaTime;
    }

    public void SetImage1()
    {
        // Presses during the first 3.12 seconds of Update time are ignored.
        if (tiempoPrevio < 0)
        {
            myImageComponent.sprite = cambio;
            // SetImage2 puts constante back once this Invoke delay, in seconds, has passed.
            Invoke("SetImage2", 300000);
            GetComponent<Button>().interactable = false;
        }
    }

    public void SetImage2()
    {
        myImageComponent.sprite = constante;
    }
}
