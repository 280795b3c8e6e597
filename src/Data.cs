/*
 * Static state shared by every scene: score, level, kill counts per enemy type, the ship's hull
 * points (which PickUp caps at 100), the extra-shot count, and the list of spawned objects that
 * other scripts add to and cull. ReSetData puts back the start values and swaps in a new empty
 * GoList rather than clearing the old one.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Data 
{

    public static int Points { get; set; } = 0;
    public static int Level { get; set; } = 1;
    public static int Schiff1 { get; set; } = 0;
    public static int Schiff2 { get; set; } = 0;
    public static int Schiff3 { get; set; } = 0;
    public static int Hp = 100;
    public static int ExtraSchuss = 0;
    public static List<GameObject> GoList = new List<GameObject>();

    public static void ReSetData()
    {
        Level = 1;
        Points = 0;
        Schiff1 = 0;
        Schiff2 = 0;
        Schiff3 = 0;
        Hp = 100;
        GoList = new List<GameObject>();
        ExtraSchuss = 0;
    }
}
