// Stand-in for the Unity engine, written for this project from the calls in src/; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Not clamped here; Unity's Slider keeps value within minValue and maxValue, 0 to 1 by
        /// default.
        /// </summary>
        public float value { get; set; }
    }

    public class Image : MonoBehaviour
    {
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object
    {
    }

    public class Tilemap : Component
    {
        private readonly Dictionary<(int, int, int), TileBase> tiles = new Dictionary<(int, int, int), TileBase>();

        public int tileCount => tiles.Count;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
                tiles.Remove((position.x, position.y, position.z));
            else
                tiles[(position.x, position.y, position.z)] = tile;
        }

        public TileBase GetTile(Vector3Int position)
        {
            return tiles.GetValueOrDefault((position.x, position.y, position.z));
        }
    }
}
