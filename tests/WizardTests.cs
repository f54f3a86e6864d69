/*
 * Drives the wizard end to end against a running server. Each test gets a fresh temporary project
 * as the current folder, a server seeded with one user and two workspaces, and a reset Config. It
 * then types and clicks through EditorFrame, checking the drawn frame and the dialog text captured
 * from standard output. Windows, EditorPrefs and Config are all static, so the constructor and
 * Dispose have to rebuild and tear them down around every test. Control numbers count every
 * control across all open windows in the frame, so each number depends on the page shown.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using P4Connect;
using Perforce.P4;
using UnityEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the wizard as its user does, through the Editor stand-in's frames, against a stand-in server
/// with user bob (password "secret") and his workspaces bob_ws, rooted at the project, and bob_other.
/// The tests share static state: they run one at a time, in this one class.
/// </summary>
public class WizardTests : IDisposable
{
    private readonly StringWriter _out = new StringWriter();
    private readonly String _root = Directory.CreateTempSubdirectory("project").FullName;
    private readonly String _server;
    private String _frame;

    public WizardTests()
    {
        Directory.CreateDirectory(Path.Combine(_root, "Assets"));
        // EditorPrefs and Application.dataPath both resolve against the current folder, so this
        // gives each test empty prefs and its own Assets folder.
        Directory.SetCurrentDirectory(_root);
        // Dialogs print "title: message" to standard output; capturing it is how tests see errors
        // such as "Test Failed: ".
        Console.SetOut(_out);
        // Only the returned value is used, as the port of the server address.
        _server = "localhost:" + P4d.Start(0);
        Repository repository = Connect();
        repository.UpdateUser(new User { Id = "bob", Password = "secret" });
        repository.UpdateClient(new Client { Name = "bob_ws", OwnerName = "bob", Root = _root });
        repository.UpdateClient(new Client { Name = "bob_other", OwnerName = "bob", Root = "/elsewhere" });
        repository.Connection.Disconnect();
        // Drops any Config cached by an earlier test, so its settings are read again from this
        // project's empty prefs.
        NewConfig();
    }

    public void Dispose()
    {
        // Closing a window sends it OnDestroy; FindObjectsOfTypeAll returns a copied array, so
        // removing windows from the open list while looping is fine.
        foreach (EditorWindow window in Resources.FindObjectsOfTypeAll<EditorWindow>())
        {
            window.Close();
        }
        Directory.Delete(_root, true);
    }

    private Repository Connect()
    {
        Repository repository = new Repository(new Server(new ServerAddress(_server)));
        repository.Connection.Connect();
        return repository;
    }

    private static Config NewConfig()
    {
        // Config keeps its instance in a private static field; clearing it makes Instance call
        // ReadSettings again, which is how tests check what saving left behind.
        typeof(Config).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return Config.Instance;
    }

    /// <summary>
    /// The address goes into Config's field and into EditorPrefs before the wizard opens. The first
    /// frame is drawn at once, so _frame shows the welcome page.
    /// </summary>
    private void Open(String server)
    {
        Config.ServerURI = server;
        Config.WritePrefs();
        ConnectionWizard.ShowWindow();
        _frame = EditorFrame.Draw();
    }

    /// <summary>
    /// EditorFrame.Input draws twice: the first draw delivers the typing or click, the second shows
    /// its result, which lands in _frame.
    /// </summary>
    private void Input(params String[] lines)
    {
        foreach (String line in lines)
        {
            _frame = EditorFrame.Input(line);
        }
    }

    /// <summary>
    /// Passes the server page, types the user into field 6 and the password into field 9 of the Log
    /// In page, then submits.
    /// </summary>
    private void LogIn(String password)
    {
        Open("tcp:" + _server);
        Input("click Next", "type 6 bob", "type 9 " + password, "click Next");
    }

    /// <summary>
    /// True while any window of type T is open.
    /// </summary>
    private static bool Open<T>()
    {
        return Resources.FindObjectsOfTypeAll<T>().Length > 0;
    }

    [Fact]
    public void OpensOnTheSavedServer()
    {
        Open("ssl:example.com:1667");
        Assert.Contains("Welcome to the P4Connect Setup Wizard", _frame);
        // "ssl:example.com:1667" is split into protocol, host and port, shown in fields 6, 8 and
        // 10.
        Assert.Contains("6 TextField: ssl\n", _frame);
        Assert.Contains("8 TextField: example.com\n", _frame);
        Assert.Contains("10 TextField: 1667\n", _frame);
    }

    [Fact]
    public void ServerPageGoesOnOnlyWhenTheServerAnswers()
    {
        // Binds a free port, then releases it, so nothing answers there and the wizard's server
        // check fails.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Open("localhost:" + port);
        Input("click Next");
        Assert.Contains("Test Failed: ", _out.ToString());
        Assert.Contains("Welcome to the P4Connect Setup Wizard", _frame);

        // Keeps host localhost and puts the running server's port into the port field.
        Input("type 10 " + _server.Split(':')[1], "click Next");
        Assert.Contains("1 Label: Log In\n", _frame);
        // The user field defaults to the OS user name, with spaces turned into underscores.
        Assert.Contains("6 TextField: " + Environment.UserName.Replace(' ', '_') + "\n", _frame);
    }

    [Fact]
    public void LogsInWithTheRightPasswordOrAsksForIt()
    {
        LogIn("secret");
        Assert.Contains("Choose Workspace", _frame);

        Input("click Back", "click Back");
        // A wrong password opens a PasswordPrompt window. A correct password typed into its field
        // 2 lets the next Next succeed.
        Input("type 9 wrong", "click Next");
        Assert.True(Open<PasswordPrompt>());
        Assert.Contains("Password for user bob", _frame);
        Input("type 2 secret", "click OK", "click Next");
        Assert.False(Open<PasswordPrompt>());
        Assert.Contains("Choose Workspace", _frame);
    }

    [Fact]
    public void BrowseUsersFillsUser()
    {
        Open(_server);
        Input("click Next", "click 7");
        // The wizard's page draws 37 controls, so the popup's first user button is control 38.
        Assert.Contains("== Popup ==\n38 Button: bob\n", _frame);
        Input("click bob");
        // Picking a user closes the popup and puts that name into the user field.
        Assert.False(Open<UnityEditor.PopupWindow>());
        Assert.Contains("6 TextField: bob\n", _frame);
    }

    [Fact]
    public void CreatesANewUserAndLogsInAsIt()
    {
        Open(_server);
        // The confirm password "Secret12" differs from "Secret123", so creation is refused.
        // Clearing the full name is refused next, and the page stays on Log In.
        Input("click Next", "click 10", "type 13 alice", "type 18 Alice", "type 23 Secret123", "type 24 Secret12", "type 29 a@example.com", "click Next");
        Assert.Contains("Can't create new user: Passwords do not match", _out.ToString());
        Input("type 24 Secret123", "type 18 ", "click Next");
        Assert.Contains("Can't create new user: FullName must not be empty", _out.ToString());
        Assert.Contains("1 Label: Log In\n", _frame);

        Input("type 18 Alice", "click Next");
        Assert.Contains("User Saved: ", _out.ToString());
        Assert.Contains("Choose Workspace", _frame);
        // The created user becomes the wizard's connection user.
        Assert.Equal("alice", ConnectionWizard.Window.Cfg.User);
    }

    [Fact]
    public void ChoosesAnExistingWorkspace()
    {
        LogIn("secret");
        Assert.Contains("7 TextField: bob_ws\n", _frame);
        Input("click Next");
        Assert.Contains("Setup is now complete", _frame);

        // An unknown workspace name keeps the wizard on the Choose Workspace page and shows a
        // dialog.
        Input("click Back", "type 7 nope", "click Next");
        Assert.Contains("Missing Workspace: Workspace nope does not exist", _out.ToString());
        Assert.Contains("Choose Workspace", _frame);
    }

    [Fact]
    public void BrowseWorkspacesFillsWorkspace()
    {
        LogIn("secret");
        Input("click 8");
        Assert.Contains("== Popup ==\n30 Button: bob_ws\n31 Button: bob_other\n", _frame);
        Input("click bob_other");
        Assert.Contains("7 TextField: bob_other\n", _frame);
    }

    [Fact]
    public void CreatesANewWorkspace()
    {
        LogIn("secret");
        // A root of /elsewhere does not hold the project, and an existing name is refused. The
        // parent of _root with a new name is accepted and saved on the server.
        Input("click 9", "type 19 /elsewhere", "click Next");
        Assert.Contains("Workspace Error: Workspace Root does not contain the project directory", _out.ToString());
        Input("type 12 bob_ws", "type 19 " + Path.GetDirectoryName(_root), "click Next");
        Assert.Contains("Workspace Error: A Workspace named bob_ws already exists", _out.ToString());

        Input("type 12 bob_new", "click Next");
        Assert.Contains("Setup is now complete", _frame);
        Client client = Connect().GetClient("bob_new");
        Assert.Equal(("bob", Path.GetDirectoryName(_root)), (client.OwnerName, client.Root));
    }

    [Theory]
    [InlineData(Config.SaveSettingsMode.Registry)]
    [InlineData(Config.SaveSettingsMode.ConfigAsset)]
    public void SaveSettingsWritesThemAndCloses(Config.SaveSettingsMode mode)
    {
        LogIn("secret");
        Input("click Next");
        // The mode is set on the last page, just before saving, so it decides where the settings
        // go.
        Config.SaveMode = mode;
        Input("click Save Settings");
        Assert.False(Open<ConnectionWizard>());
        Assert.Equal(mode == Config.SaveSettingsMode.ConfigAsset, File.Exists("Assets/P4ConnectConfig.asset"));
        Assert.DoesNotContain("secret", mode == Config.SaveSettingsMode.ConfigAsset ? File.ReadAllText("Assets/P4ConnectConfig.asset") : "");

        // On reading back, the password comes from EditorPrefs in both modes, and the mode comes
        // from whether the asset file exists.
        ConnectionConfig saved = NewConfig().DefaultConnection;
        Assert.Equal(("bob_ws", "secret"), (saved.Workspace, saved.Password));
        Assert.Equal(mode, Config.SaveMode);
    }

    [Fact]
    public void OkChecksTheSettings()
    {
        LogIn("secret");
        Input("click Next", "click OK");
        Assert.True(Config.Valid);

        // The password changes on the server after the first OK, so the second OK's check fails.
        Connect().UpdateUser(new User { Id = "bob", Password = "changed" });
        Input("click OK");
        Assert.False(Config.Valid);
    }

    [Fact]
    public void BackWalksThePagesBackAndCancelCloses()
    {
        LogIn("secret");
        Input("click Back");
        Assert.Contains("1 Label: Log In\n", _frame);
        Input("click Back", "click Back");
        Assert.Contains("Welcome to the P4Connect Setup Wizard", _frame);
        Input("click Back");
        Assert.False(Open<ConnectionWizard>());

        Open(_server);
        Input("click Cancel");
        Assert.False(Open<ConnectionWizard>());
        Open(_server);
        // Closing through the static method works with no click.
        ConnectionWizard.CloseWindows();
        Assert.False(Open<ConnectionWizard>());
    }

    [Fact]
    public void ServerAddressAndPathRules()
    {
        Assert.Equal("tcp:host:1666", ConnectionConfig.ServerFromPieces("tcp", "host", "1666"));
        Assert.Equal("host:1666", ConnectionConfig.ServerFromPieces("", "host", "1666"));
        Config.ServerURI = "host:1666";
        ConnectionConfig cfg = new ConnectionConfig(true);
        // FromConfig splits "::host:1666" into "", "", "host", "1666" and takes the last three
        // pieces, so a missing protocol is empty.
        Assert.Equal(("", "host", "1666"), (cfg.Protocol, cfg.Host, cfg.Port));

        // A trailing slash on the parent still gives the relative path ".", so the folder counts
        // as itself.
        Assert.True(Utils.IsDirOrValidSubDirectoryOf("/a/b", "/a/b/"));
        Assert.True(Utils.IsDirOrValidSubDirectoryOf("/a/b/c", "/a"));
        // The relative path is "../bc", so a shared name prefix is not enough.
        Assert.False(Utils.IsDirOrValidSubDirectoryOf("/a/bc", "/a/b"));
        Assert.False(Utils.IsDirOrValidSubDirectoryOf("/a", "/a/b"));
    }
}
