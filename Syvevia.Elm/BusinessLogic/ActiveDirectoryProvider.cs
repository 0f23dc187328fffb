/*
 * Looks up one directory user by account name over LDAP and maps the first match's given name,
 * surname, telephone number and mail into a PersonalInfo. The account name is escaped before it
 * goes into the search filter, and each attribute is read through GetProperty. Any failure while
 * binding or searching surfaces as an ElmException that wraps the original error.
 */
using System;
using System.DirectoryServices;
using System.Globalization;
using System.Text;
using Syvevia.Elm.Entities;

namespace Syvevia.Elm.BusinessLogic
{
    public static class ActiveDirectoryProvider
    {
        public static PersonalInfo GetUserInformationFromActiveDirectory(string domain, string userName)
        {
            try
            {
                using (var directoryEntry = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "LDAP://{0}", domain)))
                {
                    using (var directorySearcher = new DirectorySearcher(directoryEntry))
                    {
                        directorySearcher.Filter = string.Format(CultureInfo.InvariantCulture, "(&(objectClass=user)(sAMAccountName={0}))", EscapeLdapFilterValue(userName));
                        // FindOne returns the first match or null; with no match the method falls
                        // through and returns null instead of throwing.
                        var result = directorySearcher.FindOne();
                        if (result != null)
                        {
                            var personalInfo = new PersonalInfo();
                            // A missing attribute formats as empty text, so an entry with only the
                            // surname "X" yields the name " X" with a leading space.
                            personalInfo.Name = string.Format(CultureInfo.InvariantCulture, "{0} {1}", GetProperty(result, "givenName"), GetProperty(result, "sn"));
                            personalInfo.Phone = GetProperty(result, "telephoneNumber");
                            personalInfo.Mail = GetProperty(result, "mail");
                            return personalInfo;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ElmException("Error retrieving personalisation info from the active directory.", ex);
            }
            return null;
        }

        /// <summary>
        /// Returns the first value of a multi-valued attribute as text, or null when the entry has
        /// no such attribute.
        /// </summary>
        private static string GetProperty(SearchResult result, string propertyName)
        {
            if (result.Properties.Contains(propertyName))
            {
                return result.Properties[propertyName][0].ToString();
            }

            return null;
        }

        /// <summary>
        /// Escapes the filter metacharacters backslash, asterisk, parentheses and NUL as a
        /// backslash plus two hex digits, so "a*b" becomes "a\2ab" and matches literally instead of
        /// acting as a wildcard; null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var builder = new StringBuilder();
            foreach (var character in value)
            {
                switch (character)
                {
                    case '\\':
                        builder.Append("\\5c");
                        break;
                    case '*':
                        builder.Append("\\2a");
                        break;
                    case '(':
                        builder.Append("\\28");
                        break;
                    case ')':
                        builder.Append("\\29");
                        break;
                    case '\0':
                        builder.Append("\\00");
                        break;
                    default:
                        builder.Append(character);
                        break;
                }
            }

            return builder.ToString();
        }
    }
}
