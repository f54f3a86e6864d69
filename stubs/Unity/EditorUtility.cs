// Stand-in for the Unity Editor (Unity cannot run here): dialogs print "title: message" and answer OK; the folder panel takes the folder it is offered.
using System;

namespace UnityEditor
{
    public class EditorUtility
    {
        public static bool DisplayDialog(String title, String message, String ok)
        {
            Console.WriteLine(title + ": " + message);
            return true;
        }

        public static String SaveFolderPanel(String title, String folder, String defaultName)
        {
            return folder;
        }
    }
}
