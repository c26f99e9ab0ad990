/*
 * On Awake, sets the mesh material's _Color to white with alpha equal to InitialOpacity. The
 * change is skipped when the opacity is exactly 1 or the shader has no _Color property.
 */
using UnityEngine;


namespace Tiled2Unity
{
    // Use this component to set the initial shader properties of the mesh
    public class TiledInitialShaderProperties : MonoBehaviour
    {
        // Just one property we support for now: Opacity (draw to color alpha)
        [Range(0.0f, 1.0f)]
        public float InitialOpacity = 1.0f;

        private void Awake()
        {
            // Reading material gives this renderer its own material copy.
            MeshRenderer mr = this.gameObject.GetComponent<MeshRenderer>();
            if (this.InitialOpacity != 1.0f && mr.material.HasProperty("_Color"))
            {
                Color c = new Color(1.0f, 1.0f, 1.0f, this.InitialOpacity);
                mr.material.SetColor("_Color", c);
            }
        }

    }
}
