using System;
using System.Collections.Generic;
using System.Linq;

namespace AlbeBex.EngineProcessor.Code.Meta
{
    /// <summary>
    /// Creates the token object for a command such as "bcsubject", from the concrete public
    /// IMetaData types of this assembly.
    /// </summary>
    public static class MetaDataFactory
    {
        private static Dictionary<string, Type> _typesByToken;

        /// <summary>
        /// Returns a new token object for the command (compared ignoring case), or null for an
        /// unknown command.
        /// </summary>
        public static IMetaData CreateMeta(string command)
        {
            Type type;
            if (command == null || !typesByToken.TryGetValue(command, out type))
            {
                return null;
            }

            return (IMetaData)Activator.CreateInstance(type);
        }

        private static Dictionary<string, Type> typesByToken
        {
            get
            {
                if (_typesByToken == null)
                {
                    _typesByToken = typeof(IMetaData).Assembly.GetTypes()
                        .Where(t => t.IsClass && t.IsPublic && !t.IsAbstract && typeof(IMetaData).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                        .ToDictionary(t => ((IMetaData)Activator.CreateInstance(t)).PostScriptToken, t => t, StringComparer.OrdinalIgnoreCase);
                }

                return _typesByToken;
            }
        }
    }
}
