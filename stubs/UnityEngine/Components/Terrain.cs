// Stand-in for UnityEngine (the Unity engine): Terrain, TerrainData.
namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        private TerrainData _terrainData;

        public static Terrain activeTerrain
        {
            get
            {
                foreach (Terrain terrain in FindObjectsOfType<Terrain>())
                {
                    if (terrain.isActiveAndEnabled)
                    {
                        return terrain;
                    }
                }
                return null;
            }
        }

        public float detailObjectDensity { get; set; } = 1f;

        public TerrainData terrainData
        {
            // An unset terrainData gets a new empty TerrainData here, where Unity returns null.
            get => _terrainData ??= new TerrainData();
            set => _terrainData = value;
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }
    }

    public sealed class TerrainData : Object
    {
        public TreeInstance[] treeInstances { get; set; } = new TreeInstance[0];

        public int treeInstanceCount
        {
            get { return treeInstances.Length; }
        }

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
    }

    /// <summary>
    /// A tree of the terrain; its position is normalized to the terrain's size.
    /// </summary>
    public struct TreeInstance
    {
        public Vector3 position;
        public float heightScale;
    }
}
