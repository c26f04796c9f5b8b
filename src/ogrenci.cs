/*
 * Mutable data holder with an int id and two string properties, which stay null until assigned.
 */
using UnityEngine;

public class ogrenci
{
    public ogrenci()
    {
    }
    public int id { get; set; }
    public string ogrenci_no { get; set; }
    public string ad_soyad { get; set; }
}
