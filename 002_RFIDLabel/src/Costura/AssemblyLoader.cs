/*
 * Loads assemblies the runtime cannot find on its own. ResolveAssembly first returns a matching
 * assembly already loaded in the AppDomain, then looks the lowercase simple name up in the
 * embedded-resource maps, inflating ".compressed" resources and adding symbols when a symbol entry
 * exists. Names that fail are cached so later requests return null at once. Attach must be called
 * with subscribe true to hook AppDomain.AssemblyResolve, and only its first call has any effect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;

namespace Costura
{
    static class AssemblyLoader
    {
        /// <summary>
        /// nullCacheLock guards nullCache, because ResolveAssembly both reads and writes it and the
        /// resolve event can be raised on more than one thread.
        /// </summary>
        static object nullCacheLock = new object();
        static Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        /// <summary>
        /// Keys are lowercase simple names, culture-prefixed for satellites (see
        /// GetAssemblyResourceName), and values are manifest resource names; symbolNames only has
        /// entries for assemblies that ship symbols.
        /// </summary>
        static Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        static Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        /// <summary>
        /// Fills both maps before any resolve request can read them; a duplicate key passed to Add
        /// would throw and make the whole type unusable.
        /// </summary>
        static AssemblyLoader()
        {
            {
                assemblyNames.Add("costura", "costura.costura.dll.compressed");
                symbolNames.Add("costura", "costura.costura.pdb.compressed");
            }
            {
                assemblyNames.Add("exceldatareader.dataset", "costura.exceldatareader.dataset.dll.compressed");
                symbolNames.Add("exceldatareader.dataset", "costura.exceldatareader.dataset.pdb.compressed");
            }
            {
                assemblyNames.Add("exceldatareader", "costura.exceldatareader.dll.compressed");
                symbolNames.Add("exceldatareader", "costura.exceldatareader.pdb.compressed");
            }
            {
                assemblyNames.Add("icsharpcode.sharpziplib", "costura.icsharpcode.sharpziplib.dll.compressed");
            }
            {
                assemblyNames.Add("newtonsoft.json", "costura.newtonsoft.json.dll.compressed");
            }
            {
                assemblyNames.Add("uhfreader09csharp", "costura.uhfreader09csharp.dll.compressed");
            }
            {
                assemblyNames.Add("zintnetlib", "costura.zintnetlib.dll.compressed");
            }
            {
                assemblyNames.Add("zxing", "costura.zxing.dll.compressed");
            }
            {
                assemblyNames.Add("zxing.presentation", "costura.zxing.presentation.dll.compressed");
            }
        }

        /// <summary>
        /// A null culture becomes "", the same as the invariant culture's Name, so the two compare
        /// equal.
        /// </summary>
        static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }

            return culture.Name;
        }

        /// <summary>
        /// Matches on simple name and culture only, ignoring version and public key, so any loaded
        /// version satisfies the request.
        /// </summary>
        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                if (String.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return null;
        }

        /// <summary>
        /// For example, "Newtonsoft.Json, Culture=neutral" gives "newtonsoft.json", because neutral
        /// has an empty culture Name, while a "de" satellite of the same name gives
        /// "de.newtonsoft.json".
        /// </summary>
        static string GetAssemblyResourceName(AssemblyName requestedAssemblyName)
        {
            var simpleName = requestedAssemblyName.Name.ToLowerInvariant();

            var resourceName = simpleName;

            if (requestedAssemblyName.CultureInfo != null && !String.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                resourceName = (CultureToString(requestedAssemblyName.CultureInfo) + "." + simpleName).ToLowerInvariant();
            }

            return resourceName;
        }

        /// <summary>
        /// Copies in 81920-byte chunks and stops when Read returns 0, which marks the end of the
        /// stream.
        /// </summary>
        static void CopyTo(Stream source, Stream destination)
        {
            var buffer = new byte[81920];
            int read;

            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Stream is returned and must not by disposed here.")]
        static Stream LoadStream(string fullName)
        {
            var currentAssembly = Assembly.GetExecutingAssembly();

            if (fullName.EndsWith(".compressed"))
            {
                using (var stream = currentAssembly.GetManifestResourceStream(fullName))
                using (var compressStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();
                    CopyTo(compressStream, memStream);
                    memStream.Position = 0;

                    return memStream;
                }
            }

            return currentAssembly.GetManifestResourceStream(fullName);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Stream is returned and must not by disposed here.")]
        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            if (resourceNames.TryGetValue(name, out var fullName))
            {
                return LoadStream(fullName);
            }
            return null;
        }

        static byte[] ReadStream(Stream stream)
        {
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// The assembly bytes are read first; if there is no such resource it returns null before
        /// touching symbols, and symbols are only passed to Assembly.Load when a symbol stream
        /// exists.
        /// </summary>
        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var resourceName = GetAssemblyResourceName(requestedAssemblyName);

            byte[] assemblyData;
            using (var stream1 = LoadStream(assemblyNames, resourceName))
            {
                if (stream1 == null)
                {
                    return null;
                }
                assemblyData = ReadStream(stream1);
            }

            using (var stream2 = LoadStream(symbolNames, resourceName))
            {
                if (stream2 != null)
                {
                    var symbolData = ReadStream(stream2);
                    return Assembly.Load(assemblyData, symbolData);
                }
            }

            return Assembly.Load(assemblyData);
        }

        /// <summary>
        /// The order is the failure cache, then loaded assemblies, then embedded resources. Misses
        /// are cached under the full requested string, so the same name with another version string
        /// is looked up again.
        /// </summary>
        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            var requestedAssemblyName = e.Name;
            var assemblyName = new AssemblyName(requestedAssemblyName);

            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(requestedAssemblyName))
                {
                    return null;
                }
            }

            var result = ReadExistingAssembly(assemblyName);

            if (result != null)
            {
                return result;
            }

            result = ReadFromEmbeddedResources(assemblyNames, symbolNames, assemblyName);

            if (result == null)
            {
                lock (nullCacheLock)
                {
                    nullCache[requestedAssemblyName] = true;
                }
                if ((assemblyName.Flags & AssemblyNameFlags.Retargetable) != 0)
                {
                    // This requests the windows runtime directly from Windows itself, if it is a retargetable
                    // runtime.  It is required to do this, if the requested name is a .NET native WinRT component.
                    result = Assembly.Load(assemblyName);
                }
            }

            return result;
        }

        static int isAttached = 0;
        /// <summary>
        /// Interlocked.Exchange sets the flag and returns the old value, so only the first caller
        /// continues; if that call passes false, no later call can subscribe.
        /// </summary>
        public static void Attach(bool subscribe)
        {
            // Only attach once.
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            if (subscribe)
            {
                AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
            }
        }
    }
}


internal class RFIDLabel_ProcessedByFody
{
   internal const string FodyVersion = "6.9.3.0";
   internal const string Costura = "6.2.0";
}
