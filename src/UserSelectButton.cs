using UnityEngine;
using UnityEngine.UI;

public class UserSelectButton : MonoBehaviour {

    public Usuario user;
    // Use this for initialization
    void Start () {
        NotificationCenter.DefaultCenter().AddObserver(this, "BotonApretado");
        NotificationCenter.DefaultCenter().AddObserver(this, "Relist");
    }

    public void ButtonPressed()
    {
        //Cambiamos el color del botón seleccionado y del no seleccionado respectivamente
        this.GetComponent<Image>().color = new Color(237.0f / 255.0f, 25.0f / 255.0f, 109.0f / 255.0f, 1.0f);
        this.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1);
        NotificationCenter.DefaultCenter().PostNotification(this, "BotonApretado", user);
    }
    
    /// <summary>
    /// Recibimos la notificación de que hay un boton seleccionado y cambiamos el color del resto
    /// </summary>
    /// <param name="algo">Notificación</param>
    void BotonApretado(Notification algo)
    {
        // Every button, including the sender, receives this; only the others change colour.
        if (!((Usuario)algo.data).Equals(user))
        {
            this.GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 85.0f / 255.0f);
            this.GetComponentInChildren<Text>().color = new Color(237.0f / 255.0f, 25.0f / 255.0f, 109.0f / 255.0f, 1.0f);
        }
    }

    private void Relist()
    {
        Destroy(this.gameObject);
    }

}
