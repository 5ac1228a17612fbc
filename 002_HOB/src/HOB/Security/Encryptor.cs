/*
 * XORs each character with the cycling key "HOB", so applying it twice restores the input.
 */
namespace HOB.Security
{
    public static class Encryptor
    {
        private const string kKey = "HOB";

        public static string XOR(string value)
        {
            var chars = value.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // For example, index 4 uses kKey[1].
                chars[i] = (char)(chars[i] ^ kKey[i % kKey.Length]);
            }
            return new string(chars);
        }
    }
}
