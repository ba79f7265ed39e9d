using System;
using System.Linq;
using System.Security.Cryptography;

namespace AdmPwd.Utils
{
    /// <summary>
    /// Makes random passwords of the given length from the character sets the complexity names:
    /// capital letters, then small letters, digits and special characters, each set used at least
    /// once.
    /// </summary>
    public class PasswordGenerator : IDisposable
    {
        private static readonly string[] CharSets = {
            "ABCDEFGHJKLMNPQRSTUVWXYZ", "abcdefghijkmnopqrstuvwxyz", "23456789", ".,-+;!#&@{}[]()/\\" };

        private readonly RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
        private readonly string[] sets;
        private readonly uint length;

        public PasswordGenerator(PasswordComplexity complexity, uint length)
        {
            this.sets = CharSets.Take((int)complexity).ToArray();
            this.length = length;
        }

        public string GetPassword()
        {
            string all = string.Concat(sets);
            char[] pwd;
            do
            {
                pwd = new char[length];
                for (int i = 0; i < pwd.Length; i++)
                    pwd[i] = all[Next(all.Length)];
            } while (length >= sets.Length && !sets.All(s => pwd.Any(c => s.IndexOf(c) >= 0)));
            return new string(pwd);
        }

        private int Next(int max)
        {
            byte[] b = new byte[4];
            rng.GetBytes(b);
            return (int)(BitConverter.ToUInt32(b, 0) % (uint)max);
        }

        public void Dispose()
        {
            rng.Dispose();
        }
    }
}
