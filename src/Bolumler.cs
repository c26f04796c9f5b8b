/*
 * Holds a test's sections in a list created empty at construction.
 */
using System.Collections.Generic;

public class Bolumler
{
    public List<Bolum> Bolumlerim { get; set; }

    public Bolumler()
    {
        Bolumlerim = new List<Bolum>();
    }
}
