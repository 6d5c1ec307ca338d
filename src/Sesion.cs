/*
 * Pairs a session id with its date text.
 */
using UnityEngine;

public class Sesion
{
    public int idSesion;
    public string fecha;
    public Sesion(int _idSesion,string _fecha)
    {
        idSesion = _idSesion;
        fecha = _fecha;
        
    }
}
