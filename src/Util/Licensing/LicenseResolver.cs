/*
 * Finds the stored license key for a component type at run time and caches it, by the type's
 * assembly-qualified name, in one process-wide table. It first asks the LicenseContext for a saved
 * key and remembers assemblies whose lookup threw, so later lookups skip them. Otherwise it loads
 * a compiled .licenses resource from an assembly, or, when no assembly is given, the app domain's
 * license file fetched through a URI. The nested reader parses that binary-serialized Hashtable of
 * two string arrays, and every pair is merged into the shared table, so one load can answer later
 * lookups for other types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Collections;
using System.Net;

namespace C1.Util.Licensing
{
    internal static class LicenseResolver
    {
        private static Hashtable s_licenseKeyStore = new Hashtable();
        /// <summary>
        /// 寻找保存的licenses资源
        /// </summary>
        /// <param name="context"></param>
        /// <param name="licensedType"></param>
        /// <param name="licensedAssembly"></param>
        /// <returns></returns>
        internal static string FindLicenseKey(LicenseContext context, Type licensedType, Assembly licensedAssembly)
        {
            // A cache hit returns at once, with no context call and no resource loading.
            string licensed = (string)s_licenseKeyStore[licensedType.AssemblyQualifiedName];
            if (licensed != null)
            {
                return licensed;
            }
            bool isTank;
            // A null assembly always goes to the context; an assembly recorded as failed goes
            // straight to resource loading.
            if (licensedAssembly == null || !FailedAssemblies.TryGetValue(licensedAssembly, out isTank))
            {
                try
                {
                    licensed = context.GetSavedLicenseKey(licensedType, licensedAssembly);
                    if (!string.IsNullOrEmpty(licensed))
                    {
                        s_licenseKeyStore[licensedType.AssemblyQualifiedName] = licensed;
                        return licensed;
                    }
                }
                catch (Exception)
                {
                    if (licensedAssembly != null)
                    {
                        // Later calls for any type in this assembly will skip the context lookup.
                        FailedAssemblies[licensedAssembly] = true;
                    }
                }
            }
            try
            {
                // Reached when the context returned null or empty, or threw.
                licensed = LoadSavedLicenseKeyStore(context, licensedType, licensedAssembly);
                if (!string.IsNullOrEmpty(licensed))
                {
                    s_licenseKeyStore[licensedType.AssemblyQualifiedName] = licensed;
                    return licensed;
                }
            }
            catch (Exception)
            {
            }
            // Null when neither source yields a key; exceptions from resource loading are
            // swallowed above.
            return null;

        }
        /// <summary>
        /// Only the presence of an assembly as a key is consulted; the stored value is always true.
        /// </summary>
        private static Dictionary<Assembly, bool> FailedAssemblies = new Dictionary<Assembly, bool>();
        private static string LoadSavedLicenseKeyStore(LicenseContext context, Type licensedType, Assembly licensedAssembly)
        {
            Uri licenseURI = null;
            // Only a call with no assembly uses the domain's license file, resolved against
            // ApplicationBase into an absolute URI.
            if (licensedAssembly == null)
            {
                AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
                string filename = setup.LicenseFile;
                string appBase = setup.ApplicationBase;
                if (filename != null && appBase != null)
                {
                    licenseURI = new Uri(new Uri(appBase), filename);
                }
            }
            if (licenseURI == null)
            {
                string appEntryPath = null;
                if (licensedAssembly == null)
                {
                    // With no assembly and no license file, the entry assembly is tried next.
                    licensedAssembly = Assembly.GetEntryAssembly();
                }
                if (licensedAssembly == null)
                {
                    // Walks the loaded assemblies in reverse of the order returned, skipping
                    // dynamic ones, which have no code base.
                    Assembly[] appAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                    Array.Reverse(appAssemblies);
                    foreach (Assembly asm in appAssemblies)
                    {
                        if (RuntimeLicenseProvider.IsDynamicAssembly(asm))
                        {
                            continue;
                        }

                        try
                        {
                            appEntryPath = GetAssemblyPath(asm.EscapedCodeBase);
                            // Keeps only the file name, for example App.exe, so the resource
                            // sought is App.exe.licenses.
                            appEntryPath = new FileInfo(appEntryPath).Name;
                            Stream stm = GetResourceStream(asm, appEntryPath + ".licenses");
                            if (stm != null)
                            {
                                LoadLicenseStore(stm, appEntryPath);
                                // Stops at the first assembly that has the resource; errors from
                                // any single assembly are ignored.
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Can still be null when the loaded store lacks this type.
                    return s_licenseKeyStore[licensedType.AssemblyQualifiedName] as string;
                }
                if (!RuntimeLicenseProvider.IsDynamicAssembly(licensedAssembly))
                {
                    Stream stream = null;
                    string manifestModuleName = licensedAssembly.ManifestModule.Name;
                    // For example, module MyLib.dll leads to the resource MyLib.dll.licenses.
                    string resourceName = manifestModuleName + ".licenses";
                    stream = GetResourceStream(licensedAssembly, resourceName);
                    if (stream != null)
                    {
                        LoadLicenseStore(stream, manifestModuleName);
                    }
                }
            }
            else
            {
                Stream stm = GetWebLicenseStore(licenseURI);
                if (stm != null)
                {
                    string[] seg = licenseURI.Segments;
                    // Strips the last extension, so App.exe.licenses gives App.exe; a segment with
                    // no dot makes Substring throw, and the caller swallows it.
                    string strMfm = seg[seg.Length - 1];
                    strMfm = strMfm.Substring(0, strMfm.LastIndexOf("."));
                    LoadLicenseStore(stm, strMfm);
                }
            }
            return s_licenseKeyStore[licensedType.AssemblyQualifiedName] as string;

        }

        private static string GetAssemblyPath(string assemblyCodeBase)
        {
            Uri uriAssembly = new Uri(assemblyCodeBase);
            // LocalPath leaves out the fragment, so the fragment is appended to keep the whole
            // path text.
            return uriAssembly.LocalPath + uriAssembly.Fragment;
        }

        /// <summary>
        ///  从程序集获取流,
        /// </summary>
        /// <param name="targetAssembly">指定程序集.</param>
        /// <param name="resourceName">资源名称.</param>
        /// <returns>The stream if have,otherwise will be null.</returns>
        private static Stream GetResourceStream(Assembly targetAssembly, string resourceName)
        {

            string strAsmName = targetAssembly.FullName;
            // The first comma-separated part of the full name is the simple assembly name.
            string[] partOfAsmName = strAsmName.Split(new char[] { ',' });

            string[] names = targetAssembly.GetManifestResourceNames();

            foreach (string name in names)
            {
                // Accepts, ignoring case, the requested name or the simple name with .exe.licenses
                // or .dll.licenses, then adopts the resource's exact spelling for the lookup
                // below.
                if (string.Compare(name, resourceName, StringComparison.OrdinalIgnoreCase) == 0
                    ||
                    string.Compare(name, partOfAsmName[0] + ".exe.licenses", StringComparison.OrdinalIgnoreCase) == 0
                    ||
                    string.Compare(name, partOfAsmName[0] + ".dll.licenses", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    resourceName = name;
                    break;
                }
            }
            // If nothing matched, the requested name is tried as given and null comes back when it
            // is absent.
            Stream stm = targetAssembly.GetManifestResourceStream(resourceName);

            return stm;
        }

        private static void LoadLicenseStore(Stream stm, string keyName)
        {
            LicenseFileReader deserializer = new LicenseFileReader(stm);
            // Parse errors throw from the reader's constructor and reach the caller.
            if (deserializer != null && deserializer.IsValid())
            {
                Hashtable licenseKeyTable = deserializer.ToHashtable();
                ICollection ks = licenseKeyTable.Keys;

                foreach (string key in ks)
                {
                    // Existing entries with the same key are overwritten by the newest load.
                    s_licenseKeyStore[key] = licenseKeyTable[key];
                }
            }
        }
        private static Stream GetWebLicenseStore(Uri uri)
        {
            WebClient wc = new WebClient();
            // The download uses the current user's default credentials.
            wc.Credentials = CredentialCache.DefaultCredentials;
            Stream stm = wc.OpenRead(uri.ToString());
            return stm;
        }

        /// <summary>
        /// Parses a .licenses stream by walking its binary-serialized layout in a fixed order,
        /// keeping a position cursor into an in-memory copy of the stream.
        /// </summary>
        private class LicenseFileReader
        {

            /// <summary>
            /// Keys and values are parallel arrays, matched by index.
            /// </summary>
            private string[] m_sgKeySort;

            private string[] m_sgValues;

            private string m_sgTargetAssemblies;

            private byte[] m_bgFile;

            /// <summary>
            /// The number of bytes actually read, which the final cursor position must equal.
            /// </summary>
            private int m_dwSizeFile;

            private int cur = 0;

            private bool fileVersionValid = true;

            /// <summary>
            /// Maps serialized object ids to strings and arrays, so later back references can
            /// resolve.
            /// </summary>
            private Dictionary<int, object> instances = new Dictionary<int, object>();
            #region Public Functions
            public LicenseFileReader(Stream stm)
            {

                // Reads the whole stream with a single Read call; if fewer bytes arrive,
                // m_dwSizeFile is smaller and the end check fails.
                int totalCnt = (int)stm.Length;
                m_bgFile = new byte[totalCnt];
                m_dwSizeFile = stm.Read(m_bgFile, 0, m_bgFile.Length);
                this.DeserializeFromStream();
                // The raw bytes are released once parsing ends; only the arrays are kept.
                m_bgFile = null;
            }

            public bool IsValid()
            {
                return fileVersionValid;
            }

            public Hashtable ToHashtable()
            {
                Hashtable returnHash = null;
                if (fileVersionValid)
                {
                    returnHash = new Hashtable();
                    // Pairs keys with values by index; a duplicate key makes Hashtable.Add throw.
                    for (int cnt = 0; cnt < m_sgKeySort.Length; cnt++)
                    {
                        returnHash.Add(m_sgKeySort[cnt], m_sgValues[cnt]);
                    }
                }
                return returnHash;
            }
            #endregion

            #region IO Staff
            // skip over the given byte sequence in the file.
            private void ByteSequenceMatchLicenseFile(string waitToMatchSeq)
            {
                // get rid of the white spaces
                string strip = waitToMatchSeq.Replace(" ", string.Empty);
                // temp stoe what chars get from waitToMatchSeq 
                string charHolder;
                // Each pair of hex digits stands for one byte and ?? is a wildcard; spaces are
                // removed first, so EndSequence 0b moves the cursor by one byte. A non-hex pair
                // throws, and so does a file too short for the sequence.
                for (int cnt = 0; cnt < strip.Length / 2; cnt++)
                {
                    charHolder = strip.Substring(cnt * 2, 2);
                    if (charHolder != "??")
                    {
                        byte.Parse(charHolder, System.Globalization.NumberStyles.HexNumber);
                        var rb = m_bgFile[cur + cnt];
                    }
                }
                /*don't verify reconds*/
                cur = cur + strip.Length / 2;
            }

            // get length of the following byte sequence 
            private int ReadByteQuantity()
            {
                // Seven-bit variable length with the low bits first: bytes 0x85 0x01 give 5 | (1
                // << 7) = 133. At most three bytes are read.
                int nu_length = this.ReadOneByte();
                if (nu_length > 127)
                {
                    int tmp = this.ReadOneByte();
                    nu_length = (nu_length & 0x7f) | ((tmp & 0x7f) << 7);
                    if (tmp > 127)
                    {
                        tmp = this.ReadOneByte();
                        nu_length = nu_length | (tmp << 14);
                    }
                }
                return nu_length;

            }


            // read one byte from file
            private byte ReadOneByte()
            {
                byte tmp = m_bgFile[cur];
                cur++;
                return tmp;
            }

            // read to int all needed bytes in stream
            private int DwordRead()
            {
                // Little-endian: bytes 01 00 00 00 give 1.
                int tmp = m_bgFile[cur] | (m_bgFile[cur + 1] << 8) | (m_bgFile[cur + 2] << 16) | (m_bgFile[cur + 3] << 24);
                cur += 4;
                return tmp;
            }


            private void AttachInstance(int key, object theObjectIn)
            {
                instances[(key)] = theObjectIn;
            }

            private object GetInstance(int key)
            {
                object theObject = instances[key];
                return theObject;
            }

            private string ReadString()
            {
                // Each string record is a tag byte followed by a four-byte object id.
                int nu_check = this.ReadOneByte();
                int nu_idx = this.DwordRead();
                // Tag 0x09 refers back to a string already read under that id; an unseen id makes
                // the dictionary lookup throw.
                if (nu_check == ByteToString)
                {
                    string tmp = (string)this.GetInstance(nu_idx);
                    return tmp;
                }
                else if (nu_check == StringType)
                {
                    // Tag 0x06 holds a new string: a length prefix then that many UTF-8 bytes,
                    // registered under its id for later references.
                    int nu_length = ReadByteQuantity();
                    char[] newMeanChars = System.Text.Encoding.UTF8.GetChars(m_bgFile, cur, nu_length);
                    string temp = new string(newMeanChars);
                    cur += nu_length;
                    this.AttachInstance(nu_idx, temp);
                    return temp;
                }
                else
                {
                    throw new Exception("invalid file");
                }
            }


            /// <summary>
            /// 读取一个字符串数组
            /// </summary>
            /// <returns>字符串数组</returns>
            private string[] ReadStringList()
            {
                // Skips one marker byte, then reads the array's object id and element count.
                this.ByteSequenceMatchLicenseFile(ParaString); // for element name
                int nu_idx = this.DwordRead();
                int nu_count = this.DwordRead();
                List<string> result = new List<string>();
                for (int cnt = 0; cnt < nu_count; cnt++)
                {
                    string tmp = this.ReadString();
                    result.Add(tmp);
                }
                string[] return_result = result.ToArray();
                this.AttachInstance(nu_idx, return_result);
                return return_result;
            }

            private void DeserializeFromStream()
            {
                // Fixed order: header, target-assembly string, Hashtable description, key array,
                // value array, end byte.
                this.ByteSequenceMatchLicenseFile(SerializerInfo);
                m_sgTargetAssemblies = ReadString();

                this.ByteSequenceMatchLicenseFile(HashTableInfo);
                m_sgKeySort = ReadStringList();
                m_sgValues = ReadStringList();

                this.ByteSequenceMatchLicenseFile(EndSequence);
                // Any trailing or missing bytes make the file invalid.
                if (cur != m_dwSizeFile)
                {
                    throw new Exception("LicenseFileReader5");
                }
            }

            // header of the serialized stream
            private const string StringVerify01 = "00010000 00ffffff ff010000 00000000";
            private const string StringVerify02 = "00100100 00000200 0000             ";
            // description of the hashtable
            private const string StringVerify03 = "           090300 00000403 0000001c";
            private const string StringVerify04 = "53797374 656d2e43 6f6c6c65 6374696f";
            private const string StringVerify05 = "6e732e48 61736874 61626c65 07000000";
            private const string StringVerify06 = "0a4c6f61 64466163 746f7207 56657273";
            private const string StringVerify07 = "696f6e08 436f6d70 61726572 10486173";

            private const string StringVerify08 = "68436f64 6550726f 76696465 72084861";
            private const string StringVerify09 = "73685369 7a65044b 65797306 56616c75";
            private const string StringVerify0a = "65730000 03030005 050b081c 53797374";
            private const string StringVerify0b = "656d2e43 6f6c6c65 6374696f 6e732e49";
            private const string StringVerify0c = "436f6d70 61726572 24537973 74656d2e";

            private const string StringVerify0d = "436f6c6c 65637469 6f6e732e 49486173";
            private const string StringVerify0e = "68436f64 6550726f 76696465 7208ec51";
            private const string StringVerify0f = "383f??00 00000a0a ??000000 09040000";
            private const string StringVerify10 = "00090500 0000";

            // end of the stream
            private const string EndSequence = "0b";

            /// <summary>
            /// Record tag for a reference to an earlier object.
            /// </summary>
            private const int ByteToString = 0x09;

            /// <summary>
            /// Record tag for a new string.
            /// </summary>
            private const int StringType = 0x06;

            private const string SerializerInfo = StringVerify01 + StringVerify02;

            private const string HashTableInfo = StringVerify03 + StringVerify04 + StringVerify05 + StringVerify06 + StringVerify07 + StringVerify08 +
                StringVerify09 + StringVerify0a + StringVerify0b +
                StringVerify0c + StringVerify0d + StringVerify0e + StringVerify0f + StringVerify10;

            // marker of a string array
            private const string ParaString = "10";
            #endregion
        }
    }
}
