// The start: plays the Unity Editor's part. It opens the wizard from its menu item, as the Editor's menu does,
// then prints each frame and hands each line of input to the Editor stand-in, until no window is open.
// Run it from src/, the Unity project folder.
using System;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;

MethodInfo menu = typeof(P4Connect.ConnectionWizard).Assembly.GetTypes()
    .SelectMany(type => type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
    .First(method => method.GetCustomAttribute<MenuItem>()?.menuItem == "Assets/Perforce/Wizard");
menu.Invoke(null, null);
String frame = EditorFrame.Draw();
while (Resources.FindObjectsOfTypeAll<EditorWindow>().Length > 0)
{
    Console.Write(frame);
    String line = Console.ReadLine();
    if (line == null)
    {
        break;
    }
    frame = EditorFrame.Input(line);
}
