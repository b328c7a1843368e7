// Stand-in for the IDE command framework of the GeneXus SDK (Artech.Common.Framework.Commands): command keys, data, status and a delegator that runs them.
using System;
using System.Collections.Generic;

namespace Artech.Common.Framework.Commands
{
    /// <summary>Names a command of a package: the package's guid and the command's name.</summary>
    public sealed class CommandKey : IEquatable<CommandKey>
    {
        public CommandKey(Guid package, string name)
        {
            Package = package;
            Name = name;
        }

        public Guid Package { get; }
        public string Name { get; }

        public bool Equals(CommandKey other) => other != null && other.Package == Package && string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase);
        public override bool Equals(object obj) => Equals(obj as CommandKey);
        public override int GetHashCode() => Package.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(Name ?? string.Empty);
        public override string ToString() => Name;
    }

    /// <summary>What a command runs on: the selection it was started from (Context) and its arguments (Parameters).</summary>
    public class CommandData
    {
        public CommandData(object context = null, params object[] parameters)
        {
            Context = context;
            Parameters = parameters ?? new object[0];
        }

        public object Context { get; }
        public object[] Parameters { get; }
    }

    public enum CommandState
    {
        Enabled,
        Disabled,
        Invisible
    }

    public class CommandStatus
    {
        public CommandState State { get; set; } = CommandState.Disabled;
    }

    public delegate bool QueryDelegate(CommandData data, ref CommandStatus status);

    /// <summary>Something the IDE asks about a command's state and asks to run it.</summary>
    public interface ICommandTarget
    {
        bool QueryState(CommandKey key, CommandData data, ref CommandStatus status);
        bool Exec(CommandKey key, CommandData data);
    }

    /// <summary>A command target that holds its commands in a table: the command's run and (optional) state query.</summary>
    public class CommandDelegator : ICommandTarget
    {
        private readonly Dictionary<CommandKey, KeyValuePair<Func<CommandData, bool>, QueryDelegate>> commands = new Dictionary<CommandKey, KeyValuePair<Func<CommandData, bool>, QueryDelegate>>();

        public void AddCommand(CommandKey key, Func<CommandData, bool> exec, QueryDelegate query = null)
        {
            commands[key] = new KeyValuePair<Func<CommandData, bool>, QueryDelegate>(exec, query);
        }

        public IEnumerable<CommandKey> Commands => commands.Keys;

        public bool Handles(CommandKey key) => commands.ContainsKey(key);

        /// <summary>The command's state; a command with no query is enabled. False when this target does not answer.</summary>
        public virtual bool QueryState(CommandKey key, CommandData data, ref CommandStatus status)
        {
            if (!commands.TryGetValue(key, out var command))
                return false;
            if (command.Value == null)
            {
                status.State = CommandState.Enabled;
                return true;
            }
            return command.Value(data, ref status);
        }

        /// <summary>Runs the command; false when this target has no such command or the command did not run.</summary>
        public virtual bool Exec(CommandKey key, CommandData data)
        {
            return commands.TryGetValue(key, out var command) && command.Key(data);
        }
    }
}
