/*
 * Editor helpers that write generated class data under Assets/Resources/EasyGameData and read it
 * back. Each class gets its own subfolder holding its scripts and a JSON file named after the
 * class. GetJson loads that same file through Resources. ClearDataBeforeFetching removes the whole
 * tree beforehand, so folders from an earlier fetch do not linger. The parser script goes to
 * Assets/EasyGameData instead, outside Resources.
 */
using System.IO;
using UnityEngine;

namespace EasyGameData.Editor
{
    public static class FileSaver
    {
        public static void ClearDataBeforeFetching()
        {
            var path = Directory.GetCurrentDirectory() + "/Assets/Resources/EasyGameData/";
            if (Directory.Exists(path))
            {
                // A recursive delete removes every class subfolder and its files.
                Directory.Delete(path, true);
            }
        }

        public static void SaveScript(string className, string fileName, string content)
        {
            fileName += ".cs";
            var path = Directory.GetCurrentDirectory() + "/Assets/Resources/EasyGameData/" + className + "/";
            // Creates any missing parent folders, and does nothing if the folder already exists.
            Directory.CreateDirectory(path);
            File.WriteAllText(path + fileName, content);
        }

        public static void SaveJson(string className, string content)
        {
            var fileName = className + ".json";
            var path = Directory.GetCurrentDirectory() + "/Assets/Resources/EasyGameData/" + className + "/";
            Directory.CreateDirectory(path);
            File.WriteAllText(path + fileName, content);
        }

        public static void SaveParser(string content)
        {
            // This folder is not created here, so it must already exist.
            File.WriteAllText(Directory.GetCurrentDirectory() + "/Assets/EasyGameData/GameData.cs", content);
        }

        public static string GetJson(string className)
        {
            // The Resources path drops the folder prefix and the extension, so className "Item"
            // reads EasyGameData/Item/Item.json.
            return Resources.Load<TextAsset>("EasyGameData/" + className + "/" + className).text;
        }
    }
}
