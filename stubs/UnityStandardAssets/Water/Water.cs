// Stand-ins for the engine's Standard Assets water (PlanarReflection, WaterBase): nothing is
// rendered; each logs which tile which camera rendered.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class PlanarReflection : MonoBehaviour
    {
        public void WaterTileBeingRendered(Transform tile, Camera camera)
        {
            Debug.Log("PlanarReflection on " + name + ": tile " + tile.name + " rendered by " + camera.name);
        }
    }

    public class WaterBase : MonoBehaviour
    {
        public void WaterTileBeingRendered(Transform tile, Camera camera)
        {
            Debug.Log("WaterBase on " + name + ": tile " + tile.name + " rendered by " + camera.name);
        }
    }
}
