/*
 * Holds a finger index, a touch index and a tap count; nombre returns the textoDedos entry for
 * queDedo, so queDedo must be 0 to 3.
 */
using UnityEngine;

public class Dedo
{
    public int queDedo;
    public int queToque;
    public int numToques;

    string[] textoDedos = new string[] { "", "", "", "" };//Anular/Mayor/Índice/Meñique

    public Dedo(int _queDedo, int _queToque)
    {
        this.queDedo = _queDedo;
        this.queToque = _queToque;
    }

    public string nombre()
    {
        return textoDedos[queDedo];
    }
}
