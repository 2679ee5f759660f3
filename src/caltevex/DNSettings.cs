/*
 * Keeps string values as value elements under a settings root in settings.xml, each found by its
 * section and key attributes. The file lives under the user's ApplicationData folder plus
 * percorso. The bool overload of getValue reads through the string one.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace caltevex.com
{
    /// <summary>
    /// Impostazioni per sezione e chiave in un file sotto la cartella dati dell'utente, in <see cref="percorso"/>.
    /// Ogni setValue riscrive il file, ogni getValue lo rilegge.
    /// </summary>
    public sealed class DNSettings
    {
        public enum eTipoStorage
        {
            File
        }

        /// <summary>
        /// Backslashes become the platform separator; left empty, the file sits straight in
        /// ApplicationData.
        /// </summary>
        public string percorso = string.Empty;

        public DNSettings(eTipoStorage tipo)
        {
        }

        private string GetFilePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), percorso.Replace('\\', Path.DirectorySeparatorChar), "settings.xml");
        }

        private XElement Carica()
        {
            string file = GetFilePath();
            // A missing file reads as an empty root, so every getValue gives its default.
            return File.Exists(file) ? XElement.Load(file) : new XElement("settings");
        }

        private static XElement Trova(XElement radice, string key, string section)
        {
            // With duplicate section and key pairs, the first element wins.
            return radice.Elements("value").FirstOrDefault(v => (string)v.Attribute("section") == section && (string)v.Attribute("key") == key);
        }

        public string getValue(string key, string defaultValue, string section)
        {
            XElement valore = Trova(Carica(), key, section);
            // An element that exists but has no text gives an empty string, not the default.
            return valore == null ? defaultValue : valore.Value;
        }

        public bool getValue(string key, bool defaultValue, string section)
        {
            // Legge il testo scritto da bool.ToString(), "True" o "False".
            bool valore;
            return bool.TryParse(getValue(key, string.Empty, section), out valore) ? valore : defaultValue;
        }

        public void setValue(string key, string value, string section)
        {
            XElement radice = Carica();
            XElement valore = Trova(radice, key, section);
            if (valore == null)
            {
                valore = new XElement("value", new XAttribute("section", section), new XAttribute("key", key));
                radice.Add(valore);
            }

            // Null is stored as empty, which getValue then returns instead of its default.
            valore.Value = value ?? string.Empty;
            string file = GetFilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            radice.Save(file);
        }
    }
}
