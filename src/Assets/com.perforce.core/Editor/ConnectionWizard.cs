/*
 * Drives a step-by-step editor window that collects a server address, a user login and a
 * workspace, checks each against the server through VerifySettings, and writes the result into the
 * shared Config. ShowWindow seeds Cfg from Config.Instance.DefaultConnection and copies its
 * protocol, host and port into editable fields. OnGUI then draws one page per WizardState, and the
 * Back and Next buttons move _state through OnBack and OnNext. OnNext leaves a step only when that
 * step's checks succeed, and in the User and Password steps it chains into the next step itself.
 * Settings reach the config through Cfg.ToConfig in three places: OnNext's Complete case, the Save
 * Settings button, and OnDestroy when the window closes in the Complete state.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using Perforce.P4;
using Environment = System.Environment;

namespace P4Connect
{
    /// <summary>
    /// UI to configure P4Unity plugin to communicate with a Perforce P4D server.
    /// </summary>
    public class ConnectionWizard : EditorWindow
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ConnectionWizard));
        /// <summary>
        /// Holds the window most recently opened through ShowWindow. Window and Refresh read it;
        /// CloseWindows does not use it.
        /// </summary>
        private static ConnectionWizard _window = null;
        /// <summary>
        /// Connection settings being edited. ShowWindow assigns the DefaultConnection object itself
        /// rather than a copy, so every edit here changes Config.Instance.DefaultConnection
        /// directly, which OnDestroy relies on.
        /// </summary>
        public ConnectionConfig Cfg;

        /// <summary>
        /// Pages in wizard order. OnBack steps one value back and OnNext one value forward on
        /// success. Password has no page of its own: OnGUI draws the login page for both User and
        /// Password.
        /// </summary>
        public enum WizardState
        {
            Server,
            User,
            Password,
            Workspace,
            Complete,
        };

        /// <summary>
        /// Menu item.
        /// </summary>
        [MenuItem("Assets/Perforce/Wizard", false, 100)]
        public static void ShowWindow()
        {
            // GetWindow focuses an existing window of this type if there is one, otherwise it
            // creates one, so repeated menu clicks do not stack windows.
            _window = GetWindow<ConnectionWizard>("Connection Wizard");
            _window.name = "P4 Connection Wizard";
            _window.title = "Wizard";

            _window.minSize = new Vector2(400, 400);

            // Reloads DefaultConnection from the stored config before the wizard shares it, so the
            // fields start from the saved values.
            Config.Instance.DefaultConnection.FromConfig();
            _window.Cfg = Config.Instance.DefaultConnection;

            // The server address is edited as three separate pieces. They are only combined back
            // into Cfg.Server when Next is pressed on the Server page.
            _window.Protocol = _window.Cfg.Protocol;
            _window.Host = _window.Cfg.Host;
            _window.Port = _window.Cfg.Port;
        }

        public static ConnectionWizard Window
        {
            get { return _window; }
        }

        /// <summary>
        /// Closes every open instance found by Unity, including any that _window no longer
        /// references.
        /// </summary>
        public static void CloseWindows()
        {
            ConnectionWizard[] windows = Resources.FindObjectsOfTypeAll<ConnectionWizard>();
            if (windows != null)
            {
                foreach (ConnectionWizard window in windows)
                {
                    window.Close();
                }
            }
        }

        /// <summary>
        /// Runs however the window closes: Cancel, Save Settings, Back on the first page, or the
        /// title bar. Settings are pushed to Config only when the Complete page was reached, but
        /// the showing flag is cleared in every case.
        /// </summary>
        private void OnDestroy()
        {
            if (_state == WizardState.Complete)
            {
                Config.Instance.DefaultConnection.ToConfig();
            }
            Config.ConnectionWizardShowing = false;
        }

        private void OnSelectionChange()
        {
            Repaint();
        }

        /// <summary>
        /// Layout options shared by all pages so the label and field columns line up across the
        /// pages.
        /// </summary>
        static readonly GUILayoutOption LabelWidth = GUILayout.Width(100);
        static readonly GUILayoutOption TextWidth = GUILayout.Width(150);
        static readonly GUILayoutOption PasswordWidth = GUILayout.Width(120);
        static readonly GUILayoutOption ButtonWidth = GUILayout.Width(100);
        static readonly GUILayoutOption CheckWidth = GUILayout.Width(32);
        static readonly GUILayoutOption ExpandField = GUILayout.ExpandWidth(true);
        static readonly GUILayoutOption ExpandHeight = GUILayout.ExpandHeight(true);

        /// <summary>
        /// The styles are static, so they are built once per script load and then shared by every
        /// wizard window.
        /// </summary>
        static bool _stylesInitialized = false;

        private static GUIStyle _leftStyle;
        private static GUIStyle _rightStyle;
        private static GUIStyle _titleStyle;
        private static GUIStyle _fatButtonStyle;
        private static GUIStyle _gButtonStyle;
        private static GUIStyle _rButtonStyle;
        private static GUIStyle _yButtonStyle;
        /// <summary>
        /// Screen rectangles of the user and workspace text fields, used as anchors for the Browse
        /// popups. They are captured during Repaint events in OnGUI.
        /// </summary>
        private static Rect _userLocation;
        private static Rect _workspaceLocation;

        /// <summary>
        /// Called lazily from OnGUI, because Unity's GUI and skin calls are only valid while a GUI
        /// event is being handled.
        /// </summary>
        private static void InitializeStyles()
        {
            // The skin is set first so that the label-based styles copy the plugin skin's label,
            // and the named button styles are looked up in that same skin.
            GUI.skin = Config.GetP4Skin();
            _leftStyle = new GUIStyle(GUI.skin.label) { alignment = TextAnchor.MiddleLeft, name = "left" };
            _rightStyle = new GUIStyle(GUI.skin.label) { alignment = TextAnchor.MiddleRight, name = "right" };
            _titleStyle = new GUIStyle(GUI.skin.label) { alignment = TextAnchor.MiddleCenter, fontSize = 16, name = "title" };
            _fatButtonStyle = GUI.skin.GetStyle("fatButton");
            _gButtonStyle = GUI.skin.GetStyle("greenFatButton");
            _rButtonStyle = GUI.skin.GetStyle("redFatButton");
            _yButtonStyle = GUI.skin.GetStyle("yellowFatButton");
            _stylesInitialized = true;
        }

        /// <summary>
        /// Lets code that has no window reference request a redraw. Does nothing when no window has
        /// been opened.
        /// </summary>
        public static void Refresh()
        {
            if (_window != null)
            {
                _window.Repaint();
            }
        }

        /// <summary>
        /// Static because the static IsUsableWorkspace reads it. The Password step sets it to the
        /// local form of Main.RootPath before GetDefaultWorkspace runs.
        /// </summary>
        public static string LocalizedDataPath { get; set; }
        string Protocol { get; set; }
        string Host { get; set; }
        string Port { get; set; }
        string NewUserName { get; set; }
        string FullName { get; set; }
        string Email { get; set; }
        string Password1 { get; set; }
        string Password2 { get; set; }
        string NewWorkspaceName { get; set; }
        string Location { get; set; }

        private User _user;
        /// <summary>
        /// NewUser and NewWorkspace each choose which of two mutually exclusive panels is enabled
        /// on their page, and which validation branch OnNext takes.
        /// </summary>
        public bool NewUser;
        public bool NewWorkspace;

        /// <summary>
        /// Every new window instance starts on the Server page.
        /// </summary>
        WizardState _state = WizardState.Server;

        void OnGUI()
        {
            if (!_stylesInitialized)
            {
                InitializeStyles();
                _stylesInitialized = true;
            }

            // While a password prompt is open, the wizard draws nothing and hands focus back to
            // the prompt, so the prompt stays in front until it closes.
            if (PasswordPrompt.Instance != null && PasswordPrompt.Active)
            {
                PasswordPrompt.Instance.Focus();
                return;
            }
            if (Cfg == null)
            {
                Close();
            }

            EditorGUILayout.BeginVertical("Box");
            // Server page. It only edits Protocol, Host and Port. OnNext combines them and tests
            // the connection.
            if (_state == WizardState.Server)
            {
                GUILayout.Label("Welcome to the P4Connect Setup Wizard", _titleStyle);
                GUILayout.Label("This assistant helps you set up a connection with a Perforce Server", _leftStyle);
                GUILayout.Label(" ", _leftStyle);
                GUILayout.Label("Type in the server connection settings:", _leftStyle);
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Protocol:", _leftStyle, LabelWidth);
                Protocol = EditorGUILayout.TextField(Protocol, TextWidth);
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Host:", _leftStyle, LabelWidth);
                Host = EditorGUILayout.TextField(Host, TextWidth, ExpandField);
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Port number:", _leftStyle, LabelWidth);
                Port = EditorGUILayout.TextField(Port, TextWidth);
                EditorGUILayout.EndHorizontal();
            }

            // The login page is drawn for both the User and Password states, so Back from the
            // Workspace page shows it again.
            if (_state == WizardState.User || _state == WizardState.Password)
            {
                GUILayout.Label("Log In", _titleStyle);
                GUILayout.Label("Connect to the server with an existing or new user account.", _leftStyle);
                EditorGUILayout.BeginHorizontal();
                // Together with the toggle further down, this works as a pair of radio buttons.
                // This box shows the inverse of NewUser, so ticking it clears NewUser and ticking
                // the other box sets it.
                NewUser = !GUILayout.Toggle(!NewUser, "", CheckWidth);
                GUILayout.Label("Log in to server \"" + Cfg.Server + "\" with an existing user account", _leftStyle);
                EditorGUILayout.EndHorizontal();
                EditorGUI.BeginDisabledGroup(NewUser);
                EditorGUILayout.BeginVertical("box");
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("User:", LabelWidth);
                Cfg.User = EditorGUILayout.TextField(Cfg.User, TextWidth);
                // GetLastRect only returns the real field position during Repaint. The anchor is
                // moved up by one field height, for example from y 120 with height 18 to y 102, so
                // a popup placed below the anchor starts level with the field.
                if (Event.current.type == EventType.Repaint)
                {
                    _userLocation = GUILayoutUtility.GetLastRect();
                    _userLocation.y -= _userLocation.size.y;
                }

                if (GUILayout.Button("Browse", EditorStyles.miniButton, TextWidth))
                {
                    PopupWindow.Show(_userLocation, new P4PopupUsers());
                }
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Password:", LabelWidth);
                Cfg.Password = EditorGUILayout.PasswordField(Cfg.Password, PasswordWidth);
                GUILayout.EndHorizontal();
                EditorGUILayout.EndVertical();
                EditorGUI.EndDisabledGroup();
                EditorGUILayout.BeginHorizontal();
                NewUser = GUILayout.Toggle(NewUser, "", CheckWidth);
                GUILayout.Label("Create a new user account", _leftStyle);
                EditorGUILayout.EndHorizontal();
                // The new-account panel is enabled only while NewUser is set. The existing-account
                // panel above it is enabled only while NewUser is clear.
                EditorGUI.BeginDisabledGroup(!NewUser);
                EditorGUILayout.BeginVertical("box");
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("User:", _rightStyle, LabelWidth);
                NewUserName = EditorGUILayout.TextField(NewUserName, TextWidth, ExpandField);
                EditorGUILayout.EndHorizontal();

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", LabelWidth);
                GUILayout.Label("Name used to log in (no spaces allowed)", _leftStyle);
                EditorGUILayout.EndHorizontal();

                GUILayout.Label("", LabelWidth);
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Full name:", _rightStyle, LabelWidth);
                FullName = EditorGUILayout.TextField(FullName, TextWidth, ExpandField);
                EditorGUILayout.EndHorizontal();

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", LabelWidth);
                GUILayout.Label("First and Last name", _leftStyle);
                EditorGUILayout.EndHorizontal();

                GUILayout.Label("", LabelWidth);
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Password*:", _rightStyle, LabelWidth);
                Password1 = EditorGUILayout.TextField(Password1, PasswordWidth);
                Password2 = EditorGUILayout.TextField(Password2, PasswordWidth);
                EditorGUILayout.EndHorizontal();

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", LabelWidth);
                GUILayout.Label("Enter password twice", _leftStyle);
                EditorGUILayout.EndHorizontal();

                GUILayout.Label("", LabelWidth);
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Email Address:", _rightStyle, LabelWidth);
                Email = EditorGUILayout.TextField(Email, TextWidth, ExpandField);
                EditorGUILayout.EndHorizontal();

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", LabelWidth);
                EditorGUILayout.EndHorizontal();

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", LabelWidth);
                GUILayout.Label("* Passwords must be at least eight characters long\n"
                                    + " and must contain upper and lower case letters,\n"
                                    + " or letters plus one or more symbols or numbers.", ExpandHeight);
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.EndVertical();
                EditorGUI.EndDisabledGroup();
            }

            if (_state == WizardState.Workspace)
            {
                GUILayout.Label("Choose Workspace", _titleStyle);
                GUILayout.Label("Choose an existing workspace or create a new one.", _leftStyle);
                GUILayout.Label("");
                EditorGUILayout.BeginHorizontal();
                // Same radio-button pairing as on the login page, this time driven by
                // NewWorkspace.
                NewWorkspace = !GUILayout.Toggle(!NewWorkspace, "", CheckWidth);
                GUILayout.Label("Select a workspace that has already been set up for your computer:", _leftStyle);
                EditorGUILayout.EndHorizontal();
                EditorGUI.BeginDisabledGroup(NewWorkspace);
                EditorGUILayout.BeginVertical("box");
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Workspace:", LabelWidth);
                Cfg.Workspace = EditorGUILayout.TextField(Cfg.Workspace, TextWidth);
                if (Event.current.type == EventType.Repaint)
                {
                    _workspaceLocation = GUILayoutUtility.GetLastRect();
                    _workspaceLocation.y -= _workspaceLocation.size.y;
                }
                if (GUILayout.Button("Browse", EditorStyles.miniButton))
                {
                    PopupWindow.Show(_workspaceLocation, new P4PopupWorkspaces());
                }
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.EndVertical();
                EditorGUI.EndDisabledGroup();
                EditorGUILayout.BeginHorizontal();
                NewWorkspace = GUILayout.Toggle(NewWorkspace, "", CheckWidth);
                GUILayout.Label("Create a new workspace", _leftStyle);
                EditorGUILayout.EndHorizontal();
                EditorGUI.BeginDisabledGroup(!NewWorkspace);
                EditorGUILayout.BeginVertical("box");
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Workspace:", _leftStyle, LabelWidth);
                NewWorkspaceName = EditorGUILayout.TextField(NewWorkspaceName, TextWidth, ExpandField);
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", LabelWidth);
                GUILayout.Label("No spaces allowed in name", _leftStyle);
                EditorGUILayout.EndHorizontal();
                GUILayout.Label("");
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Project Dir:", _leftStyle, LabelWidth);
                // Shows the project data path for reference. ValidateNewWorkspace checks that the
                // chosen root contains this path.
                GUILayout.Label(Main.DataPath, _leftStyle, ExpandField);
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Workspace Root:", _leftStyle, LabelWidth);
                Location = EditorGUILayout.TextField(Location, TextWidth, ExpandField);
                if (GUILayout.Button("Browse", EditorStyles.miniButton, ButtonWidth))
                {
                    // Clears keyboard focus so the Location text field shows the newly chosen
                    // folder instead of keeping its own edit buffer.
                    GUI.FocusControl("");
                    // When no root has been typed, the folder dialog opens at the project root as
                    // a full path.
                    string initialDir = Location.Length > 0 ? Location : Utils.AssetPathToFullPath(Main.RootPath);
                    string dir = EditorUtility.SaveFolderPanel("Set Workspace Root Directory", initialDir, "");
                    // The folder dialog returns an empty string on cancel, and in that case the
                    // previous Location is kept.
                    if (dir.Length > 0)
                    {
                        Location = dir;
                    }
                }
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", LabelWidth);
                GUILayout.Label("The workspace Root must contain the project directory", _leftStyle);
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.EndVertical();
                EditorGUI.EndDisabledGroup();
                GUILayout.Label("");
                GUILayout.Label("The workspace is where you keep local copies of the files managed by Perforce.");
            }

            // Summary page. It shows the settings Cfg now holds and offers to persist them.
            if (_state == WizardState.Complete)
            {
                GUILayout.Label("Setup is now complete", _titleStyle);
                GUILayout.Label("P4Connect is using these settings", _leftStyle);
                GUILayout.Label(" ", _leftStyle);

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Server:", _leftStyle, LabelWidth);
                GUILayout.Label(Cfg.Server);
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("User:", _leftStyle, LabelWidth);
                GUILayout.Label(Cfg.User);
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("Workspace:", _leftStyle, LabelWidth);
                GUILayout.Label(Cfg.Workspace);
                EditorGUILayout.EndHorizontal();
                GUILayout.Label("");
                GUILayout.Label("To keep these settings, save them before continuing:");
                // Copies Cfg into Config, then writes to the preference store or to the config
                // asset according to SaveMode, and records the saved connection. Close then
                // triggers OnDestroy, which calls ToConfig again because the state is Complete.
                if (GUILayout.Button("Save Settings", _gButtonStyle, TextWidth))
                {
                    Cfg.ToConfig();
                    if (Config.SaveMode == Config.SaveSettingsMode.Registry)
                    {
                        Config.WritePrefs();
                    }
                    if (Config.SaveMode == Config.SaveSettingsMode.ConfigAsset)
                    {
                        Config.WriteConfigAsset();
                    }
                    Config.Instance.LastSavedConnection = new ConnectionConfig(true);
                    Close();
                }
            }
            GUILayout.FlexibleSpace();
            GUILayout.Box("", ExpandField, GUILayout.Height(1));
            EditorGUILayout.BeginHorizontal();
            // Every page except the last shows Help, Back, Next and Cancel. The last page shows
            // Back and OK, and OK runs OnNext's Complete case.
            if (_state != WizardState.Complete)
            {
                if (GUILayout.Button("Help", _fatButtonStyle, ButtonWidth))
                {
                    OnHelp();
                }
                GUILayout.FlexibleSpace();
                if (GUILayout.Button("Back", _fatButtonStyle, ButtonWidth))
                {
                    OnBack();
                }
                if (GUILayout.Button("Next", _gButtonStyle, ButtonWidth))
                {
                    OnNext();
                }
                if (GUILayout.Button("Cancel", _rButtonStyle, ButtonWidth))
                {
                    OnCancel();
                }
            }
            else
            {
                GUILayout.FlexibleSpace();
                if (GUILayout.Button("Back", _fatButtonStyle, ButtonWidth))
                {
                    OnBack();
                }
                if (GUILayout.Button("OK", _gButtonStyle, ButtonWidth))
                {
                    OnNext();
                }
            }
            EditorGUILayout.EndHorizontal();
            EditorGUILayout.EndVertical();
        }

        void OnHelp()
        {
            System.Diagnostics.Process.Start("http://docs.example/manuals/p4connectguide/index.html");
        }

        void OnCancel()
        {
            Close();
        }

        /// <summary>
        /// Back on the Server page closes the wizard. The User step normally passes straight
        /// through Password, so Password is only left standing when the login failed. Back from
        /// Workspace therefore lands on the login page.
        /// </summary>
        void OnBack()
        {
            switch (_state)
            {
                case WizardState.Server: OnCancel(); break;
                case WizardState.User: _state = WizardState.Server; break;
                case WizardState.Password: _state = WizardState.User; break;
                case WizardState.Workspace: _state = WizardState.Password; break;
                case WizardState.Complete: _state = WizardState.Workspace; break;
            }
        }

        void OnNext()
        {
            switch (_state)
            {
                case WizardState.Server:
                    // Combines the three edited pieces into one address. GetServerInfo then tests
                    // it, and on failure the state stays on Server after a failure dialog.
                    Cfg.Server = ConnectionConfig.ServerFromPieces(Protocol, Host, Port);
                    Cfg.ServerValid = GetServerInfo();

                    if (Cfg.ServerValid)
                    {
                        // The default account name is the stored username, or else the OS account
                        // name with spaces replaced by underscores, so "ab cd" becomes "ab_cd".
                        if (!String.IsNullOrEmpty(Config.Username))
                        {
                            NewUserName = Config.Username;
                        }
                        else
                        {
                            NewUserName = Environment.UserName.Replace(' ', '_');
                        }
                        // The existing-account field is prefilled with the same default as the
                        // new-account field.
                        Cfg.User = NewUserName;

                        Config.ServerURI = Cfg.Server;
                        _state = WizardState.User;
                    }
                    break;
                case WizardState.User:
                    // A new account is only created when the form passes ValidateNewUser. Either
                    // branch that succeeds moves the state to Password.
                    if (NewUser)
                    {
                        if (ValidateNewUser())
                        {
                            CreateNewUser();
                            _state = WizardState.Password;
                        }
                    }
                    else if (ValidateUser(Cfg.User))
                    {
                        _state = WizardState.Password;
                    }
                    // The username is stored in Config even when validation failed and the state
                    // did not change.
                    Config.Username = Cfg.User;
                    // Re-enters OnNext so one click also runs the password check. If that check
                    // fails, the wizard stays in Password with the login page still shown.
                    if (_state == WizardState.Password)
                    {
                        OnNext();
                    }
                    break;
                case WizardState.Password:
                    // If a password prompt is already open, the click only refocuses it and the
                    // check is not repeated.
                    if (PasswordPrompt.Active)
                    {
                        PasswordPrompt.Instance.Focus();
                        return;
                    }
                    if (VerifySettings.CheckUsernamePassword(Cfg))
                    {
                        Config.Password = Cfg.Password;
                        _state = WizardState.Workspace;
                    }
                    else
                    {
                        // Opens the password prompt and leaves the state at Password. OnGUI then
                        // keeps focusing the prompt, and the next Next press retries the check
                        // with the updated Cfg.
                        VerifySettings.PromptForPassword();
                    }
                    if (_state == WizardState.Workspace)
                    {
                        // Prepares the Workspace page. Location defaults to the project root, and
                        // Cfg.Workspace becomes the first workspace of this user whose root
                        // contains the project. If no workspace matches, the name is "", which
                        // turns on the create-new panel.
                        Location = Main.RootPath;
                        LocalizedDataPath = Utils.AssetPathToLocalPath(Main.RootPath);
                        Cfg.Workspace = GetDefaultWorkspace(Cfg, Cfg.User);
                        NewWorkspace = Cfg.Workspace.Length == 0;

                        // Suggested name for a new workspace. User "u1", project "Game" and
                        // machine "PC 1" give "u1_Game_PC_1".
                        NewWorkspaceName = (Cfg.User + "_" + Main.ProjectName + "_" + Environment.MachineName).Replace(' ', '_');
                    }
                    break;
                case WizardState.Workspace:
                    // A new workspace must pass validation and be created before the state becomes
                    // Complete. An existing workspace only has to exist on the server.
                    if (NewWorkspace)
                    {
                        if (ValidateNewWorkspace())
                        {
                            if (CreateNewWorkspace())
                            {
                                _state = WizardState.Complete;
                            }
                        }
                    }
                    else
                    {
                        if (ValidateWorkspace(Cfg.Workspace))
                        {
                            _state = WizardState.Complete;
                        }
                    }
                    // Config.Workspace is updated even when the step failed. After a successful
                    // creation it holds the new workspace's name.
                    Config.Workspace = Cfg.Workspace;
                    break;
                case WizardState.Complete:
                    // OK only writes Cfg into Config when CheckSettings accepts it. This case does
                    // not close the window or change the state.
                    Config.Valid = Config.CheckSettings(Cfg);
                    if (Config.Valid)
                    {
                        Cfg.ToConfig();
                    }
                    Config.ConnectionWizardShowing = false;
                    break;
            }

        }

        private bool ValidateUser(String username)
        {
            return true;
        }

        /// <summary>
        /// Checks that the passwords match and that full name and email are filled in. On failure
        /// it shows a dialog and returns false, which keeps the wizard on the login page.
        /// </summary>
        private bool ValidateNewUser()
        {
            String errors = "";
            if (!Password1.Equals(Password2))
            {
                errors = "Passwords do not match";
            }
            if (FullName.Length == 0)
            {
                errors = "FullName must not be empty";
            }
            if (Email.Length == 0)
            {
                errors = "Email must not be empty";
            }
            if (errors.Length != 0)
            {
                EditorUtility.DisplayDialog("Can't create new user", errors, "ok");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts from the user spec that GetUser returns for the new name, fills in the form
        /// values and saves it, reporting the outcome in a dialog. Cfg then switches to the new
        /// credentials so the Password step logs in as the new user.
        /// </summary>
        private void CreateNewUser()
        {
            _user = VerifySettings.GetUser(Cfg, NewUserName, null);
            _user.Id = NewUserName;
            _user.FullName = FullName;
            _user.EmailAddress = Email;
            _user.Password = Password1;
            VerifySettings.SaveUser(Cfg, _user, UserSaveResponseDialog);
            Cfg.User = NewUserName;
            Cfg.Password = Password1;
        }

        /// <summary>
        /// Passes only when the named workspace exists on Cfg's server. Otherwise it shows a dialog
        /// that names both the workspace and the server.
        /// </summary>
        private bool ValidateWorkspace(String workspace)
        {
            if (VerifySettings.WorkspaceExists(Cfg, workspace))
            {
                return true;
            }

            EditorUtility.DisplayDialog("Missing Workspace",
                "Workspace " + workspace + " does not exist on server " + Cfg.Server, "ok");
            return false;
        }

        /// <summary>
        /// A workspace is usable when the project's local data path is its root or lies somewhere
        /// under it.
        /// </summary>
        private static bool IsUsableWorkspace(Perforce.P4.Client c)
        {
            if (Utils.IsDirOrValidSubDirectoryOf(LocalizedDataPath, c.Root))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the name of the first usable workspace in the server's list for the user. It
        /// returns "" when the list is null, when no entry matches, or when an exception was
        /// logged.
        /// </summary>
        private static String GetDefaultWorkspace(ConnectionConfig cfg, String user)
        {
            try
            {
                IList<Perforce.P4.Client> clients = VerifySettings.GetWorkspacesByUser(cfg, user, WorkspaceBrowseResponse);
                if (clients != null)
                {
                    foreach (Perforce.P4.Client c in clients)
                    {
                        if (IsUsableWorkspace(c))
                        {
                            return c.Name;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log("GetDefaultWorkspace Exception: " + ex.Message);
            }
            return "";
        }

        /// <summary>
        /// The new name must not already exist, and the chosen root must contain the project data
        /// path. Any failure is shown in a dialog and returns false.
        /// </summary>
        private bool ValidateNewWorkspace()
        {
            String errors = "";

            if (VerifySettings.WorkspaceExists(Cfg, NewWorkspaceName))
            {
                errors = "A Workspace named " + NewWorkspaceName + " already exists";
            }
            if (!Utils.IsDirOrValidSubDirectoryOf(Utils.AssetPathToFullPath(Main.DataPath), Utils.AssetPathToLocalPath(Location)))
            {
                errors = "Workspace Root does not contain the project directory";
            }
            if (errors.Length != 0)
            {
                EditorUtility.DisplayDialog("Workspace Error", errors, "ok");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fetches a client spec for the new name, sets its root, description and options (none
        /// set), and saves it. It returns false only when no spec object comes back.
        /// </summary>
        private bool CreateNewWorkspace()
        {
            VerifySettings.TestResult response = WorkspaceBrowseResponse;
            Perforce.P4.Client client = VerifySettings.GetWorkspace(Cfg, NewWorkspaceName, response);
            if (client != null)
            {
                client.Name = NewWorkspaceName;
                client.Root = Location;
                client.Description = "Created by P4Connect wizard";
                client.Options = ClientOption.None;
                VerifySettings.SaveWorkspace(Cfg, client, response);
                Cfg.Workspace = client.Name;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any exception from the server check is logged and treated as an unreachable server, so
        /// the wizard stays on the Server page.
        /// </summary>
        private bool GetServerInfo()
        {
            try
            {
                return VerifySettings.CheckServerUri(Cfg, ServerInfoResponse);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log("Caught Exception: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Reports only failures. A successful server test shows no dialog.
        /// </summary>
        private static void ServerInfoResponse(bool result, ConnectionConfig cfg, String message)
        {
            String title = result ? "Test Passed" : "Test Failed";
            if (!result)
            {
                EditorUtility.DisplayDialog(title, message, "ok");
            }
        }

        private static void UserBrowseResponse(bool result, String info)
        {
            String title = result ? "Users Retrieved" : "Failed to retrieve users";
            EditorUtility.DisplayDialog(title, info, "ok");
        }

        /// <summary>
        /// Shows a dialog for both outcomes. The Password step uses it while finding the default
        /// workspace, and CreateNewWorkspace uses it when fetching and saving the spec.
        /// </summary>
        private static void WorkspaceBrowseResponse(bool result, String info)
        {
            String title = result ? "Workspaces Retrieved" : "No Workspaces";
            EditorUtility.DisplayDialog(title, info, "ok");
        }

        /// <summary>
        /// Public callback that reports the result of saving a user spec. CreateNewUser passes it
        /// to VerifySettings.SaveUser.
        /// </summary>
        public static void UserSaveResponseDialog(bool result, String info)
        {
            String title = result ? "User Saved" : "Failed to save user";
            EditorUtility.DisplayDialog(title, info, "ok");
        }
    }
}
