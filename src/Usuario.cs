/*
 * Holds a user's profile and session state and maps them onto AccessBBDD calls. The birth date is
 * kept both as day, month and year strings and as one "d/m/y" string, built from the parts or
 * split into them depending on the constructor. CrearUserBBDD replaces idUser with the new
 * database id. CrearSesion needs that id and a list set beforehand through setListaIDJuegos; both
 * calls stamp the current time in dd/MM/yyyy HH:mm format.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Usuario
{
    private int idUser;
    public string nombre;
    public int sexo;
    public string patologia;
    public string observaciones;
    private string brazo;
    private string dia, mes, ano;
    private string fechaSesion;
    private List<Ejercicio> listaJuegos;
    private List<int> listaIDJuegos;

    public string fechaNacimiento;
    private int idSesion = -1;

    public Usuario(int _idUser, string _nombre, int _sexo, string _patologia, string _observaciones, string _dia, string _mes, string _ano)
    {
        idUser = _idUser;
        nombre = _nombre;
        sexo = _sexo;
        dia = _dia;
        mes = _mes;
        ano = _ano;
        patologia = _patologia;
        observaciones = _observaciones;
        fechaNacimiento = dia + "/" + mes + "/" + ano;
    }

    public Usuario(int _idUser,string _nombre, int _sexo, string _patologia, string _observaciones, string _fechaNacimiento)
    {
        idUser = _idUser;
        nombre = _nombre;
        sexo = _sexo;
        fechaNacimiento = _fechaNacimiento;
        patologia = _patologia;
        observaciones = _observaciones;
        // Needs at least three '/'-separated parts; anything after the third part is ignored.
        string[] s = fechaNacimiento.Split('/');
        dia = s[0];
        mes = s[1];
        ano = s[2];
    }

    /// <summary>
    /// Language 0 gives English and 1 gives Spanish; sexo 1 maps to the male label and any other
    /// value to the female one, while other languages return "none".
    /// </summary>
    public string sexString(int language)
    {
        switch (language)
        {
            case 0:
                if (sexo == 1)
                    return "Men";
                else
                    return "Women";
            case 1:
                if (sexo == 1)
                    return "Hombre";
                else
                    return "Mujer";
            default:
                return "none";
        }
    }

    public int CrearUserBBDD(AccessBBDD acceso)
    {
        idUser = acceso.createUser(nombre, fechaNacimiento, sexo, patologia, observaciones, DateTime.Now.ToString("dd/MM/yyyy HH:mm"), 1, 0);
        return idUser;
    }

    public bool UpdateUserBBDD(AccessBBDD acceso)
    {
        // idUser selects the row to update.
        return acceso.UpdateUser(nombre, fechaNacimiento, sexo, patologia, observaciones, DateTime.Now.ToString("dd/MM/yyyy HH:mm"), 1, 1, idUser);
    }

    public int CrearSesion(AccessBBDD acceso)
    {
        idSesion = -1;
        string listaIDJuegosString = "";
        // Example: ids 3 and 7 become "3;7;", with a trailing separator; an empty list gives an
        // empty string.
        for(int i=0;i<listaIDJuegos.Count;++i)
        {
            listaIDJuegosString += listaIDJuegos[i] + ";";
        }
        fechaSesion = DateTime.Now.ToString("dd/MM/yyyy HH:mm");
        // Without a database id no session is created and -1 is returned.
        if(idUser!=-1)
            idSesion = acceso.createSesion(idUser.ToString(), listaIDJuegosString, brazo,0, fechaSesion, 0);
        return idSesion;
    }

    public bool Equals(Usuario a)
    {
        // Compares names only, so two users with the same name but different ids count as equal.
        if (a.nombre.Equals(nombre))
            return true;
        return false;
    }

    public void setSesion(int _Sesion)
    {
        idSesion = _Sesion;
    }

    public void setFechaSesion(string _fecha)
    {
        fechaSesion = _fecha;
    }
    public string getFechaSesion()
    {
        return fechaSesion;
    }

    public void setBrazo(string _brazo)
    {
        brazo = _brazo;
    }

    // GETTERS Y SETTERS
    public int getSesion()
    {
        return idSesion;
    }


    public int getId()
    {
        return idUser;
    }

    public void setListaIDJuegos(List<int> _listaIDJuegos)
    {
        listaIDJuegos = _listaIDJuegos;
    }

    public void setListaJuegos(List<Ejercicio> _listaJuegos)
    {
        listaJuegos = _listaJuegos;
    }

    public List<Ejercicio> getListaJuegos()
    {
        return listaJuegos;
    }
}
