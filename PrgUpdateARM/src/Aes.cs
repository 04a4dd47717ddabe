/*
 * Encrypts and decrypts raw byte buffers with Rijndael, using one shared static 32-byte key, ECB
 * mode and no padding. Each 16-byte block is transformed on its own, and the output is the same
 * length as the input.
 */
using System.Security.Cryptography;

namespace PrgUpdateARM
{
    class Aes
    {
        static byte[] KeyTable = new byte[]{
                    0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                    0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                    0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                    0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00};
        public static byte[] AESEncrypt(byte[] encryptStr)
        {
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = KeyTable;
            rDel.Mode = CipherMode.ECB;
            // With padding off, the input length must be a multiple of 16 bytes or
            // TransformFinalBlock throws. PrgFilesDeal always passes 16-byte buffers.
            rDel.Padding = PaddingMode.None;

            ICryptoTransform cTransform = rDel.CreateEncryptor();
            return cTransform.TransformFinalBlock(encryptStr, 0, encryptStr.Length);
        }

        public static byte[] AESDecrypt(byte[] encryptStr)
        {
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = KeyTable;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.None;

            ICryptoTransform cTransform = rDel.CreateDecryptor();
            return cTransform.TransformFinalBlock(encryptStr, 0, encryptStr.Length);
        }
    }
}
