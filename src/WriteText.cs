/*
 * Records a small per-action progress log and runs batch checks over the level map text assets.
 * WriteActionInfo keeps the lowest value seen per action in dicGameAction and rewrites the whole
 * GameLog.txt under persistentDataPath on each change, and ReadOutTxt loads that file back into
 * the same dictionary. The map tools load each ActionAsset text listed by TableMgr, turn it into a
 * grid of one-character strings, and write rotated copies or reports into a NewAction folder
 * beside Assets. The writer and listAction fields carry state between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;
using System;
using UnityEngine.UI;

public class WriteText : MonoBehaviour
{

    private StreamWriter writer;

    private StreamReader reader;
    private string textName = "GameLog.txt";

    Dictionary<int, int> dicGameAction = new Dictionary<int, int>();


    List<int> Allmytxt = new List<int>();

    List<List<string>> listAction = new List<List<string>>();
    /// <summary>
    /// Deletes GameLog.txt under Application.dataPath, which is a different folder from the
    /// persistentDataPath file that WriteIntoTxt and ReadOutTxt use.
    /// </summary>
    public void Init()
    {

        //读取本地文件名称
        FileInfo t = new FileInfo(Application.dataPath + "/GameLog.txt");

        //判断文件是否已经存在
        if (t.Exists)
        {
            //存在就删除
            t.Delete();
            t.Refresh();
        }
    }
    public void WriteActionInfo(int Action, int oil)
    {
        bool isChange = false;

        // Keeps the minimum per action: with 5 stored, oil 3 replaces it and triggers a write,
        // while oil 7 changes nothing.
        if (dicGameAction.ContainsKey(Action))
        {
            if (dicGameAction[Action] > oil)
            {
                dicGameAction[Action] = oil;
                isChange = true;
            }
        }
        else
        {
            isChange = true;
            dicGameAction.Add(Action, oil);
        }
        if (isChange)
        {
            // The whole dictionary becomes key,value lines, e.g. actions 1 and 2 holding 4 and 7
            // give "1,4\n2,7\n", and that replaces the file.
            string message = string.Empty;
            foreach (var kv in dicGameAction)
            {
                string str = kv.Key + "," + kv.Value + "\n";
                message += str;
            }
            WriteIntoTxt(message);
        }
    }
    public void WriteIntoTxt(string message)
    {

        //文件名称
        FileInfo t = new FileInfo(Application.persistentDataPath + "/GameLog.txt");
        if (!t.Exists)
        {
            // CreateText creates a missing file or truncates an existing one, so both branches
            // overwrite the file with message.
            writer = t.CreateText();
        }
        else
        {
            writer = t.CreateText();
        }
        writer.Write(message);
        writer.Flush();
        writer.Dispose();
        writer.Close();
    }


    public void ReadOutTxt()
    {
        //读取本地文件名称
        FileInfo t = new FileInfo(Application.persistentDataPath + "/GameLog.txt");
        if (!t.Exists)
        {
            return;
        }

        reader = new StreamReader(Application.persistentDataPath + "/GameLog.txt", Encoding.UTF8);

        string line;
        // Each nonblank line is split on commas and its first two fields parsed; a later line for
        // the same action replaces an earlier one. A line without a comma or with non-numeric text
        // throws in int.Parse.
        while ((line = reader.ReadLine()) != null)
        {
            if (!string.IsNullOrEmpty(line))
            {
                string[] s = line.Split(',');

                if (dicGameAction.ContainsKey(int.Parse(s[0])))
                {
                    dicGameAction[int.Parse(s[0])] = int.Parse(s[1]);
                }
                else
                {
                    dicGameAction.Add(int.Parse(s[0]), int.Parse(s[1]));
                }
            }

        }
        reader.Dispose();
        reader.Close();
    }


    /// <summary>
    /// Counts '&amp;' characters in each level asset and writes one ActionLevel,count line per
    /// level plus a final allGress total to gressData.txt under Application.dataPath. A missing
    /// asset makes the as-cast yield null and the text access throw.
    /// </summary>
    public void InitGressCount()
    {
        List<Td_Action.Param> list = TableMgr.Instance.GetActionList();

        string allText = string.Empty;
        int allCount = 0;
        int allDotCount = 0;
        for (int i = 0; i < list.Count; i++)
        {
            int gress = 0;
            TextAsset textasset = Resources.Load("ActionAsset/" + list[i].Id) as TextAsset;
            for (int r = 0; r < textasset.text.Length; r++)
            {

                if (textasset.text[r] == '&')
                {
                    gress++;
                    allCount++;
                }
            }
            allText += list[i].ActionLevel + "," + gress + "\n";
        }

        allText = allText + "allGress," + allCount;


        WriteIntoTxt(allText, Application.dataPath + "/gressData.txt");
    }

    public void ChangeMapHeightWidth()
    {
        List<Td_Action.Param> list = TableMgr.Instance.GetActionList();
        // Removing /Assets from dataPath points at the project folder, so output lands in
        // NewAction beside Assets.
        string path = (UnityEngine.Application.dataPath + "/NewAction/").Replace("/Assets", string.Empty);
        int nowChangeCount = 0;
        for (int i = 0; i < list.Count; i++)
        {
            TextAsset textasset = Resources.Load("ActionAsset/" + list[i].Id) as TextAsset;

            listAction.Clear();
            // Lines are split on newline with \r stripped and blank lines skipped, so either line
            // ending gives the same grid.
            var textList = textasset.text.Split('\n');

            for (int j = 0; j < textList.Length; j++)
            {
                if (string.IsNullOrEmpty(textList[j]))
                {
                    continue;
                }
                List<string> oneMap = new List<string>();

                var strone = textList[j].Replace("\r", string.Empty);

                for (int n = 0; n < strone.Length; n++)
                {
                    oneMap.Add(strone[n].ToString());
                }

                listAction.Add(oneMap);
            }


            //判断是否转置
            if (listAction.Count < listAction[0].Count)
            {
                nowChangeCount++;
                //进行转置
                List<List<string>> tempNew = new List<List<string>>();

                for (int h = 0; h < listAction[0].Count; h++)
                {
                    List<string> tempList = new List<string>();
                    // Reading column h from the bottom row up gives a clockwise quarter turn: rows
                    // ab and cd become ca and db.
                    for (int k = listAction.Count - 1; k >= 0; k--)
                    {
                        tempList.Add(listAction[k][h]);
                    }
                    tempNew.Add(tempList);
                }

                listAction = tempNew;
            }


            string message = string.Empty;
            for (int m = 0; m < listAction.Count; m++)
            {
                for (int q = 0; q < listAction[m].Count; q++)
                {
                    message += listAction[m][q];
                }

                // No newline after the last row.
                if (m != listAction.Count - 1)
                {
                    message += "\n";
                }
            }

            //写入
            WriteIntoTxt(message, path + list[i].Id + ".txt");
        }
        // Logs how many maps were turned.
        Debug.Log(nowChangeCount);
    }

    /// <summary>
    /// Reports the largest row count and largest first-row length over all maps; the two maxima may
    /// come from different maps.
    /// </summary>
    public void GetMapMaxHeightWidth()
    {
        List<Td_Action.Param> list = TableMgr.Instance.GetActionList();
        string path = (UnityEngine.Application.dataPath + "/NewAction/").Replace("/Assets", string.Empty);
        int maxHeight = 0;
        int maxWidth = 0;

        for (int i = 0; i < list.Count; i++)
        {
            TextAsset textasset = Resources.Load("ActionAsset/" + list[i].Id) as TextAsset;

            listAction.Clear();
            var textList = textasset.text.Split('\n');

            for (int j = 0; j < textList.Length; j++)
            {
                if (string.IsNullOrEmpty(textList[j]))
                {
                    continue;
                }
                List<string> oneMap = new List<string>();

                var strone = textList[j].Replace("\r", string.Empty);

                for (int n = 0; n < strone.Length; n++)
                {
                    oneMap.Add(strone[n].ToString());
                }

                listAction.Add(oneMap);
            }

            if (listAction.Count > maxHeight)
            {
                maxHeight = listAction.Count;
            }

            if (listAction[0].Count > maxWidth)
            {
                maxWidth = listAction[0].Count;
            }
        }

        string info = "Height - " + maxHeight + "\n";
        info += "Width - " + maxWidth;
        //写入
        WriteIntoTxt(info, path + "MaxHeightWidth.txt");
    }

    /// <summary>
    /// Compares each pair of maps once (j greater than i) and records the ActionLevel pair when
    /// they are identical, or when the second matches after one to four clockwise turns, tagged
    /// Rotate90 to Rotate360.
    /// </summary>
    public void CheckRepeatMap()
    {
        List<Td_Action.Param> list = TableMgr.Instance.GetActionList();
        string path = (UnityEngine.Application.dataPath + "/NewAction/").Replace("/Assets", string.Empty);
        string info = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            TextAsset textasset1 = Resources.Load("ActionAsset/" + list[i].Id) as TextAsset;
            List<List<string>> me = GetMapList(textasset1);

            for (int j = 0; j < list.Count; j++)
            {
                if (j <= i)
                {
                    continue;
                }

                TextAsset textasset2 = Resources.Load("ActionAsset/" + list[j].Id) as TextAsset;

                List<List<string>> other = GetMapList(textasset2);

                if (IsSame(me, other))
                {
                    info += list[i].ActionLevel + "," + list[j].ActionLevel + ",NormalSame\n";
                    continue;
                }
                for (int m = 0; m < 4; m++)
                {
                    // other keeps its previous turn, so each pass adds one more quarter turn.
                    other = RotateMap(other);

                    if (IsSame(me, other))
                    {
                        info += list[i].ActionLevel + "," + list[j].ActionLevel + ",Rotate" + (90 * (m + 1)) + "\n";
                        break;
                    }
                }
            }
        }

        //写入
        WriteIntoTxt(info, path + "CheckRepeatMap.txt");
    }

    /// <summary>
    /// Same clockwise quarter turn as in ChangeMapHeightWidth, built into a new grid; the input is
    /// left unchanged.
    /// </summary>
    List<List<string>> RotateMap(List<List<string>> actionList)
    {
        List<List<string>> listNew = new List<List<string>>();

        for (int h = 0; h < actionList[0].Count; h++)
        {
            List<string> tempList = new List<string>();
            for (int k = actionList.Count - 1; k >= 0; k--)
            {
                tempList.Add(actionList[k][h]);
            }
            listNew.Add(tempList);
        }
        return listNew;
    }

    List<List<string>> GetMapList(TextAsset text)
    {
        // Builds into a local list, leaving the listAction field untouched.
        List<List<string>> listAction = new List<List<string>>();
        var textList = text.text.Split('\n');

        for (int j = 0; j < textList.Length; j++)
        {
            if (string.IsNullOrEmpty(textList[j]))
            {
                continue;
            }
            List<string> oneMap = new List<string>();

            var strone = textList[j].Replace("\r", string.Empty);

            for (int n = 0; n < strone.Length; n++)
            {
                oneMap.Add(strone[n].ToString());
            }

            listAction.Add(oneMap);
        }

        return listAction;
    }

    /// <summary>
    /// Row count and first-row width are checked before cells, so a 3x5 grid against a 5x3 one
    /// fails at once; later rows are walked by the length of cur's rows.
    /// </summary>
    bool IsSame(List<List<string>> cur, List<List<string>> compare)
    {
        if (cur.Count != compare.Count)
        {
            return false;
        }

        if (cur[0].Count != compare[0].Count)
        {
            return false;
        }

        for (int i = 0; i < cur.Count; i++)
        {
            for (int j = 0; j < cur[i].Count; j++)
            {
                if (cur[i][j] != compare[i][j])
                {
                    return false;
                }
            }
        }
        return true;
    }

    public List<int> GetmytxtList()
    {
        ReadOutTxt();
        return Allmytxt;
    }

    /// <summary>
    /// Same write as the single-argument overload, but to any path. An existing file is
    /// overwritten; a missing folder is created.
    /// </summary>
    public void WriteIntoTxt(string message, string path)
    {

        //文件名称
        FileInfo t = new FileInfo(path);
        t.Directory.Create();
        if (!t.Exists)
        {
            writer = t.CreateText();
        }
        else
        {
            writer = t.CreateText();
        }
        writer.Write(message);
        writer.Flush();
        writer.Dispose();
        writer.Close();
    }

}
