// Stand-in for the Unity Editor (Unity cannot run here): the menu attribute; the start finds the method that it marks.
using System;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItem : Attribute
    {
        public String menuItem;

        public MenuItem(String itemName, bool isValidateFunction, int priority)
        {
            menuItem = itemName;
        }
    }
}
