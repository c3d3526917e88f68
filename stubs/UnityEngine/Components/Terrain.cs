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
            get => _terrainData ??= new TerrainData();
            set => _terrainData = value;
        }
    }

    public sealed class TerrainData : Object
    {
        public int treeInstanceCount { get; set; }
    }
}
