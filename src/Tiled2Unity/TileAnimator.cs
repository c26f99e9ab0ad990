/*
 * Shows a tile's mesh only during one window of a looping cycle. The timer wraps by
 * TotalAnimationTime, and the renderer is enabled while the timer lies in [StartTime, StartTime +
 * Duration).
 */
using UnityEngine;

namespace Tiled2Unity
{
    // A MonoBehaviour that controls a Tile Object based on a vector of visible times
    public class TileAnimator : MonoBehaviour
    {
        public float StartTime = -1.0f;
        public float Duration = -1.0f;
        public float TotalAnimationTime = -1.0f;

        private float timer;
        private MeshRenderer meshRenderer;

        private void Awake()
        {
            this.meshRenderer = gameObject.GetComponent<MeshRenderer>();
        }

        private void Start()
        {
            this.timer = 0.0f;
        }

        private void Update()
        {
            this.timer += Time.deltaTime;
            // Example: with a total of 1, a start of 0.25 and a duration of 0.25, a timer of 1.3
            // wraps to 0.3 and the tile shows. A total of zero or less stops the wrapping.
            while (this.TotalAnimationTime > 0.0f && this.timer > this.TotalAnimationTime)
            {
                this.timer -= this.TotalAnimationTime;
            }
            
            this.meshRenderer.enabled = (this.timer >= this.StartTime && this.timer < (this.StartTime + this.Duration));
        }
    }
}
