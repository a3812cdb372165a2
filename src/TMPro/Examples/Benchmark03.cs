/*
 * Spawns NumberOfNPC identical yellow "@" labels, all at the world origin, when the scene starts.
 * Each label uses TextMesh Pro or Unity's legacy TextMesh, depending on SpawnType, with the same
 * size, colour and centring.
 */
using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        // 0 - TMP
        // 1 - TextMesh

        public int SpawnType;

        public int NumberOfNPC = 12;

        public Font TheFont;


        void Awake()
        {
            
        }


        // Use this for initialization
        void Start()
        {
            // A count of zero or less spawns nothing.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Only 0 selects TextMesh Pro; any other value falls through to the TextMesh
                // branch.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshComponent = go.AddComponent<TextMeshPro>();

                    textMeshComponent.alignment = TextAlignmentOptions.Center;

                    textMeshComponent.fontSize = 96;
                    textMeshComponent.text = "@";
                    textMeshComponent.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);


                    TextMesh textMeshComponent = go.AddComponent<TextMesh>();
                    // TextMesh draws with its renderer's material, so the renderer gets the font's
                    // own material; TheFont must be set for this branch.
                    go.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMeshComponent.font = TheFont;
                    textMeshComponent.anchor = TextAnchor.MiddleCenter;

                    textMeshComponent.fontSize = 96;
                    textMeshComponent.color = new Color32(255, 255, 0, 255);
                    textMeshComponent.text = "@";
                }
            }

        }
    }
}
