/*
 * Looks up display text by key in a JSON object of string pairs embedded in the assembly. Callers
 * share one instance, load a language file, then call Get.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;

namespace RFIDLabel.Commands
{
    public class LocalMsgManager
    {
        /// <summary>
        /// Created on first access to Instance and then reused for every later call.
        /// </summary>
        private static LocalMsgManager _instance = null;
        public static LocalMsgManager Instance
        {
            get
            {
                if (_instance == null) _instance = new LocalMsgManager();
                return _instance;
            }
        }

        private Dictionary<string, string> _msgDict = new Dictionary<string, string>();

        /// <summary>
        /// Reads the resource named RFIDLabel.Language plus fileName and replaces the whole table
        /// with its contents. If no such resource exists, the previous table stays.
        /// </summary>
        public void LoadLanguage(string fileName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            string resourceName = "RFIDLabel.Language." + fileName;
            
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        // Assuming simple dictionary structure: { "Key": "Value", ... }
                        _msgDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
                    }
                }
            }
        }

        /// <summary>
        /// Before any language is loaded the table is empty, so every key comes back unchanged.
        /// </summary>
        public string Get(string key)
        {
            if (_msgDict.TryGetValue(key, out string value))
            {
                return value;
            }
            return key; // Fallback to key if not found
        }
    }
}
