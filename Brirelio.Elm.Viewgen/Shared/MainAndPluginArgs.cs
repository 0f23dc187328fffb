using System;

namespace Brirelio.Elm.Viewgen.Shared
{
    public class MainAndPluginArgs
    {
        /// <summary>
        /// Main args
        /// </summary>
        public String[] MainArgs;

        /// <summary>
        /// Plugin args
        /// </summary>
        public String[] PluginArgs;

        public MainAndPluginArgs()
        {
            // Empty arrays let the Contains methods run before any arguments are set.
            this.PluginArgs = new String[0];
            this.MainArgs = new String[0];
        }

        /// <returns>true if the given string is contained within the main arguments otherwise false</returns>
        public bool MainArgsContains(String value)
        {
            foreach (var mainArg in this.MainArgs)
            {
                // Comparison is exact and case-sensitive.
                if (mainArg.Equals(value))
                {
                    return true;
                }
            }

            return false;
        }


        /// <returns>true if the given string is contained within the plugin arguments otherwise false</returns>
        public bool PluginArgsContains(String value)
        {
            foreach (var pluginArg in PluginArgs)
            {
                if (pluginArg.Equals(value))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
