/*
 * When a collider whose name starts with "Ship" enters this trigger, adds Leben to Data.Hp, capped
 * at 100, adds SchussExtra to Data.ExtraSchuss, then takes this pickup out of Data.GoList and
 * destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PickUp : MonoBehaviour
{
    public int Leben;
    public int SchussExtra;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name.StartsWith("Ship"))
        {
            Data.Hp += Leben;
            if (Data.Hp > 100)
                Data.Hp = 100;
            Data.ExtraSchuss += SchussExtra;
            Data.GoList.Remove(gameObject);
            Destroy(gameObject);
        }
    }
}
