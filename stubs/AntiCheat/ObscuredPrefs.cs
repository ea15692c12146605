// Stand-in for CodeStage Anti-Cheat Toolkit: ObscuredPrefs, PlayerPrefs whose entries are encrypted
// with a crypto key (AES-256-CBC plus an HMAC-SHA256 seal, keys derived from the crypto key), and
// locked to this device (the machine's name stands for its id) as the game asks.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Stores strings in UnityEngine.PlayerPrefs, encrypted with the current crypto key.
    /// Entry name: "OP_" + the first 32 hex digits of SHA-256("ObscuredPrefs:" + key), so the plain
    /// key name never appears (it does not depend on the crypto key). Entry value: base64 of
    /// IV (16 bytes) + AES-256-CBC ciphertext of the UTF-8 text + HMAC-SHA256 (32 bytes) over the
    /// entry name, IV and ciphertext. The AES and HMAC keys are SHA-256 of "enc:" / "mac:" + crypto key.
    /// An entry that cannot be opened with the current key (another key, edited, swapped from
    /// another entry) reads as the default and raises <see cref="onPossibleForeignSavesDetected"/>.
    /// </summary>
    public static class ObscuredPrefs
    {
        public enum DeviceLockLevel
        {
            None,
            Soft,
            Strict
        }

        /// <summary>
        /// Kept as the game sets it. This stand-in never touches plain PlayerPrefs entries, so plain
        /// PlayerPrefs are always preserved.
        /// </summary>
        public static bool preservePlayerPrefs;

        /// <summary>
        /// Entries written under a lock are sealed with this device's id beside the crypto key. Soft
        /// still reads entries written without the lock; Strict reads only this device's entries.
        /// </summary>
        public static DeviceLockLevel lockToDevice;

        /// <summary>Called each time an entry cannot be decrypted with the current crypto key.</summary>
        public static Action onPossibleForeignSavesDetected;

        const string DefaultCryptoKey = "ObscuredPrefsStandIn";

        static string cryptoKey = DefaultCryptoKey;
        static string derivedFrom;
        static byte[] encKey;
        static byte[] macKey;

        /// <summary>Uses newKey for every later read and write (null counts as the empty key).</summary>
        public static void SetNewCryptoKey(string newKey)
        {
            cryptoKey = newKey ?? string.Empty;
        }

        public static void SetString(string key, string value)
        {
            string entry = EntryName(key);
            PlayerPrefs.SetString(entry, Encrypt(entry, value ?? string.Empty));
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            string entry = EntryName(key);
            if (!PlayerPrefs.HasKey(entry))
                return defaultValue;

            string plain;
            string stored = PlayerPrefs.GetString(entry, string.Empty);
            if (TryDecrypt(entry, stored, LockedKey(), out plain)
                || lockToDevice == DeviceLockLevel.Soft && TryDecrypt(entry, stored, cryptoKey, out plain))
                return plain;

            Debug.LogWarning("ObscuredPrefs: the entry for '" + key + "' does not open with the current crypto key (foreign or edited save).");
            Action detected = onPossibleForeignSavesDetected;
            if (detected != null)
                detected();
            return defaultValue;
        }

        /// <summary>Writes PlayerPrefs to disk.</summary>
        public static void Save()
        {
            PlayerPrefs.Save();
        }

        static string EntryName(string key)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes("ObscuredPrefs:" + (key ?? string.Empty)));
            return "OP_" + Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
        }

        static string LockedKey()
        {
            return lockToDevice == DeviceLockLevel.None ? cryptoKey : cryptoKey + "@device:" + Environment.MachineName;
        }

        static void DeriveKeys(string key)
        {
            if (key == derivedFrom)
                return;
            derivedFrom = key;
            encKey = SHA256.HashData(Encoding.UTF8.GetBytes("enc:" + key));
            macKey = SHA256.HashData(Encoding.UTF8.GetBytes("mac:" + key));
        }

        static byte[] Seal(string entry, byte[] iv, byte[] cipher)
        {
            byte[] name = Encoding.UTF8.GetBytes(entry);
            byte[] all = new byte[name.Length + iv.Length + cipher.Length];
            Buffer.BlockCopy(name, 0, all, 0, name.Length);
            Buffer.BlockCopy(iv, 0, all, name.Length, iv.Length);
            Buffer.BlockCopy(cipher, 0, all, name.Length + iv.Length, cipher.Length);
            return HMACSHA256.HashData(macKey, all);
        }

        static string Encrypt(string entry, string value)
        {
            DeriveKeys(LockedKey());
            using (Aes aes = Aes.Create())
            {
                aes.Key = encKey;
                byte[] iv = RandomNumberGenerator.GetBytes(16);
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), iv, PaddingMode.PKCS7);
                byte[] mac = Seal(entry, iv, cipher);

                byte[] blob = new byte[iv.Length + cipher.Length + mac.Length];
                Buffer.BlockCopy(iv, 0, blob, 0, iv.Length);
                Buffer.BlockCopy(cipher, 0, blob, iv.Length, cipher.Length);
                Buffer.BlockCopy(mac, 0, blob, iv.Length + cipher.Length, mac.Length);
                return Convert.ToBase64String(blob);
            }
        }

        static bool TryDecrypt(string entry, string stored, string key, out string value)
        {
            value = null;
            DeriveKeys(key);
            byte[] blob;
            try
            {
                blob = Convert.FromBase64String(stored ?? string.Empty);
            }
            catch (FormatException)
            {
                return false;
            }
            // IV + at least one AES block + MAC.
            if (blob.Length < 16 + 16 + 32 || (blob.Length - 16 - 32) % 16 != 0)
                return false;

            byte[] iv = new byte[16];
            byte[] cipher = new byte[blob.Length - 16 - 32];
            byte[] mac = new byte[32];
            Buffer.BlockCopy(blob, 0, iv, 0, 16);
            Buffer.BlockCopy(blob, 16, cipher, 0, cipher.Length);
            Buffer.BlockCopy(blob, 16 + cipher.Length, mac, 0, 32);

            if (!CryptographicOperations.FixedTimeEquals(mac, Seal(entry, iv, cipher)))
                return false;

            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = encKey;
                    value = Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7));
                    return true;
                }
            }
            catch (CryptographicException)
            {
                return false;
            }
        }
    }
}
