/*
 * Runs each server query or update on its own short connection: every public call except
 * PromptForPassword goes through Run, which builds a fresh Repository for cfg.Server, sets
 * cfg.User, connects, runs one callback and disconnects. A P4Exception turns into false or null
 * for the caller, and its message goes to the TestResult when one is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Perforce.P4;
using UnityEditor;

namespace P4Connect
{
    /// <summary>
    /// The server's calls, each on a connection to cfg.Server as cfg.User.
    /// A failure is reported to the TestResult with the server's message; any callback may be null.
    /// </summary>
    public class VerifySettings
    {
        public delegate void TestResult(bool result, String info);
        public delegate void ServerInfoResult(bool result, ConnectionConfig cfg, String message);

        /// <summary>
        /// Only P4Exception is caught; any other exception from connecting or from the callback
        /// reaches the caller, after the finally block has disconnected.
        /// </summary>
        private static T Run<T>(ConnectionConfig cfg, TestResult response, Func<Repository, T> call)
        {
            Repository repository = new Repository(new Server(new ServerAddress(cfg.Server)));
            try
            {
                repository.Connection.UserName = cfg.User;
                repository.Connection.Connect();
                return call(repository);
            }
            catch (P4Exception ex)
            {
                if (response != null)
                {
                    response(false, ex.Message);
                }
                // This is false for the bool checks and null for users, clients and lists, which
                // is why the popups fall back to an empty list.
                return default(T);
            }
            finally
            {
                repository.Connection.Disconnect();
            }
        }

        private static void Save(ConnectionConfig cfg, TestResult response, Action<Repository> save, String saved)
        {
            // The wrapper returns true, so a true from Run means the update ran without a
            // P4Exception. A failure has already been reported inside Run, so only success adds
            // the saved text, e.g. "User u1 saved".
            if (Run(cfg, response, repository => { save(repository); return true; }) && response != null)
            {
                response(true, saved);
            }
        }

        public static bool CheckServerUri(ConnectionConfig cfg, ServerInfoResult result)
        {
            String message = "Connected to " + cfg.Server;
            // The callback only returns true, so success means Connect worked. On failure the
            // lambda overwrites message with the server's error text, so result gets that text
            // together with false.
            bool answered = Run(cfg, (ok, info) => message = info, repository => true);
            if (result != null)
            {
                result(answered, cfg, message);
            }
            return answered;
        }

        public static bool CheckUsernamePassword(ConnectionConfig cfg)
        {
            return Run(cfg, null, repository => { repository.Connection.Login(cfg.Password); return true; });
        }

        public static void PromptForPassword()
        {
            // GetWindow reuses an open PasswordPrompt if there is one, so repeated calls do not
            // stack windows.
            PasswordPrompt.Instance = EditorWindow.GetWindow<PasswordPrompt>("Password");
        }

        public static User GetUser(ConnectionConfig cfg, String name, TestResult response)
        {
            return Run(cfg, response, repository => repository.GetUser(name));
        }

        public static void SaveUser(ConnectionConfig cfg, User user, TestResult response)
        {
            Save(cfg, response, repository => repository.UpdateUser(user), "User " + user.Id + " saved");
        }

        public static IList<User> GetUsers(ConnectionConfig cfg, TestResult response)
        {
            return Run(cfg, response, repository => repository.GetUsers());
        }

        public static bool WorkspaceExists(ConnectionConfig cfg, String name)
        {
            // Fetches every client and compares names exactly, case included. A connection failure
            // also gives false, so an unreachable server looks the same as a missing workspace.
            return Run(cfg, null, repository => repository.GetClients().Any(client => client.Name == name));
        }

        public static IList<Client> GetWorkspacesByUser(ConnectionConfig cfg, String user, TestResult response)
        {
            // Ownership is filtered here, after all clients are fetched, and ToList supplies the
            // IList that the method returns.
            return Run(cfg, response, repository => repository.GetClients().Where(client => client.OwnerName == user).ToList());
        }

        public static Client GetWorkspace(ConnectionConfig cfg, String name, TestResult response)
        {
            return Run(cfg, response, repository => repository.GetClient(name));
        }

        public static void SaveWorkspace(ConnectionConfig cfg, Client client, TestResult response)
        {
            Save(cfg, response, repository => repository.UpdateClient(client), "Workspace " + client.Name + " saved");
        }
    }
}
