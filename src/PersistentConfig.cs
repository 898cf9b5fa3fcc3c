/*
 * Persists config options in per-store files under Application.persistentDataPath, each an
 * AES-encrypted JSON array of generation, version and data table. LoadOption reads or creates a
 * store the first time an option names it, caches it, and sets the option if the table holds its
 * key; SaveOption updates the cached table and rewrites the file. SuspendWrite and ResumeWrite
 * batch writes: while suspended, stores are only marked dirty.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ELMERIA;

internal class PersistentConfig : GPBase
{
    /// <summary>
    /// generation counts file writes; data maps option keys to string values.
    /// </summary>
    public class Store
    {
        public string name;
        public string version;
        public int generation;
        public Hashtable data;
        public bool dirty;
    }

    private static Dictionary<string, Store> stores = new Dictionary<string, Store> ();

    public static void SuspendWrite()
    {
        suspendCount++;
    }

    public static void ResumeWrite()
    {
        // Only the resume that brings the nested count back to zero writes the stores marked dirty
        // meanwhile.
        if(--suspendCount == 0)
        {
            WriteDirty();
        }
    }


    public static void LoadOption(ELMERIA.Config.Option option)
    {
        Store store = null;
        if(!stores.TryGetValue(option.store, out store))
        {
            String path = Application.persistentDataPath +"/" + option.store + ".store";
            if(File.Exists(path))
            {
                string json = ReadEncryptedFile(path);
                ArrayList container = JSON.JsonDecode(json) as ArrayList;
                store = new Store();
                store.name = option.store;
                // The generation must arrive boxed as a double; unboxing it straight to int would
                // throw.
                store.generation = (int)(double)container[0];
                store.version = container[1] as string;
                store.data = container[2] as Hashtable;
                stores.Add(option.store, store);
            }
            else
            {
                store = new Store();
                store.name = option.store;
                // A new store takes the client's major.minor version and generation 0, and no file
                // exists until its first save.
                store.version = ClientVersion.GetMajorMinor();
                store.generation = 0;
                store.data = new Hashtable();
                stores.Add(option.store, store);
            }
        }

        // An option with no stored key keeps its current value; stored values must be strings.
        if(store.data.ContainsKey(option.key))
        {
            option.Set((string)store.data[option.key]);
        }
    }

    private static int suspendCount = 0;

    private static void WriteStore(Store store)
    {
        if(suspendCount > 0)
        {
            store.dirty = true;
            return;
        }
        // Incremented before encoding, so a new store's first file records generation 1.
        store.generation++;

        ArrayList container = new ArrayList();
        container.Add(store.generation);
        container.Add(store.version);
        container.Add(store.data);
        string json = JSON.JsonEncode(container);
        String path = Application.persistentDataPath +"/" + store.name +".store";
        WriteEncryptedFile(json, path);
        store.dirty = false;
    }

    public static void SaveOption(ELMERIA.Config.Option option)
    {
        Store store = null;
        if(!stores.TryGetValue(option.store, out store))
        {
            // A store never loaded is skipped without error, so LoadOption for an option's store
            // must come before SaveOption.
            return;
        }
        store.data[option.key] = option.Get();
        WriteStore(store);
    }

    private static void WriteDirty()
    {
        foreach(Store store in stores.Values)
        {
            if(store.dirty)
            {
                WriteStore(store);
            }
        }
    }

    #region EncryptedStore
    /// <summary>
    /// Computed once per run as the SHA-256 of Device.UniqueId, so reading a file needs the same ID
    /// that was used to write it.
    /// </summary>
    private static byte[] _encryptionKey = null;

    private static byte[] EncryptionKey
    {
        get
        {
            if(_encryptionKey == null)
            {
                string source = Device.UniqueId;
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes (source);
                System.Security.Cryptography.SHA256Managed hashAlg = new System.Security.Cryptography.SHA256Managed ();
                _encryptionKey = hashAlg.ComputeHash (bytes);
            }
            return _encryptionKey;
        }
    }

    /// <summary>
    /// Each access builds a new AesManaged with the derived key and a fixed IV, which the caller
    /// disposes.
    /// </summary>
    private static System.Security.Cryptography.AesManaged AES
    {
        get
        {
            return new System.Security.Cryptography.AesManaged ()
            {
                Key = EncryptionKey,
                IV = new byte[] { 2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47, 53 }
            };
        }
    }

    /// <summary>
    /// Reads text written by WriteEncryptedFile with the same key; a wrong key or damaged file
    /// usually throws CryptographicException from the padding check.
    /// </summary>
    private static string ReadEncryptedFile(string path)
    {
        using (var aesAlg = AES)
        {
            using (System.Security.Cryptography.ICryptoTransform dec = aesAlg.CreateDecryptor (aesAlg.Key, aesAlg.IV))
            {
                using (FileStream input = new FileStream (path, FileMode.Open))
                {
                    using (var cs = new System.Security.Cryptography.CryptoStream (input, dec, System.Security.Cryptography.CryptoStreamMode.Read))
                    {
                        using (var sr = new StreamReader (cs))
                        {
                            return sr.ReadToEnd ();
                        }
                    }
                }
            }
        }
    }

    private static void WriteEncryptedFile(string json, string path)
    {
        using (var aesAlg = AES)
        {
            using (System.Security.Cryptography.ICryptoTransform enc = aesAlg.CreateEncryptor (aesAlg.Key, aesAlg.IV))
            {
                // FileMode.Create truncates the old file, so each write replaces the whole store.
                using (FileStream output = new FileStream (path, FileMode.Create))
                {
                    using (var cs = new System.Security.Cryptography.CryptoStream (output, enc, System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        // Closing the writer flushes the CryptoStream's final padded block; the
                        // file is complete only after these blocks end.
                        using (var sw = new StreamWriter (cs))
                        {
                            sw.Write (json);
                        }
                    }
                }
            }
        }
    }
    #endregion

    public static void Reset()
    {
        // Empties and writes only the stores loaded in this session, and only outside play mode;
        // while writes are suspended they are just marked dirty.
        if (Application.isPlaying)
        {
            UnityEngine.Debug.LogError ("PersistentConfig.Reset() does not work while playing.");
            return;
        }
        foreach (Store store in stores.Values)
        {
            store.data = new Hashtable ();
            WriteStore (store);
        }
    }
}
