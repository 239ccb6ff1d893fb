using System;
using System.Collections.Concurrent;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick
{
    /// <summary>
    /// Hands out one instance of each hot key command type, so that a command taken here is the
    /// same key as the one stored in a device's settings.
    /// </summary>
    public class HkCommandBuilder
    {
        private readonly ConcurrentDictionary<Type, IHotKeyCommand> _commands = new ConcurrentDictionary<Type, IHotKeyCommand>();

        public T GetInstance<T>() where T : IHotKeyCommand, new()
        {
            return (T)_commands.GetOrAdd(typeof(T), type => new T());
        }

        /// <summary>
        /// Finds the command by its class name among the commands of this assembly; throws when
        /// there is none of that name.
        /// </summary>
        public IHotKeyCommand GetInstance(string commandClassName)
        {
            Type commandType = GetType().Assembly.GetTypes().FirstOrDefault(type =>
                type.Name == commandClassName && !type.IsAbstract && typeof(IHotKeyCommand).IsAssignableFrom(type));
            if (commandType == null)
            {
                throw new ArgumentException($"Hot key command '{commandClassName}' is not supported.", nameof(commandClassName));
            }

            return _commands.GetOrAdd(commandType, type => (IHotKeyCommand)Activator.CreateInstance(type));
        }
    }
}
