/*
 * Holds a fixed 32-byte key and applies it both ways: AESEncrypt and AESDecrypt each build a fresh
 * RijndaelManaged with the same key, ECB mode and no padding, so decrypting one's output with the
 * other returns the original bytes.
 */
using System.Security.Cryptography;

namespace PrgUpdate
{
    class Aes
    {
        //256bit密钥
        static byte[] KeyTable = new byte[] 
        {
            0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
            0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
            0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
            0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00
        };

        /// <summary>
        /// AES加密
        /// </summary>
        /// <param name="encryptStr">原始数组</param>
        /// <returns></returns>
        public static byte[] AESEncrypt(byte[] encryptStr)
        {
            // With PaddingMode.None the input length must be a whole number of 16-byte blocks, or
            // TransformFinalBlock throws; output length equals input length.
            RijndaelManaged rDel = new RijndaelManaged();
            //设置密钥
            rDel.Key = KeyTable;
            //AES加密方式 ECB
            rDel.Mode = CipherMode.ECB;
            //补齐位数
            rDel.Padding = PaddingMode.None;
            //加密操作
            ICryptoTransform cTransform = rDel.CreateEncryptor();
            //加密 返回加密后的 2进制流
            return cTransform.TransformFinalBlock(encryptStr, 0, encryptStr.Length);
        }

        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="encryptStr">加密数组</param>
        /// <returns></returns>
        public static byte[] AESDecrypt(byte[] encryptStr)
        {
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = KeyTable;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.None;
            // ECB takes no IV, so matching key, mode and padding is all that pairs this with
            // AESEncrypt.
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            return cTransform.TransformFinalBlock(encryptStr, 0, encryptStr.Length);
        }
    }
}
