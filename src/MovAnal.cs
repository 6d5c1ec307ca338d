/*
 * Flashes an Image: SetImage1 shows the cambio sprite, and 0.1 seconds later SetImage2 restores
 * constante. Invoke calls SetImage2 by its method name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MovAnal : MonoBehaviour {

	private Image myImageComponent;
	public Sprite constante;
    public Sprite cambio;

    void Start () {
		myImageComponent = GetComponent<Image> ();
	}
		
	public void SetImage1() {
        myImageComponent.sprite = cambio;
        Invoke("SetImage2",0.1f);
    }

    public void SetImage2() {
        myImageComponent.sprite = constante;
    }
}
