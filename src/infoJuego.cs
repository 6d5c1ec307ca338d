/*
 * Posts infoJuego with the parent's tag, which SseleccionarJuegos parses as the game index.
 */
using UnityEngine;

public class infoJuego : MonoBehaviour {

    public void bInfoJuego()
    {
        string tag = this.gameObject.transform.parent.tag;
        NotificationCenter.DefaultCenter().PostNotification(this, "infoJuego", tag);
    }
}
