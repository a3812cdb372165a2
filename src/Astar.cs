/*
 * Finds a grid path with A*: StartMake turns an int grid into Point nodes (0 marks a wall), looks
 * up the start and end cells by rounded coordinates, lets FindPath link nodes to parents while
 * expanding the lowest-F open node, and has GetPathPoints follow those links back from the end.
 * Movement is four-way only and H is the Manhattan distance. The closed list is a field so
 * PaintTest can colour nodes by whether they were closed, and objList holds debug objects that the
 * next GetPathPoints destroys. Each StartMake call rebuilds the grid, so no costs or parents carry
 * over between searches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 寻路
/// </summary>
public class Astar : MonoBehaviour
{
    //水平，垂直方向上的节点代价值
    private const float COST_HOR = 1f;
    /// <summary>
    /// CalcG adds the raw distance with no cost factor, so it agrees with CalcFGH only while
    /// COST_HOR and COST_VER are 1.
    /// </summary>
    private const float COST_VER = 1f;
    //对角线上的节点代价值
    private const float COST_DIA = 2f;

    private int mapWidth;
    private int mapHeight;
    /// <summary>
    /// Indexed [x, y] with x taken from the input's first dimension; there is one Point per cell,
    /// so nodes are compared by reference.
    /// </summary>
    private Point[,] map;
    /// <summary>
    /// Debug objects from PaintSceneCube and PaintTest, destroyed and cleared at the start of
    /// GetPathPoints.
    /// </summary>
    List<GameObject> objList = new List<GameObject>();
    //关闭列表
    List<Point> closeList = new List<Point>();

    private GameObject testObj;

    /// <summary>
    /// Returns the path from start to end inclusive as Vector3s with x = cell x, y = 0.5, z = cell
    /// y. If the end cannot be reached its Parent stays null and the result holds only the end
    /// cell; start equal to end also gives a single point.
    /// </summary>
    public List<Vector3> StartMake(int[,] map0, Vector2Xy sPos, Vector2Xy ePos)
    {
        InitMap(map0);
        Debug.Log(sPos.x + "----" + sPos.y);
        Debug.Log(ePos.x + "----" + ePos.y);
        // RoundToInt sends halves to the even integer, e.g. 2.5 becomes 2 and 3.5 becomes 4; a
        // coordinate outside the grid throws IndexOutOfRangeException.
        Point end = map[Mathf.RoundToInt(ePos.x), Mathf.RoundToInt(ePos.y)];
        Point start = map[Mathf.RoundToInt(sPos.x), Mathf.RoundToInt(sPos.y)];
        FindPath(start, end);
        return GetPathPoints(start, end);
    }

    /// <summary>
    /// 初始化地图
    /// </summary>
    private void InitMap(int[,] map0)
    {
        mapWidth = map0.GetLength(0);
        mapHeight = map0.GetLength(1);

        map = new Point[mapWidth, mapHeight];
        //生成地图中所有路点
        for (int i = 0; i < mapWidth; i++)
        {
            for (int j = 0; j < mapHeight; j++)
            {
                // A new Point per cell resets Parent, F, G and H from any earlier search.
                map[i, j] = new Point(i, j, null);
                //0为障碍物 其余为路点
                if (map0[i, j] == 0)
                {
                    // Setting IsWall makes IsVisi return false, which is how GetGroundPoint skips
                    // walls.
                    map[i, j].IsWall = true;
                }
            }
        }
    }
    //开启列表
    private void FindPath(Point start, Point end)
    {
        List<Point> openList = new List<Point>();
        closeList.Clear();
        // The start keeps F = G = 0 and no Parent because CalcFGH never runs for it; that null
        // Parent is what ends the walk in GetPathPoints.
        openList.Add(start);

        while (openList.Count > 0)
        {
            // The open list is unordered, so GetMinF scans all of it on every iteration.
            Point point = GetMinF(openList);
            openList.Remove(point);
            closeList.Add(point);
            List<Point> groundList = GetGroundPoint(point);
            // Drops neighbours that are already closed, so a finished node is never re-parented.
            GetSurroundPoints(groundList, closeList);
            foreach (Point item in groundList)
            {
                if (openList.IndexOf(item) > -1)
                {
                    // An already open neighbour is re-parented only when reaching it through point
                    // is strictly cheaper; UpdateParent keeps its H.
                    float g = CalcG(item, point);
                    if (g < item.G)
                    {
                        item.UpdateParent(point, g);
                    }
                }
                else
                {
                    // Parent must be set before CalcFGH, which reads it to compute G.
                    item.Parent = point;
                    CalcFGH(item, end);
                    FindAndSort(openList, item);
                }
            }

            // The search stops as soon as end enters the open list, before it is expanded, so its
            // Parent is the node that first reached it; if the list empties first, end keeps no
            // Parent.
            if (openList.IndexOf(end) > -1)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Adds point only if no open entry has the same coordinates; nothing is sorted here, GetMinF
    /// does the choosing.
    /// </summary>
    private void FindAndSort(List<Point> openList, Point point)
    {
        bool _nokeepLow = true;
        foreach (Point item in openList)
        {
            if (point.mapPointX == item.mapPointX && point.mapPointY == item.mapPointY)
            {
                _nokeepLow = false;
            }

        }
        if (_nokeepLow)
        {
            openList.Add(point);
        }
    }

    /// <summary>
    /// Removes from src every point that also appears in closeList, comparing by reference.
    /// </summary>
    private void GetSurroundPoints(List<Point> src, List<Point> closeList)
    {
        foreach (Point item in closeList)
        {
            if (src.IndexOf(item) > -1)
            {
                src.Remove(item);
            }
        }
    }

    /// <summary>
    /// Collects walkable neighbours in the order up (y+1), down, right (x+1), left. A side past the
    /// grid edge becomes a Point(false) placeholder whose IsVisi is false, so it is skipped like a
    /// wall. This order decides which node enters the open list first, which matters for ties in
    /// GetMinF.
    /// </summary>
    private List<Point> GetGroundPoint(Point point)
    {
        Point up = null;//上
        Point down = null;//下
        Point right = null;//右
        Point left = null;//左

        List<Point> temp = new List<Point>();

        if (point.mapPointY < mapHeight - 1)
        {
            up = map[point.mapPointX, point.mapPointY + 1];
        }
        else
        {
            up = new Point(false);
        }
        if (point.mapPointY > 0)
        {
            down = map[point.mapPointX, point.mapPointY - 1];
        }
        else
        {
            down = new Point(false);
        }

        if (point.mapPointX < mapWidth - 1)
        {
            right = map[point.mapPointX + 1, point.mapPointY];
        }
        else
        {
            right = new Point(false);
        }
        if (point.mapPointX > 0)
        {
            left = map[point.mapPointX - 1, point.mapPointY];
        }
        else
        {
            left = new Point(false);
        }

        if (up.IsVisi)
        {
            temp.Add(up);
        }

        if (down.IsVisi)
        {
            temp.Add(down);
        }
        if (right.IsVisi)
        {
            temp.Add(right);
        }
        if (left.IsVisi)
        {
            temp.Add(left);
        }

        return temp;
    }

    private Point GetMinF(List<Point> tempList)
    {
        Point point = null;
        float value_F = float.MaxValue;
        // Walking backward with <= lets the lowest index, i.e. the earliest added point, win among
        // equal F values; an empty list returns null.
        for (int i = tempList.Count - 1; i >= 0; i--)
        {
            if (tempList[i].F <= value_F)
            {
                value_F = tempList[i].F;
                point = tempList[i];
            }
        }
        return point;
    }
    /// <summary>
    /// 记录F,G,H的值（F=G+H）
    /// </summary>
    /// <param name="now">当前点</param>
    /// <param name="end">目标点</param>
    private void CalcFGH(Point now, Point end)
    {
        //估算valueH的值
        float valueH = Mathf.Abs(end.mapPointX - now.mapPointX) + Mathf.Abs(end.mapPointY - now.mapPointY);

        float valueG;

        if (now.Parent == null)
        {
            valueG = 0;
        }
        else
        {
            //计算两点之间的距离
            float dis = Vector2.Distance(now.Parent.MapVector2, now.MapVector2);
            //COST_HOR等于1,即两点距离为1
            float temp = Mathf.RoundToInt(dis);
            // A non-integer distance, such as about 1.414 for a diagonal step, is weighted by
            // COST_DIA; integer distances use the vertical cost when x is unchanged and the
            // horizontal cost otherwise.
            if (dis - temp != 0)
            {
                valueG = dis * COST_DIA + now.Parent.G;
            }
            else if (now.Parent.mapPointX == now.mapPointX && now.Parent.mapPointY != now.mapPointY)
            {
                // Example: parent (2,4) with G = 3, now (2,5), end (6,2): dis = 1 and x is
                // unchanged, so G = 4, H = 4 + 3 = 7 and F = 11.
                valueG = dis * COST_VER + now.Parent.G;
            }
            else
            {
                valueG = dis * COST_HOR + now.Parent.G;
            }
        }
        now.G = valueG;
        now.H = valueH;
        now.F = valueG + valueH;
    }

    /// <summary>
    /// Straight-line distance plus the parent's G, used when a node already in the open list is
    /// reached again from another node.
    /// </summary>
    private float CalcG(Point now, Point parent)
    {
        float valueG = Vector2.Distance(now.MapVector2, parent.MapVector2) + parent.G;
        return valueG;
    }

    /// <summary>
    /// Same backward walk and reversal as GetPathPoints, but leaves objList untouched.
    /// </summary>
    private List<Vector3> GetPathPoints1(Point start, Point end)
    {
        List<Vector3> tempPath = new List<Vector3>();
        List<Vector3> path = new List<Vector3>();
        Point point = end;
        while (true)
        {
            tempPath.Add(new Vector3(point.mapPointX, 0.5f, point.mapPointY));
            point = point.Parent;
            if (point == null)
            {
                break;
            }
        }

        for (int i = 1; i <= tempPath.Count; i++)
        {
            path.Add(tempPath[(tempPath.Count) - i]);
        }
        return path;
    }

    private List<Vector3> GetPathPoints(Point start, Point end)
    {
        // Removes the debug objects of the previous call before the new path is built.
        foreach (GameObject item in objList)
        {
            Destroy(item);
        }
        objList.Clear();

        List<Vector3> tempPath = new List<Vector3>();
        List<Vector3> path = new List<Vector3>();
        Point point = end;
        while (true)
        {
            // Every point gets the fixed height 0.5.
            tempPath.Add(new Vector3(point.mapPointX, 0.5f, point.mapPointY));
            point = point.Parent;
            if (point == null)
            {
                break;
            }
        }

        // Reverses the end-to-start walk: tempPath [E, B, S] becomes [S, B, E].
        for (int i = 1; i <= tempPath.Count; i++)
        {
            path.Add(tempPath[(tempPath.Count) - i]);
        }
        return path;
    }

    /// <summary>
    /// Spawns a cube at (x, 0, y) under the object named GameFaced, tinted with color and kept in
    /// objList so the next path request removes it; GameObject.Find returns null when no such
    /// object exists, and the transform access then throws.
    /// </summary>
    private void PaintSceneCube(int x, int y, Color color)
    {
        GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
        obj.transform.position = new Vector3(x, 0, y);
        obj.transform.SetParent(GameObject.Find("GameFaced").transform);
        obj.GetComponent<Renderer>().material.color = color;
        objList.Add(obj);
    }

    private void PaintSceneCube(int x, int y, Color color, Point point)
    {
        GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
        obj.transform.position = new Vector3(x, 0, y);
        obj.transform.SetParent(GameObject.Find("GameFaced").transform);
        obj.GetComponent<Renderer>().material.color = color;
        objList.Add(obj);
    }

    /// <summary>
    /// Shows a node's rounded F, G and H on a copy of testObj at height 0.7, with the red image if
    /// the node is in closeList and the blue one otherwise; nodes with F &lt;= 0, such as the
    /// start, are skipped.
    /// </summary>
    private void PaintTest(int x, int y, Point point)
    {
        if (point.F <= 0)
        {
            return;
        }
        GameObject obj = Instantiate(testObj);
        obj.transform.position = new Vector3(x, 0.7f, y);
        obj.transform.SetParent(GameObject.Find("GameFaced").transform);
        if (closeList.IndexOf(point) > -1)
        {
            obj.transform.Find("RedImage").gameObject.SetActive(true);
        }
        else
        {
            obj.transform.Find("BlueImage").gameObject.SetActive(true);
        }
        obj.transform.Find("F").GetComponent<Text>().text = Mathf.RoundToInt(point.F).ToString();
        obj.transform.Find("G").GetComponent<Text>().text = Mathf.RoundToInt(point.G).ToString();
        obj.transform.Find("H").GetComponent<Text>().text = Mathf.RoundToInt(point.H).ToString();
        objList.Add(obj);
    }
}

/// <summary>
/// 地图节点
/// </summary>
public class Point
{
    /// <summary>
    /// Grid node, walkable until IsWall is set.
    /// </summary>
    public Point(int mapX, int mapY, Point parent = null)
    {
        this.mapPointX = mapX;
        this.mapPointY = mapY;
        this.MapVector2 = new Vector2(this.mapPointX, this.mapPointY);
        this.Parent = parent;
        this.IsWall = false;
        this.IsVisi = true;
    }

    /// <summary>
    /// Placeholder for cells outside the grid: its coordinates stay 0 and IsVisi is false by
    /// default.
    /// </summary>
    public Point(bool isVisi = false)
    {

        this.IsVisi = isVisi;
    }

    //父亲节点
    public Point Parent
    {
        get; set;
    }

    //F=G+H 总代价
    public float F
    {
        get; set;
    }
    //G  起始点到当前的代价
    public float G
    {
        get; set;
    }
    //当前点到目标点的代价（估算值）
    public float H
    {
        get; set;
    }
    //地图X坐标
    public int mapPointX
    {
        get; set;
    }
    //地图Y坐标
    public int mapPointY
    {
        get; set;
    }
    //地图坐标
    public Vector2 MapVector2
    {
        get; set;
    }
    //是否为障碍物
    public bool IsWall
    {
        get; set;
    }

    private bool _isVisi;
    //是否可见
    public bool IsVisi
    {
        set
        {
            _isVisi = value;
        }
        get
        {
            // A wall is never visitable, whatever the stored flag says.
            return _isVisi && !IsWall;
        }
    }

    /// <summary>
    /// Re-parents while keeping H, so F stays G + H.
    /// </summary>
    public void UpdateParent(Point parent, float g)
    {
        this.Parent = parent;
        G = g;
        F = G + H;
    }
}
