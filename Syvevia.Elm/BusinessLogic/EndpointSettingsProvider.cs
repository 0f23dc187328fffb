/*
 * Loads and saves endpoint settings as XML files beside the running assembly, one file per
 * EndpointSettingsType, named Endpoint plus the type name plus .xml. The current type comes from
 * the application settings.
 */
using System.IO;
using Syvevia.Elm.Entities;
using System.Xml.Serialization;
using System.Reflection;

namespace Syvevia.Elm.BusinessLogic
{
    public static class EndpointSettingsProvider
    {
        public static EndpointSettings LoadCurrentEndpointSettings()
        {
            // Enum parsing is case-sensitive here and throws if the configured name is not an
            // EndpointSettingsType member.
            var type = (EndpointSettingsType)EndpointSettingsType.Parse(typeof(EndpointSettingsType), global::Syvevia.Elm.Properties.Settings.Default.EndpointType);
            return LoadEndpointSettings(type);
        }

        public static EndpointSettings LoadEndpointSettings(EndpointSettingsType type)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(EndpointSettings));
            using (var readerStream = File.Open(DetermineEndpointSettingsFile(type), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return serializer.Deserialize(readerStream) as EndpointSettings;
            }
        }

        public static void SaveEndpointSettings(EndpointSettings settings)
        {
            if (settings == null)
            {
                throw new System.ArgumentNullException("settings");
            }

            XmlSerializer serializer = new XmlSerializer(typeof(EndpointSettings));
            // The target file is chosen by the settings' own type, and FileMode.Create replaces
            // any existing contents.
            using (var stream = File.Open(DetermineEndpointSettingsFile(settings.EndpointSettingsType), FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                serializer.Serialize(stream, settings);
            }
        }

        /// <summary>
        /// For example, a type member X maps to EndpointX.xml in the assembly's directory.
        /// </summary>
        private static string DetermineEndpointSettingsFile(EndpointSettingsType type)
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Endpoint" + type.ToString() + ".xml");
        }
    }
}
