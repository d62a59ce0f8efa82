/*
 * Reads and edits XML configuration files by XPath. Methods taking a file path load it with
 * external resolution turned off and locate a parent element with SelectSingleNode. A KeyExists
 * overload then checks that the wanted attribute is present among its direct children, and the
 * method reads or rewrites those children, saving back to the same file. The KeyExists overloads
 * chain from file to document to node.
 */
using System;
using System.Xml;

namespace Zalviria.Win.Core.Utilities
{
    /// <summary>
    /// Config utility.
    /// </summary>
    public static class ConfigUtility
    {
        /// <summary>
        /// Checks if a key exists.
        /// </summary>
        public static bool KeyExists(string file, string xpath, string key, string value)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // No resolver means DTDs and external entities referenced by the file are not fetched
            // while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(file);

            return KeyExists(xmlDoc, xpath, key, value);
        }

        /// <summary>
        /// Checks if a key exists.
        /// </summary>
        public static bool KeyExists(XmlDocument xmlDoc, string xpath, string key, string value)
        {
            // SelectSingleNode returns only the first match; if nothing matches it returns null,
            // and the node overload's enumeration then throws NullReferenceException.
            XmlNode node = xmlDoc.SelectSingleNode(@xpath);

            return KeyExists(node, key, value);
        }

        /// <summary>
        /// Checks if a key exists.
        /// </summary>
        public static bool KeyExists(XmlNode xmlNode, string key, string value)
        {
            // Enumerating a node visits only its direct children, not deeper descendants; the
            // attribute value must match exactly, case included.
            foreach (XmlNode node in xmlNode)
            {
                if (node.Attributes != null && node.Attributes[key] != null && node.Attributes[key].Value == value) return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if a key exists.
        /// </summary>
        public static bool KeyExists(XmlDocument xmlDoc, string xpath, string key)
        {
            XmlNode node = xmlDoc.SelectSingleNode(@xpath);

            return KeyExists(node, key);
        }

        /// <summary>
        /// Checks if a key exists.
        /// </summary>
        public static bool KeyExists(XmlNode xmlNode, string key)
        {
            foreach (XmlNode node in xmlNode)
            {
                // Comments and text nodes have no attribute collection, so they are passed over;
                // any child element carrying an attribute with this name counts, whatever its
                // value.
                if (node.Attributes == null) continue;

                foreach (XmlAttribute attr in node.Attributes)
                {
                    if (attr.Name == key) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Updates a key.
        /// </summary>
        public static void UpdateKey(string file, string xpath, string key, string value)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(file);

            // The path is anchored under the root element: "appSettings" and "/appSettings" both
            // become "configuration/appSettings", while a path already starting with configuration
            // is kept.
            if (!xpath.StartsWith("configuration"))
            {
                if (!xpath.StartsWith("/"))
                    xpath = "configuration/" + xpath;
                else
                    xpath = "configuration" + xpath;
            }

            XmlNode node = xmlDoc.SelectSingleNode(@xpath);
            // The check passes if any one child has the attribute, but the loop below writes to
            // every non-comment child, so each of them must carry it or the assignment throws
            // NullReferenceException.
            if (!KeyExists(node, key)) throw new ArgumentException(string.Format("Key \"{0}\" does not exist in the configuration.", key), "Key");

            // Every entry under the node receives the same value; for example key "value" on
            // appSettings sets the value attribute of all its add elements.
            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == System.Xml.XmlNodeType.Comment) continue;

                childNode.Attributes[key].Value = value;
            }

            // Save overwrites the loaded file in place.
            xmlDoc.Save(file);
        }

        /// <summary>
        /// Updates a base address of the service.
        /// </summary>
        public static void UpdateServiceBaseAddress(string file, string value)
        {
            // The path reaches the first service's host base addresses, and every non-comment
            // child there gets the new baseAddress.
            string xpath = @"configuration/system.serviceModel/services/service/host/baseAddresses";
            string key = "baseAddress";

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(file);

            XmlNode node = xmlDoc.SelectSingleNode(@xpath);
            if (!KeyExists(xmlDoc, xpath, key)) throw new ArgumentException(string.Format("Key \"{0}\" does not exist in the configuration.", key), "BaseAddress");

            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == System.Xml.XmlNodeType.Comment) continue;

                childNode.Attributes[key].Value = value;
            }

            xmlDoc.Save(file);
        }

        /// <summary>
        /// Updates a connection string.
        /// </summary>
        public static void UpdateConnectionString(string file, string name, string value)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(file);

            string xpath = @"configuration/connectionStrings";
            string key = "name";
            string keyValue = "connectionString";

            XmlNode node = xmlDoc.SelectSingleNode(@xpath);
            // Entries are matched by their name attribute; the loop reads that attribute from each
            // non-comment child, so every child must have one. Duplicate names are all updated.
            if (!KeyExists(node, key, name)) throw new ArgumentException(string.Format("Connection string \"{0}\" does not exist in the configuration.", name), "Name");

            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == System.Xml.XmlNodeType.Comment) continue;

                if (childNode.Attributes[key].Value == name)
                {
                    childNode.Attributes[keyValue].Value = value;
                }
            }

            xmlDoc.Save(file);
        }

        /// <summary>
        /// Gets the value of a connection string.
        /// </summary>
        public static string GetConnectionString(string file, string name)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(file);

            string xpath = @"configuration/connectionStrings";
            string key = "name";
            string keyValue = "connectionString";

            XmlNode node = xmlDoc.SelectSingleNode(@xpath);
            if (!KeyExists(node, key, name)) throw new ArgumentException(string.Format("Connection string \"{0}\" does not exist in the configuration.", name), "Name");

            string value = string.Empty;

            // If several entries share the name, the last one's connectionString wins; the
            // existence check above guarantees at least one match.
            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == System.Xml.XmlNodeType.Comment) continue;

                if (childNode.Attributes[key].Value == name)
                {
                    value = childNode.Attributes[keyValue].Value;
                }
            }

            return value;
        }
    }
}
