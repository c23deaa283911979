/*
 * Passes each per-camera render of this tile to the PlanarReflection and WaterBase found on its
 * parent, or on the tile itself when it has no parent. Start fills in any reference that was left
 * unassigned in the inspector. OnWillRenderObject then hands the tile's transform and the
 * rendering camera to whichever of the two components was found, so either one may be absent.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterTile : MonoBehaviour
    {
        public PlanarReflection reflection;
        public WaterBase waterBase;
        // Use this for initialization
        public void Start()
        {
            AcquireComponents();
        }

        void AcquireComponents()
        {
            // A reference assigned in the inspector is kept, and a lookup happens only when the
            // field is empty. Only the direct parent is searched, not further ancestors.
            if (!reflection)
            {
                if (transform.parent)
                {
                    reflection = transform.parent.GetComponent<PlanarReflection>();
                }
                else
                {
                    reflection = transform.GetComponent<PlanarReflection>();
                }
            }

            if (!waterBase)
            {
                if (transform.parent)
                {
                    waterBase = transform.parent.GetComponent<WaterBase>();
                }
                else
                {
                    waterBase = transform.GetComponent<WaterBase>();
                }
            }
        }

        // This, and any other function called by editor scripts (like OnDrawGizmos), require the ExecuteInEditMode attribute.
        public void OnWillRenderObject()
        {
            // Camera.current is the camera rendering this object right now, so each camera that
            // draws the tile makes its own call.
            if (reflection)
            {
                reflection.WaterTileBeingRendered(transform, Camera.current);
            }
            if (waterBase)
            {
                waterBase.WaterTileBeingRendered(transform, Camera.current);
            }
        }
    }
}
