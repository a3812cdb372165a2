/*
 * Recolours a UI graphic's mesh with a vertical two-colour gradient. ModifyMesh reads every
 * vertex, finds the lowest and highest y, maps each vertex's height into 0..1 and asks CenterColor
 * for its colour. center sets the height at which the blend passes the midpoint of bottomColor and
 * topColor.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class Gradient : BaseMeshEffect
    {
        public Color32 topColor = Color.white;
        public Color32 bottomColor = Color.black;

        [Range(0, 1)]
        public float center = 0.5f;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            var count = vh.currentVertCount;
            if (count == 0)
                return;

            List<UIVertex> vertexList = new List<UIVertex>();

            for (int i = 0; i < count; i++)
            {
                var vertex = new UIVertex();
                vh.PopulateUIVertex(ref vertex, i);
                vertexList.Add(vertex);
            }

            // bottomY ends as the largest y and topY as the smallest, so the ratio below is 0 at
            // the lowest vertex and 1 at the highest.
            float bottomY = vertexList[0].position.y;
            float topY = vertexList[0].position.y;

            for (int i = 1; i < count; i++)
            {
                float y = vertexList[i].position.y;
                if (y > bottomY)
                {
                    bottomY = y;
                }
                else if (y < topY)
                {
                    topY = y;
                }
            }

            var uiElementHeight = bottomY - topY;

            for (int i = 0; i < count; i++)
            {
                var uiVertex = vertexList[i];
                var bc = CenterColor(bottomColor, topColor, (uiVertex.position.y - topY) / uiElementHeight);
                uiVertex.color = bc;
                vh.SetUIVertex(uiVertex, i);
            }
        }

        /// <summary>
        /// With center 0.25, a time of 0.1 gives Lerp(bottom, mid, 0.4) and a time of 0.625 gives
        /// Lerp(mid, top, 0.5). A center of exactly 0 or 1 paints every vertex bottomColor or
        /// topColor.
        /// </summary>
        Color32 CenterColor(Color32 bc, Color32 tc, float time)
        {
            if (center == 0)
            {
                return bc;
            }
            else if (center == 1)
            {
                return tc;
            }

            Color32 baseColor = Color32.Lerp(bottomColor, topColor, 0.5f);
            Color32 toColor = tc;

            if (time < center)
            {
                toColor = Color32.Lerp(bottomColor, baseColor, time / center);
            }
            else
            {
                toColor = Color32.Lerp(baseColor, topColor, (time - center) / (1 - center));
            }

            return toColor;
        }
    }
}
