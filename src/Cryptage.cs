using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net;
using System.Net.Sockets;

public class Cryptage : MonoBehaviour
{

    // clé de 32 octets à renseigner
    public static byte[] Key = new byte[32];
    public static byte[] IV = { 66, 68, 21, 34, 213, 111, 230, 94, 50, 56, 27, 77, 98, 193, 117, 24 };


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    static public byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
    {

        if (plainText == null || plainText.Length <= 0)
            throw new ArgumentNullException("plainText");
        if (Key == null || Key.Length <= 0)
            throw new ArgumentNullException("Key");
        if (IV == null || IV.Length <= 0)
            throw new ArgumentNullException("IV");


        byte[] encrypted;
        // Create a Rijndael object
        // with the specified key and IV.
        using (Rijndael rijAlg = Rijndael.Create())
        {

            rijAlg.Key = Key;
            rijAlg.IV = IV;

            // Create an encryptor to perform the stream transform.
            ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

            // Create the streams used for encryption.
            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        //Write all data to the stream.
                        swEncrypt.Write(plainText);
                    }
                    encrypted = msEncrypt.ToArray();
                }
            }
        }

        // Return the encrypted bytes from the memory stream.
        return encrypted;

    }

    static public string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
    {


        // Check arguments.
        if (cipherText == null || cipherText.Length <= 0)
            throw new ArgumentNullException("cipherText");
        if (Key == null || Key.Length <= 0)
            throw new ArgumentNullException("Key");
        if (IV == null || IV.Length <= 0)
            throw new ArgumentNullException("IV");

        // Declare the string used to hold
        // the decrypted text.
        string plaintext = null;

        // Create an Rijndael object
        // with the specified key and IV.
        using (Rijndael rijAlg = Rijndael.Create())
        {
            rijAlg.Key = Key;
            rijAlg.IV = IV;

            // Create a decrytor to perform the stream transform.
            ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

            // Create the streams used for decryption.
            using (MemoryStream msDecrypt = new MemoryStream(cipherText))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {

                        // Read the decrypted bytes from the decrypting stream
                        // and place them in a string.
                        plaintext = srDecrypt.ReadToEnd();
                    }
                }
            }
        }

        return plaintext;
    }

    static public string GetLocalIPAddress()
    {

        var host = Dns.GetHostEntry(Dns.GetHostName());
        foreach (var ip in host.AddressList)
        {
            if (ip.AddressFamily == AddressFamily.InterNetwork)
            {
                return ip.ToString();
            }
        }

        return "";
    }

    public static void defineComputerCryptoKey(string inRepertoire)
    {
        int i = 0;
        byte[] repMoche = System.Text.Encoding.ASCII.GetBytes(inRepertoire);

        for (i = 0; i < repMoche.Length / 2 && i < Key.Length; i++)
        {
            Key[i] = (byte)((repMoche[i] + repMoche[repMoche.Length - 1 - i]) % 256);
        }
    }

    public static string hashMDP(string inMDP)
    {
        string mdpFinal = "";
        if (inMDP != "")
        {
            byte[] message = new UTF8Encoding().GetBytes(inMDP);
            byte[] hashValue;

            using (SHA512Managed hashString = new SHA512Managed())
            {
                hashValue = hashString.ComputeHash(message);
            }
            mdpFinal = Convert.ToBase64String(hashValue);
        }


        return mdpFinal;
    }
}
