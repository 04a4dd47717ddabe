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
            //待加密的字符串 转为 2进制流
            byte[] keyArray = KeyTable;
            byte[] toEncryptArray = encryptStr;
            RijndaelManaged rDel = new RijndaelManaged();
            //设置密钥
            rDel.Key = keyArray;
            //AES加密方式 ECB
            rDel.Mode = CipherMode.ECB;
            //补齐位数
            rDel.Padding = PaddingMode.None;
            //加密操作
            ICryptoTransform cTransform = rDel.CreateEncryptor();
            //加密 返回加密后的 2进制流
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            //返回加密后的 2进制流
            return resultArray;
        }

        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="encryptStr">加密数组</param>
        /// <returns></returns>
        public static byte[] AESDecrypt(byte[] encryptStr)
        {
            byte[] keyArray = KeyTable;
            byte[] toEncryptArray = encryptStr;
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.None;
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return resultArray;
        }
    }
}
