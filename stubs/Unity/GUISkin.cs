// Stand-in for the Unity Editor (Unity cannot run here): a set of styles, looked up by name.
using System;
using System.Linq;

namespace UnityEngine
{
    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle[] customStyles = new GUIStyle[0];

        /// <summary>
        /// An unknown name gives null here, where Unity logs a warning.
        /// </summary>
        public GUIStyle GetStyle(String styleName)
        {
            return customStyles.FirstOrDefault(style => style.name == styleName);
        }
    }
}
