using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The kept photos. Each record is a line "name,file" in archive.txt in ShareUtil's photo folder,
/// where name is the time the photo was taken, to the millisecond ("yyyyMMddHHmmssfff"), and file
/// is the picture's file name in that folder. Pages count from 0.
/// </summary>
public class ArchiveManager : MSingleton<ArchiveManager>
{
    /// <summary>
    /// Photos shown on one page.
    /// </summary>
    public int NUMBER_OF_COLUMNS = 4;
    /// <summary>
    /// The shown photos are its children.
    /// </summary>
    public GameObject showPanel;
    /// <summary>
    /// The selected photo's name.
    /// </summary>
    public string currentOBJ;

    private List<GameObject> shownObjs = new List<GameObject>();
    private int currentPage;
    private int currentYear;

    private string RecordPath
    {
        get { return ShareUtil.GetSaveImgPath() + "/archive.txt"; }
    }

    /// <summary>
    /// Records a photo; a name already recorded points at the new file.
    /// </summary>
    public void WriteArchiveInfo(string name, string file)
    {
        Dictionary<string, string> records = ReadRecords();
        records[name] = file;
        WriteRecords(records);
    }

    public void DeleteArchiveInfo(string name)
    {
        Dictionary<string, string> records = ReadRecords();
        records.Remove(name);
        WriteRecords(records);
    }

    /// <summary>
    /// Drops the record and deletes the photo's file.
    /// </summary>
    public void DeleteArchivaAndFile(string name)
    {
        Dictionary<string, string> records = ReadRecords();
        File.Delete(ShareUtil.GetSaveImgPath() + "/" + records[name]);
        records.Remove(name);
        WriteRecords(records);
    }

    /// <summary>
    /// Shows the page of the year's photos, oldest first, as children of showPanel: each named
    /// after its record, with a RawImage of the photo.
    /// </summary>
    public void ReadArchiveInfo(int page, int year)
    {
        DestroyOBJ();
        currentPage = page;
        currentYear = year;
        Dictionary<string, string> records = ReadRecords();
        List<string> names = YearNames(records, year);
        int end = Mathf.Min((page + 1) * NUMBER_OF_COLUMNS, names.Count);
        for (int i = page * NUMBER_OF_COLUMNS; i < end; i++)
        {
            string name = names[i];
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(File.ReadAllBytes(ShareUtil.GetSaveImgPath() + "/" + records[name]));
            tex.name = name;

            GameObject go = new GameObject(name);
            go.transform.SetParent(showPanel.transform, false);
            go.AddComponent<RawImage>().texture = tex;
            shownObjs.Add(go);
        }
    }

    /// <summary>
    /// Removes the shown photos.
    /// </summary>
    public void DestroyOBJ()
    {
        foreach (GameObject go in shownObjs)
        {
            Destroy(go);
        }
        shownObjs.Clear();
    }

    public void PreviousPage()
    {
        if (currentPage > 0)
        {
            ReadArchiveInfo(currentPage - 1, currentYear);
        }
    }

    public void NextPage()
    {
        if ((currentPage + 1) * NUMBER_OF_COLUMNS < YearNames(ReadRecords(), currentYear).Count)
        {
            ReadArchiveInfo(currentPage + 1, currentYear);
        }
    }

    private List<string> YearNames(Dictionary<string, string> records, int year)
    {
        List<string> names = new List<string>();
        foreach (string name in records.Keys)
        {
            if (name.StartsWith(year.ToString()))
            {
                names.Add(name);
            }
        }
        names.Sort(string.CompareOrdinal);
        return names;
    }

    private Dictionary<string, string> ReadRecords()
    {
        Dictionary<string, string> records = new Dictionary<string, string>();
        if (File.Exists(RecordPath))
        {
            foreach (string line in File.ReadAllLines(RecordPath))
            {
                int index = line.IndexOf(',');
                if (index > 0)
                {
                    records[line.Substring(0, index)] = line.Substring(index + 1);
                }
            }
        }
        return records;
    }

    private void WriteRecords(Dictionary<string, string> records)
    {
        Directory.CreateDirectory(ShareUtil.GetSaveImgPath());
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> record in records)
        {
            lines.Add(record.Key + "," + record.Value);
        }
        File.WriteAllLines(RecordPath, lines.ToArray());
    }
}
