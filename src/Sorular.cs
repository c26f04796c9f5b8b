/*
 * Wraps a list of Soru created empty, so it is non-null after construction.
 */
using System.Collections.Generic;

public class Sorular
{
    public List<Soru> Sorularim { get; set; }

    public Sorular()
    {
        Sorularim = new List<Soru>();
    }
}
