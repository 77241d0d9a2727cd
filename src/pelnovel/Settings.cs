/*
 * Stores named string, int, bool and double values as text in the appSettings section of a
 * configuration file at m_file_name. Open must run first: while no configuration is loaded, writes
 * are dropped and reads return the given default. Write either updates an existing key or adds
 * one. Save persists the changes. Doubles are stored with a period as the decimal separator
 * whatever the current culture, and are converted back on reading.
 */
using System;
using System.Configuration;

namespace pelnovel
{
    public class Settings
    {
        Configuration m_config = null;
        /// <summary>
        /// Set by check_decimal_point when the current culture formats decimals with a comma.
        /// </summary>
        bool m_bReplaceCommaWithPeriod = false;

        private string m_file_name = ResourceStringTable.LookupString(28264);
        public Settings() 
        { 
            check_decimal_point();  
        }
        public Settings(string file)  
        {
            m_file_name = file; 
            check_decimal_point();
        }
        public string FileName { get { return m_file_name; } set { m_file_name = value; } }

        public void Open()
        {
            try
            {
                ExeConfigurationFileMap configMap = new ExeConfigurationFileMap();
                configMap.ExeConfigFilename = m_file_name;
                // Opens the file at m_file_name as an application configuration, with no per-user
                // layer.
                m_config = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);
            }
            catch(Exception)
            {
                try
                {
                    // If opening fails and the file exists, it is deleted and Open retried, so the
                    // settings start empty. If the file is missing, m_config keeps its earlier
                    // value.
                    if (System.IO.File.Exists(m_file_name))
                    {
                        System.IO.File.Delete(m_file_name);
                        Open();
                    }
                }
                catch { }
            }
            
        }

        public void Save()
        {
            if (m_config != null)
            {
                try
                {
                    m_config.Save();
                }
                catch
                {
                    // A failed save, as when the file is briefly locked, is tried once more with
                    // the same values; a second failure is not caught.
                    m_config.Save();
                }
            }
        }
        public void Write(string name, string value)  { Write(name, (object)value); }
        public void Write(string name, int value)     { Write(name, (object)value.ToString()); }
        public void Write(string name, bool value)    { Write(name, (object)value.ToString()); }
        public void Write(string name, double value)  { Write(name, (object)replace_decimal_point(value)); }

        private void Write(string name, object value)
        {
            Configuration cfg = m_config;

            while (cfg != null)
            {
                // The loop body runs at most once and only guards against a missing configuration.
                KeyValueConfigurationElement element = m_config.AppSettings.Settings[name];
                if (element != null)
                {
                    element.Value = value.ToString();
                    return;
                }
                break;
            }

            if (cfg == null)
                return;

            m_config.AppSettings.Settings.Add(name, value.ToString());
        }

        public string Read(string name, string defaultValue) { return Read(name, (object)defaultValue); }
        /// <summary>
        /// int.Parse throws if the stored text is not a valid integer, and bool.Parse throws on
        /// text other than true or false.
        /// </summary>
        public int Read(string name, int defaultValue) { return int.Parse(Read(name, defaultValue.ToString())); }
        public bool Read(string name, bool defaultValue) { return bool.Parse(Read(name, defaultValue.ToString())); }
        /// <summary>
        /// In a comma culture the default 2.5 becomes "2.5"; the stored or default text "2.5" then
        /// becomes "2,5" and parses back to 2.5.
        /// </summary>
        public double Read(string name, double defaultValue) { return replace_decimal_point(Read(name, replace_decimal_point(defaultValue))); }

        private string Read(string name, object defaultValue)
        {
            Configuration cfg = m_config;
            while (cfg != null)
            {
                KeyValueConfigurationElement element = m_config.AppSettings.Settings[name];
                if (element != null)
                    return element.Value;
                break; 
            }
            return defaultValue.ToString();
        }

        void check_decimal_point()
        {
            const decimal d = 0.1m;
            // Index 1 is the character after the leading zero of the formatted 0.1, which is the
            // culture's decimal separator.
            if (d.ToString()[1] == ',')
                m_bReplaceCommaWithPeriod = true;
        }
        string replace_decimal_point(double value)
        {
            string result = value.ToString();
            while (m_bReplaceCommaWithPeriod)
            {
                result = result.Replace(',', '.');
                break;
            }
            return result;
        }
        /// <summary>
        /// Undoes replace_decimal_point(double), so text written with a period parses under the
        /// current culture.
        /// </summary>
        double replace_decimal_point(string value)
        {
            bool replace = m_bReplaceCommaWithPeriod;
            while (replace)
            {
                value = value.Replace('.', ',');
                break;
            }
            return double.Parse(value);
        }

    }
}
