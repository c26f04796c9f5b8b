/*
 * Plain data holder with three string properties: testno, testadi, baslik.
 */
using UnityEngine;

public class gelentest
{
    public string testno { get; set; }
    public string testadi {get; set; }

    public string baslik { get; set; }
}
