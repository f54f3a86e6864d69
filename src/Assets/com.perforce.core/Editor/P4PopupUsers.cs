/*
 * A popup that asks the server for its users once, when it opens, using the wizard's current
 * settings, then draws one button per user id; a click stores that id as the wizard's user and
 * closes the popup.
 */
using System.Collections.Generic;
using Perforce.P4;
using UnityEditor;
using UnityEngine;

namespace P4Connect
{
    /// <summary>
    /// Lists the server's users; the one clicked becomes the wizard's user.
    /// </summary>
    public class P4PopupUsers : PopupWindowContent
    {
        private IList<User> _users;

        public override void OnOpen()
        {
            // A failed call gives null, which the empty list replaces so the button loop still
            // runs.
            _users = VerifySettings.GetUsers(ConnectionWizard.Window.Cfg, null) ?? new List<User>();
        }

        public override void OnGUI(Rect rect)
        {
            foreach (User user in _users)
            {
                if (GUILayout.Button(user.Id, EditorStyles.miniButton))
                {
                    ConnectionWizard.Window.Cfg.User = user.Id;
                    editorWindow.Close();
                }
            }
        }
    }
}
