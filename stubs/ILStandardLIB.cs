// Stand-in for the host's ILStandardLIB library: application name and folder, token strings,
// the string cipher and the licence file.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using RsrcMngr;

namespace ILStandardLIB
{
    public static class ilStandardLIB
    {
        public static string ApplicationName { get; set; }
        public static ResourceMngr RsrcMngr { get; set; }
        public static string ApplicationFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        public static string ReadToken(string key, string text, string sep = ";")
        {
            foreach (string pair in (text ?? "").Split(new[] { sep }, StringSplitOptions.None))
            {
                int eq = pair.IndexOf('=');
                if (eq >= 0 && string.Compare(pair.Substring(0, eq).Trim(), key, true) == 0)
                    return pair.Substring(eq + 1);
            }
            return "";
        }
        public static string WriteToken(string key, string text, string value)
        {
            var pairs = (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => string.Compare(p.Split('=')[0].Trim(), key, true) != 0).ToList();
            pairs.Add(key + "=" + value);
            return string.Join(";", pairs);
        }
        public static string StrUpToToken(ref string text, string token)
        {
            int at = text.IndexOf(token, StringComparison.Ordinal);
            if (at < 0)
            {
                string all = text;
                text = "";
                return all;
            }
            string head = text.Substring(0, at);
            text = text.Substring(at + token.Length);
            return head;
        }
        public static int s2i(string text, int defaultValue)
        {
            int value;
            return int.TryParse(text, out value) ? value : defaultValue;
        }
        public static byte[] StrToByteArr(string text) { return Encoding.UTF8.GetBytes(text); }
        public static string ByteArrToStr(byte[] bytes) { return Encoding.UTF8.GetString(bytes); }

        // AES-CBC under a key derived from the given string, with an HMAC so that text made
        // with another key is refused.
        public static string Encrypt(string text, string key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = KeyBytes(key);
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] body = aes.IV.Concat(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length)).ToArray();
                return Convert.ToBase64String(Mac(key, body).Concat(body).ToArray());
            }
        }
        public static string Decrypt(string text, string key)
        {
            if (string.IsNullOrEmpty(text)) return "";
            byte[] all = Convert.FromBase64String(text);
            byte[] body = all.Skip(32).ToArray();
            if (all.Length < 64 || !all.Take(32).SequenceEqual(Mac(key, body)))
                throw new CryptographicException("The text was not encrypted with this key.");
            using (var aes = Aes.Create())
            {
                aes.Key = KeyBytes(key);
                aes.IV = body.Take(16).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(body, 16, body.Length - 16));
            }
        }
        private static byte[] KeyBytes(string key)
        {
            using (var sha = SHA256.Create()) return sha.ComputeHash(Encoding.UTF8.GetBytes(key));
        }
        private static byte[] Mac(string key, byte[] body)
        {
            using (var hmac = new HMACSHA256(KeyBytes("mac:" + key))) return hmac.ComputeHash(body);
        }

        public static void UpdateLicFile(string info)
        {
            File.WriteAllText(Path.Combine(ApplicationFolder, ApplicationName + ".lic"), info);
        }
    }
}
