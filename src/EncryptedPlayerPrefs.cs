using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs with the values encrypted (AES). Each value is kept under the caller's own key
/// name, so PlayerPrefs.HasKey sees it, but only its ciphertext is stored: a random IV followed
/// by the encrypted text, in Base64. A missing int reads 0 and a missing string reads "".
/// </summary>
public static class EncryptedPlayerPrefs
{
    /// <summary>
    /// Set while a cloud restore copies its values, so OnValueChanged does not fire and the
    /// cloud save is not triggered by the restore itself.
    /// </summary>
    public static bool restoring;

    /// <summary>
    /// Raised with the key after each SetInt, SetString or DeleteKey, unless restoring is true.
    /// </summary>
    public static event Action<string> OnValueChanged;

    // Declared for IAPManager's handler, which subscribes to it; it is never raised. A handler
    // added again replaces its earlier subscription, so it is held once however often it subscribes.
    private static Action currencyBalanceChanged;
    public static event Action OnCurrencyBalanceChanged
    {
        add { currencyBalanceChanged -= value; currencyBalanceChanged += value; }
        remove { currencyBalanceChanged -= value; }
    }

    private static readonly byte[] cipherKey = new byte[] {
        0x5C, 0x21, 0x8E, 0xA3, 0x47, 0xF0, 0x19, 0x6B, 0xD2, 0x3E, 0x94, 0x0A, 0x7F, 0xC5, 0x61, 0xB8,
        0x2D, 0xE9, 0x53, 0x88, 0x0F, 0xA6, 0x3C, 0x71, 0xBE, 0x45, 0x9A, 0xD7, 0x12, 0x6E, 0xF4, 0x80
    };

    private static Aes aes;

    /// <summary>
    /// Prepares the cipher. Every read and write calls it too, so a caller that skips it still
    /// gets its values.
    /// </summary>
    public static void Init()
    {
        if (aes == null)
        {
            aes = Aes.Create();
            aes.Key = cipherKey;
        }
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static int GetInt(string key)
    {
        int value;
        int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public static void SetInt(string key, int value)
    {
        SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static string GetString(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return string.Empty;
        }
        return Decrypt(PlayerPrefs.GetString(key));
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, Encrypt(value));
        ValueChanged(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
        ValueChanged(key);
    }

    private static void ValueChanged(string key)
    {
        if (!restoring && OnValueChanged != null)
        {
            OnValueChanged(key);
        }
    }

    private static string Encrypt(string value)
    {
        Init();
        byte[] iv = new byte[16];
        RandomNumberGenerator.Create().GetBytes(iv);
        byte[] plain = Encoding.UTF8.GetBytes(value ?? string.Empty);
        byte[] cipher = aes.CreateEncryptor(aes.Key, iv).TransformFinalBlock(plain, 0, plain.Length);
        byte[] stored = new byte[iv.Length + cipher.Length];
        Buffer.BlockCopy(iv, 0, stored, 0, iv.Length);
        Buffer.BlockCopy(cipher, 0, stored, iv.Length, cipher.Length);
        return Convert.ToBase64String(stored);
    }

    private static string Decrypt(string stored)
    {
        Init();
        byte[] data = Convert.FromBase64String(stored);
        byte[] iv = new byte[16];
        Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
        byte[] plain = aes.CreateDecryptor(aes.Key, iv).TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
        return Encoding.UTF8.GetString(plain);
    }
}
