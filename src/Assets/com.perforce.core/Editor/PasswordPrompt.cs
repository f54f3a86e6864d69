/*
 * A window asking for the default connection's password: OK writes the typed text both to that
 * connection and to the stored Config, and Cancel just closes. Instance is set by
 * VerifySettings.PromptForPassword and cleared in OnDestroy, so Active is true only while the
 * prompt is open.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace P4Connect
{
    /// <summary>
    /// Asks for the password of the default connection's user, when the login fails.
    /// </summary>
    public class PasswordPrompt : EditorWindow
    {
        public static PasswordPrompt Instance;
        private String _password;

        public static bool Active
        {
            get { return Instance != null; }
        }

        void OnGUI()
        {
            ConnectionConfig cfg = Config.Instance.DefaultConnection;
            GUILayout.Label("Password for user " + cfg.User + " on " + cfg.Server + ":");
            _password = EditorGUILayout.PasswordField(_password);
            if (GUILayout.Button("OK", EditorStyles.miniButton))
            {
                cfg.Password = _password;
                Config.Password = _password;
                Close();
            }
            if (GUILayout.Button("Cancel", EditorStyles.miniButton))
            {
                Close();
            }
        }

        void OnDestroy()
        {
            Instance = null;
        }
    }
}
