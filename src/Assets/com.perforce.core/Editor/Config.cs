using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace P4Connect
{
    /// <summary>
    /// The plug-in's settings, kept in EditorPrefs or in a config asset in the project's Assets folder.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Registry keeps every setting in EditorPrefs; ConfigAsset keeps all but the password in
        /// the asset file.
        /// </summary>
        public enum SaveSettingsMode
        {
            Registry,
            ConfigAsset,
        };

        public static String ServerURI;
        public static String Username;
        public static String Password;
        public static String Workspace;
        public static bool Valid;
        public static bool ConnectionWizardShowing;
        public static SaveSettingsMode SaveMode;

        private static Config _instance;
        public ConnectionConfig DefaultConnection;
        public ConnectionConfig LastSavedConnection;

        private static String ConfigAssetPath
        {
            get { return Path.Combine(Main.DataPath, "P4ConnectConfig.asset"); }
        }

        /// <summary>
        /// The settings, read back from the config asset where the project has one, else from EditorPrefs.
        /// The password is always read from EditorPrefs.
        /// </summary>
        public static Config Instance
        {
            get
            {
                // Built once and then cached. ReadSettings has to fill the static fields first,
                // because ConnectionConfig(true) takes its values from them.
                if (_instance == null)
                {
                    ReadSettings();
                    _instance = new Config();
                    _instance.DefaultConnection = new ConnectionConfig(true);
                }
                return _instance;
            }
        }

        private static void ReadSettings()
        {
            Func<String, String> read = key => EditorPrefs.GetString(key, "");
            // Only the asset file's presence picks the mode, and the mode is found again on every
            // read.
            SaveMode = File.Exists(ConfigAssetPath) ? SaveSettingsMode.ConfigAsset : SaveSettingsMode.Registry;
            if (SaveMode == SaveSettingsMode.ConfigAsset)
            {
                // Lines without '=' are skipped. Splitting at the first '=' leaves any later '='
                // in the value, so "Workspace=a=b" gives "a=b". A key given twice makes
                // ToDictionary throw.
                Dictionary<String, String> asset = File.ReadAllLines(ConfigAssetPath).Where(line => line.Contains('='))
                    .Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
                // A key missing from the asset reads as empty; EditorPrefs is not used for it.
                read = key => asset.GetValueOrDefault(key, "");
            }
            ServerURI = read("ServerURI");
            Username = read("Username");
            Password = EditorPrefs.GetString("Password", "");
            Workspace = read("Workspace");
        }

        private static Dictionary<String, String> Settings()
        {
            return new Dictionary<String, String>
            {
                { "ServerURI", ServerURI }, { "Username", Username }, { "Password", Password }, { "Workspace", Workspace },
            };
        }

        /// <summary>
        /// Writes all four settings, password included. If an asset file exists, the next read
        /// still takes its values over these.
        /// </summary>
        public static void WritePrefs()
        {
            foreach (KeyValuePair<String, String> setting in Settings())
            {
                EditorPrefs.SetString(setting.Key, setting.Value);
            }
        }

        /// <summary>
        /// Writes the settings to the config asset, but the password to EditorPrefs: the asset is shared through version control.
        /// </summary>
        public static void WriteConfigAsset()
        {
            EditorPrefs.SetString("Password", Password);
            File.WriteAllLines(ConfigAssetPath, Settings().Where(setting => setting.Key != "Password")
                .Select(setting => setting.Key + "=" + setting.Value));
        }

        /// <summary>
        /// True when the server answers, cfg's user logs in with cfg's password, and cfg's workspace exists.
        /// </summary>
        public static bool CheckSettings(ConnectionConfig cfg)
        {
            // && stops at the first failing check, so a server that doesn't answer skips the login
            // check.
            return VerifySettings.CheckServerUri(cfg, null) && VerifySettings.CheckUsernamePassword(cfg)
                && VerifySettings.WorkspaceExists(cfg, cfg.Workspace);
        }

        /// <summary>
        /// The skin with the wizard's button styles, built in code.
        /// </summary>
        public static GUISkin GetP4Skin()
        {
            GUISkin skin = new GUISkin();
            skin.customStyles = new[] { "fatButton", "greenFatButton", "redFatButton", "yellowFatButton" }
                .Select(name => new GUIStyle { name = name }).ToArray();
            return skin;
        }
    }
}
