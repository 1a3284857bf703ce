/*
 * Saves and loads game values in Unity PlayerPrefs, and encrypts serialized objects before storing
 * them. Each Save method writes one key and then calls PlayerPrefs.Save, and each Load method
 * reads that key back with a fallback for a missing key. Objects are packed with the MsgPack
 * ObjectPacker and stored as Base64 text. The Plus variants add AES-CBC encryption under a
 * caller-supplied key, with a random IV made by CreatePassword and stored under a second key. A
 * Plus save and its load must use the same encryptKey.
 */
using UnityEngine;
using System;
using MsgPack;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Evolve.Util
{
    /// <summary>
    /// PlayerPrefs的ユーティリティクラス
    /// int,float,string,bool,Serializableオブジェクトの5種のSave/Loadに対応しています
    /// </summary>
    public class PlayerPrefsUtil
    {
        #region -- PlayerPrefsラッパー -- 
        /// <summary>
        /// intで保存
        /// </summary>
        public static void SaveInt(string key, int val)
        {
            PlayerPrefs.SetInt(key, val);
            // Save writes to disk right away rather than waiting for application quit, so every
            // setter call costs a disk write.
            PlayerPrefs.Save();
        }
        /// <summary>
        /// longで保存
        /// </summary>
        public static void SaveLong(string key, long val)
        {
            // PlayerPrefs has only int, float and string slots, so 64-bit values go in as decimal
            // text and are parsed back by LoadLong.
            PlayerPrefs.SetString(key, val.ToString());
            PlayerPrefs.Save();
        }
        /// <summary>
        /// ulongで保存
        /// </summary>
        public static void SaveUlong(string key, ulong val)
        {
            PlayerPrefs.SetString(key, val.ToString());
            PlayerPrefs.Save();
        }

        /// <summary>
        /// floatで保存
        /// </summary>
        public static void SaveFloat(string key, float val)
        {
            PlayerPrefs.SetFloat(key, val);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// stringで保存
        /// </summary>
        public static void SaveString(string key, string val)
        {
            PlayerPrefs.SetString(key, val);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// boolで保存
        /// </summary>
        public static void SaveBool(string key, bool val)
        {
            // Stored as 1 or 0; LoadBool counts only 1 as true.
            PlayerPrefs.SetInt(key, (val == true) ? 1 : 0);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// シリアライズオブジェクトで保存
        /// </summary>
        public static bool SaveSerialize<T>(string key, T serializableObject)
        {
            var packer = new ObjectPacker();

            // The packed bytes are Base64-encoded because PlayerPrefs can only hold them as a
            // string; LoadSerialize reverses both steps.
            byte[] packData = packer.Pack(serializableObject);
            String base64 = Convert.ToBase64String(packData);
            try
            {
                PlayerPrefs.SetString(key, base64);
            }
            catch (PlayerPrefsException)
            {
                // A failed write returns false and skips Save, so nothing is flushed for this
                // call.
                return false;
            }

            PlayerPrefs.Save();

            return true;
        }
        /// <summary>
        /// シリアライズオブジェクトで保存（Plus版）
        /// </summary>
        public static bool SaveSerializePlus<T>(string key, string encryptKey, T serializableObject)
        {
            var packer = new ObjectPacker();

            byte[] packData = packer.Pack(serializableObject);
            String iv;
            String base64;

            // A new IV is made on every call; the ciphertext goes under key and the IV under key +
            // "_pass", and LoadSerializePlus needs both.
            EncryptAesBase64(packData, encryptKey, out iv, out base64);

            try
            {
                PlayerPrefs.SetString(key, base64);
                PlayerPrefs.SetString(key + "_pass", iv);
            }
            catch (PlayerPrefsException)
            {
                return false;
            }

            PlayerPrefs.Save();

            return true;
        }

        /// <summary>
        /// int読み込み
        /// </summary>
        public static int LoadInt(string key)
        {
            // A missing key gives 0, so use the overload below when 0 is a meaningful stored
            // value.
            return PlayerPrefs.GetInt(key);
        }
        public static int LoadInt(string key, int def)
        {
            return PlayerPrefs.GetInt(key, def);

        }

        /// <summary>
        /// ulong読み込み
        /// </summary>
        public static ulong LoadUlong(string key)
        {
            // GetString gives an empty string for a missing key, so that case returns 0; stored
            // text that is not a number makes Parse throw.
            if (PlayerPrefs.GetString(key) == string.Empty)
            {
                return 0;
            }
            return ulong.Parse(PlayerPrefs.GetString(key));
        }

        /// <summary>
        /// long読み込み
        /// </summary>
        public static long LoadLong(string key)
        {
            if (PlayerPrefs.GetString(key) == string.Empty)
            {
                return 0;
            }
            return Int64.Parse(PlayerPrefs.GetString(key));
        }

        /// <summary>
        /// float読み込み
        /// </summary>
        public static float LoadFloat(string key)
        {
            return PlayerPrefs.GetFloat(key);
        }

        /// <summary>
        /// string読み込み
        /// </summary>
        public static string LoadString(string key)
        {
            // Checked first so that a missing key returns an empty string.
            if (!CheckKey(key))
            {
                return string.Empty;
            }
            return PlayerPrefs.GetString(key);
        }

        /// <summary>
        /// bool読み込み
        /// </summary>
        public static bool LoadBool(string key)
        {
            // A missing key reads as 0 and so gives false; any stored int other than 1 also gives
            // false.
            return PlayerPrefs.GetInt(key) == 1 ? true : false;
        }

        /// <summary>
        /// シリアライズオブジェクト読み込み
        /// </summary>
        public static T LoadSerialize<T>(string key)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                // default(T) is null for reference types and all-zero for structs, so callers must
                // tell "never saved" apart from a saved default.
                return default(T);
            }

            string base64String = PlayerPrefs.GetString(key);

            var packer = new ObjectPacker();
            return packer.Unpack<T>(Convert.FromBase64String(base64String));
        }

        /// <summary>
        /// シリアライズオブジェクト読み込み（Plus版）
        /// </summary>
        public static T LoadSerializePlus<T>(string key, string encryptKey)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return default(T);
            }

            string base64String = PlayerPrefs.GetString(key);

            // A missing IV reads as an empty string, which gives a zero-length IV; creating the
            // decryptor then throws inside DecryptAes's try, and this method returns default(T).
            string iv = PlayerPrefs.GetString(key + "_pass", string.Empty);            

            Debug.Log("Plus版のLoad");

            var packer = new ObjectPacker();

            byte[] dst;
            // Any decryption failure, such as a wrong encryptKey that breaks the padding check,
            // ends in default(T) rather than an exception.
            bool ans = DecryptAesBase64(base64String, encryptKey, iv, out dst);

            if(!ans){
                return default(T);
            }

            return packer.Unpack<T>(dst);
        }

        /// <summary>
        /// 全削除
        /// </summary>
        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }
        /// <summary>
        /// 指定キー値削除
        /// </summary>
        public static void Delete(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// キーがあるかチェック
        /// </summary>
        public static bool CheckKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }
        #endregion -- PlayerPrefsラッパー -- 

        #region -- 暗号化 -- 

        /// <summary>
        /// 16 IV characters from an ASCII-only set encode to 16 UTF-8 bytes, which is the 128-bit
        /// block size the IV must match.
        /// </summary>
        private static readonly int EncryptPasswordCount = 16;
        private static readonly string PasswordChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private static readonly int PasswordCharsLength = PasswordChars.Length;

        public static void EncryptAesBase64(byte[] packData, string key, out String iv, out String base64)
        {
            byte[] crypto;
            EncryptAes(packData, key, out iv, out crypto);
            // The ciphertext is Base64-encoded for string storage; the IV is already text, so it
            // is returned as it is.
            base64 = Convert.ToBase64String(crypto);
        }

        public static bool DecryptAesBase64(String base64, String key, String iv, out byte[] packData)
        {
            byte[] crypto = Convert.FromBase64String(base64);
            return DecryptAes(crypto, key, iv, out packData);
        }

        public static void EncryptAes(byte[] src, string eKey, out string iv, out byte[] dst)
        {
            // The IV comes back to the caller through the out parameter, because decryption needs
            // the same value.
            iv = CreatePassword(EncryptPasswordCount);
            dst = null;
            using (RijndaelManaged rijndael = new RijndaelManaged())
            {
                rijndael.Padding = PaddingMode.PKCS7;
                rijndael.Mode = CipherMode.CBC;
                rijndael.KeySize = 256;
                rijndael.BlockSize = 128;
                // The key's UTF-8 bytes must be a valid Rijndael key length (16, 24 or 32 bytes),
                // for example 32 ASCII characters; other lengths make CreateEncryptor throw.
                byte[] keyBytes = Encoding.UTF8.GetBytes(eKey);
                byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
                using (ICryptoTransform encryptor = rijndael.CreateEncryptor(keyBytes, ivBytes))
                using (MemoryStream mStream = new MemoryStream())
                using (CryptoStream ctStream = new CryptoStream(mStream, encryptor, CryptoStreamMode.Write))
                {
                    ctStream.Write(src, 0, src.Length);
                    // FlushFinalBlock writes the last PKCS7-padded block, and without it ToArray
                    // would miss that block; for example, 20 input bytes become 32 output bytes.
                    ctStream.FlushFinalBlock();
                    dst = mStream.ToArray();
                }
            }
        }

        public static bool DecryptAes(byte[] src, string eKey, string iv, out byte[] dst)
        {
            // PKCS7 ciphertext is never shorter than its plaintext, so a buffer of the ciphertext
            // length can hold all the decrypted bytes.
            dst = new byte[src.Length];
            using (RijndaelManaged rijndael = new RijndaelManaged())
            {
                rijndael.Padding = PaddingMode.PKCS7;
                rijndael.Mode = CipherMode.CBC;
                rijndael.KeySize = 256;
                rijndael.BlockSize = 128;
                byte[] keyBytes = Encoding.UTF8.GetBytes(eKey);
                byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
                try
                {
                    using (ICryptoTransform decryptor = rijndael.CreateDecryptor(keyBytes, ivBytes))
                    using (MemoryStream mStream = new MemoryStream(src))
                    using (CryptoStream ctStream = new CryptoStream(mStream, decryptor, CryptoStreamMode.Read))
                    {
                        // A single Read may return fewer bytes than requested (the last block
                        // comes with a later Read), so it is read until the end.
                        int total = 0, read;
                        while ((read = ctStream.Read(dst, total, dst.Length - total)) > 0) total += read;
                    }
                }
                catch
                {
                    // Any exception, such as a bad key or IV length or invalid padding, is
                    // reported as false, and dst may then hold only part of the data.
                    return false;
                }
                return true;
            }
        }

        public static string CreatePassword(int count)
        {
            // 0 から パスワード用の有効文字列長 までのランダムな整数を、
            // count で指定された数だけ取得し、
            // その整数をインデックスとして有効文字列からランダムに文字を取得します

            StringBuilder builder = new StringBuilder(count);
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                // The loop runs exactly count times, so a count of 0 gives an empty string.
                for (int i = count - 1; 0 <= i; i--)
                {
                    rng.GetBytes(buffer);
                    // Four random bytes become a uint, which is reduced modulo the 62 allowed
                    // characters to an index from 0 to 61.
                    int index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)PasswordCharsLength);
                    char c = PasswordChars[index];
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }
        #endregion -- 暗号化 -- 
    }
}
