using System;
using System.Reflection;

namespace Helpers
{
    public partial class Record
    {
        private static int hooked;

        /// <summary>
        /// The start-up hook the static constructors call: once per process, resolves a request for an
        /// assembly by name with the copy already loaded.
        /// </summary>
        internal static void Initialize()
        {
            if (System.Threading.Interlocked.Exchange(ref hooked, 1) != 0)
            {
                return;
            }
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var name = new AssemblyName(args.Name).Name;
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.GetName().Name == name)
                    {
                        return assembly;
                    }
                }
                return null;
            };
        }

        internal static byte[] ComputeHash<T0, T1>(T1 hasher, T0 stream, int key1, int key2) where T0 : System.IO.Stream where T1 : System.Security.Cryptography.HashAlgorithm
        {
            if ((key1 ^ key2) != 39)
            {
                return null;
            }
            return hasher.ComputeHash(stream);
        }

        internal static System.Drawing.Color MakeColor(int red, int green, int blue, int key1, int key2)
        {
            if ((key1 ^ key2) != 93)
            {
                return default(System.Drawing.Color);
            }
            return System.Drawing.Color.FromArgb(red, green, blue);
        }

        internal static int ReadTimePart(ref DateTime time, int key1, int key2)
        {
            if ((key1 ^ key2) != 73)
            {
                return 0;
            }
            return time.Second;
        }
    }
}
