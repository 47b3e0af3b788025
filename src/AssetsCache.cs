/*
 * Saves asset bundle bytes to the local bundle folder, either at once through SaveAssetbundleSync
 * or through a queue of FileData items written one at a time by coroutines. StartSaveAssetbundle
 * skips names already on disk or already queued, enqueues the item and starts StartWorking.
 * StartWorking dequeues an item only while WorkState is stopped, and SaveFile writes it a frame
 * later, resets the state and starts StartWorking again. Items are therefore written in queue
 * order and never overlap. Every write goes through __writeFile, which removes files sharing the
 * base name and then writes to a temporary file that it renames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class AssetsCache : MonoBehaviour 
{
    /// <summary>
    /// Holds a target path and its bytes while the item waits in the save queue for SaveFile.
    /// </summary>
    public class FileData
    {
        public FileData(string _filename, byte[] _bytes)
        {
            filename = _filename;
            bytes = _bytes;
        }

        public string filename { get; private set; }
        public byte[] bytes { get; private set; }
    }

    /// <summary>
    /// Logs and writes nothing for an empty path or null or empty data. When the directory already
    /// exists, every file matching the base name plus ".*" is deleted first, e.g. saving
    /// "x/hero.unity3d" also removes "x/hero.manifest".
    /// </summary>
    static private void __writeFile(string _filename, byte[] _bytes)
    {
        if (string.IsNullOrEmpty(_filename))
        {
            Debug.LogError("Error Save : invalid filename!");
            return;
        }
        if (_bytes == null || _bytes.Length == 0)
        {
            Debug.LogError("Error Save : invalid data");
            return;
        }

        Debug.Log("Save :" + _filename + " DataSize : " + _bytes.Length);
        string directory = Path.GetDirectoryName(_filename);

        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        else
        {
            //如果已存在同名文件则删除之（可能上次保存不完整）

            string filename = Path.GetFileName(_filename);
            // Only the last extension is stripped, so "a.b.unity3d" gives the pattern "a.b.*".
            int dotPos = filename.LastIndexOf('.');
            if (dotPos >= 0)
                filename = filename.Substring(0, dotPos);

            DirectoryInfo removeDir = new DirectoryInfo(directory);
            FileInfo[] fileInfoList = removeDir.GetFiles(filename + ".*");
            foreach (FileInfo info in fileInfoList)
            {
                info.Delete();
            }
        }

        // The trailing underscore gives "hero.unity3d_", which the "hero.*" pattern above also
        // matches, so a temp file left by an interrupted save is removed on the next save.
        string tmpFilename = _filename + "_";
        File.WriteAllBytes(tmpFilename, _bytes);
        //防止中断导致存在同名但不完整的文件，因此写到一个临时文件后再重命名
        FileInfo fileInfo = new FileInfo(tmpFilename);
        // FileInfo.MoveTo throws if the target exists, so any file now at the target path is
        // removed first.
        if (File.Exists(_filename))
            File.Delete(_filename);
        fileInfo.MoveTo(_filename);
    }

#region Work Queue
    /// <summary>
    /// Non-generic queue of FileData; entries are cast back with "as" when read.
    /// </summary>
    private Queue queue = new Queue();

    public enum kWorkState
    {
        kWS_STOP,
        kWS_WORKING
    }

    /// <summary>
    /// Lets only one SaveFile run at a time: StartWorking sets it to working, and SaveFile sets it
    /// back to stop when it ends.
    /// </summary>
    private kWorkState WorkState = kWorkState.kWS_STOP;

    // Use this for initialization
    void Awake () 
    {
    }

    void Start()
    {

    }
#endregion

    #region Ilruntime_Loader

    public static string FindAssetFileInLocal(string assetname,string version)
    {

        //首先TryoadPerferent
        string preferentfilename = GameAssetConfig.GetLocalPath(assetname);
        if (File.Exists(preferentfilename))
        {
            return preferentfilename;
        }

        return string.Empty;

    }



    #endregion

    //立马存储
    public static void SaveAssetbundleSync(string assetName, byte[] abData)
    {
        // Skips the queue and its duplicate checks, and exceptions from the file calls reach the
        // caller.
        __writeFile(GameAssetConfig.GetLocalPath(assetName), abData);
    }

    /// <summary>
    /// The write is delayed by one frame before it runs. A write that fails is logged, and the
    /// queue goes on with the next item.
    /// </summary>
    IEnumerator SaveFile(FileData data)
    { 
        yield return null;//等一帧加载线程就走了

        try
        {
            __writeFile(data.filename, data.bytes);
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Error Save : " + ex.Message);
        }

        // Reset even when the write threw, so StartWorking can take the next item.
        WorkState = kWorkState.kWS_STOP;

        StartCoroutine(StartWorking());
    }


    //非立马存储
    public void StartSaveAssetbundle(string assetName, byte [] assetbundle)
    {
        if (!string.IsNullOrEmpty(FindAssetFileInLocal(assetName,string.Empty)))
        {
            return;
        }

        // Pending items are keyed by the local path of the lower-cased name, so "Hero" and "hero"
        // map to the same entry.
        string fixedName = GameAssetConfig.GetLocalPath(assetName.ToLower());
        // Scans only pending items; an item already dequeued for writing is no longer in the
        // queue.
        foreach (object o in queue)
        {
            FileData item = o as FileData;
            if (item != null && item.filename == fixedName)
            {
                return;
            }
        }

        queue.Enqueue(new FileData(fixedName,assetbundle));

        // If a write is already running, this call does nothing, and SaveFile restarts the worker
        // when it finishes.
        StartCoroutine(StartWorking());
    }

    /// <summary>
    /// Runs once rather than in a loop: it starts at most one SaveFile and yields once.
    /// </summary>
    IEnumerator StartWorking()
    {
        if (WorkState == kWorkState.kWS_STOP && queue.Count != 0)
        {
            WorkState = kWorkState.kWS_WORKING;
            FileData data = queue.Dequeue() as FileData;

            StartCoroutine(SaveFile(data));
        }
       
        yield return null;
    }
}
