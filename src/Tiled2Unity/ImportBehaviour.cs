/*
 * Logs an error on every frame while the component is present, naming the source XML path and the
 * game object, so a leftover import helper stays visible until it is removed from the scene.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class ImportBehaviour : MonoBehaviour
    {
        // All this script does is remind the user that they have left a 'bad' component in the scene after an import.
        
        public string Tiled2UnityXmlPath = string.Empty;
        public string ExporterTiled2UnityVersion = "tiled2unity.version.not.set";

        private void Update()
        {
            Debug.LogError(string.Format( "ImportBehaviour based on '{0}' left in scene after importing. Check if import was successful and remove this object from scene {1}", this.Tiled2UnityXmlPath, this.gameObject.name));
        }
    }   
}
