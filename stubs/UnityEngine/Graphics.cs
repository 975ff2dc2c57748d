// Stand-in for the rendering parts of the Unity engine: an orthographic Camera, renderers, sprites,
// materials, LineRenderer, ParticleSystem, CanvasGroup, URP 2D's Light2D and ShadowCaster2D
// (UnityEngine.Rendering.Universal) and the tilemap (UnityEngine.Tilemaps). Plain state only:
// nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1280, pixelHeight = 720;

        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float PixelsPerUnit => pixelHeight / 2f / orthographicSize;

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position +
            new Vector3((position.x - pixelWidth / 2f) / PixelsPerUnit, (position.y - pixelHeight / 2f) / PixelsPerUnit, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = position - transform.position;
            return new Vector3(offset.x * PixelsPerUnit + pixelWidth / 2f, offset.y * PixelsPerUnit + pixelHeight / 2f, offset.z);
        }
    }

    public class Renderer : Behaviour
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public void SetPositions(Vector3[] positions) => m_Positions = (Vector3[])positions.Clone();
        public Vector3 GetPosition(int index) => m_Positions[index];
        public int positionCount => m_Positions.Length;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1;
    }

    public class ShadowCaster2D : Behaviour
    {
#pragma warning disable 0169, 0649 // ShadowCaster2DExtensions sets these through reflection.
        Vector3[] m_ShapePath;
        int m_ShapePathHash;
#pragma warning restore 0169, 0649
        public bool selfShadows;

        /// <summary>
        /// URP rebuilds the shadow mesh here when the path hash changed; nothing is drawn here.
        /// </summary>
        public void Update()
        {
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
    }

    /// <summary>
    /// Cells one unit wide, with the map at the origin.
    /// </summary>
    public class Tilemap : Behaviour
    {
        readonly Dictionary<Vector3Int, TileBase> m_Tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile) => m_Tiles[position] = tile;
        public TileBase GetTile(Vector3Int position) => m_Tiles.TryGetValue(position, out var tile) ? tile : null;
        public Vector3 CellToLocal(Vector3Int cellPosition) => new Vector3(cellPosition.x, cellPosition.y, cellPosition.z);

        public BoundsInt cellBounds => new BoundsInt
        {
            xMin = m_Tiles.Keys.Min(cell => cell.x),
            yMin = m_Tiles.Keys.Min(cell => cell.y),
            xMax = m_Tiles.Keys.Max(cell => cell.x) + 1,
            yMax = m_Tiles.Keys.Max(cell => cell.y) + 1,
        };
    }
}
