/*
 * Stores a tile's width and height as plain public values.
 */
using UnityEngine;

namespace Tiled2Unity
{
	public class TileObject : MonoBehaviour
	{
        public float TileWidth;
        public float TileHeight;
	}
}
