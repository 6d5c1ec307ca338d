/*
 * Posts a cbJuego notification with this object's tag, whatever the toggle value.
 */
using UnityEngine;
using UnityEngine.UI;

public class JuegoSeleccionado : MonoBehaviour {

    public void cbJuegos(bool activo)
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "cbJuego", this.tag);
    }
}
