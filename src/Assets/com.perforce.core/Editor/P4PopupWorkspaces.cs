/*
 * A popup that, when it opens, lists the workspaces owned by the wizard's user and draws a button
 * for each; a click stores that name as the wizard's workspace and closes the popup.
 */
using System.Collections.Generic;
using Perforce.P4;
using UnityEditor;
using UnityEngine;

namespace P4Connect
{
    /// <summary>
    /// Lists the workspaces of the wizard's user; the one clicked becomes the wizard's workspace.
    /// </summary>
    public class P4PopupWorkspaces : PopupWindowContent
    {
        private IList<Client> _clients;

        public override void OnOpen()
        {
            ConnectionConfig cfg = ConnectionWizard.Window.Cfg;
            // The user is read only here, so the list does not follow later changes to it; a
            // failed call gives null, which an empty list replaces.
            _clients = VerifySettings.GetWorkspacesByUser(cfg, cfg.User, null) ?? new List<Client>();
        }

        public override void OnGUI(Rect rect)
        {
            foreach (Client client in _clients)
            {
                if (GUILayout.Button(client.Name, EditorStyles.miniButton))
                {
                    ConnectionWizard.Window.Cfg.Workspace = client.Name;
                    editorWindow.Close();
                }
            }
        }
    }
}
