/*
 * Keeps a static list of SQLiteCommand objects created on any connection. When a connection
 * closes, it detaches and drops the tracked commands whose connections are null or closed.
 * Initialise attaches a handler to the static SQLiteConnection.Changed event, and the list changes
 * only inside that handler.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using Common.Base;

namespace Common.Database
{
    /// <summary>
    /// SqLiteCommandのnullチェック
    /// </summary>
    public static class CSqLiteCommandConnectionHelper
    {
        private static readonly List<SQLiteCommand> OpenCommands = new List<SQLiteCommand>();
        /// <summary>
        /// Each call adds one more handler, so calling it twice records each new command twice.
        /// </summary>
        public static void Initialise()
        {
            SQLiteConnection.Changed += SqLiteConnectionOnChanged;
        }

        private static void SqLiteConnectionOnChanged(
            object sender,
            ConnectionEventArgs connectionEventArgs)
        {
            try
            {
                if (connectionEventArgs.EventType == SQLiteConnectionEventType.NewCommand)
                {
                    var cmd = connectionEventArgs.Command as SQLiteCommand;
                    // When the event carries no SQLiteCommand, nothing is tracked.
                    if (cmd != null)
                    {
                        OpenCommands.Add(cmd);
                    }
                }
                else if (connectionEventArgs.EventType == SQLiteConnectionEventType.DisposingCommand)
                {
                    var cmd = connectionEventArgs.Command as SQLiteCommand;
                    if (cmd != null)
                    {
                        OpenCommands.Remove(cmd);
                    }
                }

                if (connectionEventArgs.EventType == SQLiteConnectionEventType.Closed)
                {
                    // The loop runs over a ToList snapshot because it removes from OpenCommands,
                    // and removing from a List while enumerating it throws. Commands on
                    // connections that are still open stay in the list.
                    foreach (var cmd in OpenCommands.ToList())
                    {
                        if (cmd.Connection == null)
                        {
                            OpenCommands.Remove(cmd);
                            continue;
                        }

                        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
                        {
                            cmd.Connection = null;
                            OpenCommands.Remove(cmd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as warnings and swallowed, so the connection operation that
                // raised the event carries on.
                CLogFile.Warning($"{MethodBase.GetCurrentMethod().Name}:(){ex.Message}");
            }

        }
    }
}
