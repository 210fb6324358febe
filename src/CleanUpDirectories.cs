/*
 * On Awake, deletes every file and subfolder under the app's persistent data path, so each run
 * starts with it empty; the root folder itself is kept.
 */
using UnityEngine;
using System.IO;

public class CleanUpDirectories : MonoBehaviour {

    void Awake () {
        clearFolder(Application.persistentDataPath);
    }

    public void clearFolder(string _folderName)
    {
        if (Directory.Exists(_folderName))
        {
            DirectoryInfo _dir = new DirectoryInfo(_folderName);
            foreach (FileInfo fi in _dir.GetFiles())
            {
                fi.Delete();
            }

            // Delete all child Directories
            foreach (DirectoryInfo di in _dir.GetDirectories())
            {
                // Emptied first because DirectoryInfo.Delete() without the recursive flag fails on
                // a non-empty directory.
                clearFolder(di.FullName);
                di.Delete();
            }
        }
    }
}
